using System.Collections.Generic;
using System.Linq;

namespace Ninja_Desktop.Helpers
{
    /// <summary>
    /// Averages the frame rate over the most recent frames.
    /// </summary>
    public class FrameCounter
    {
        private const int MAXSAMPLES = 100;
        private readonly Queue<float> samples = new Queue<float>();

        public float AverageFramesPerSecond { get; private set; }

        /// <summary>
        /// Called once per frame with the seconds the frame took.
        /// </summary>
        public void Update(float _seconds)
        {
            if (_seconds <= 0) return;

            samples.Enqueue(1.0f / _seconds);
            if (samples.Count > MAXSAMPLES) samples.Dequeue();

            AverageFramesPerSecond = samples.Average();
        }
    }
}
