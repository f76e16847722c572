using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ninja_Desktop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ninja_Desktop.Tests
{
    /// <summary>
    /// The game as Program starts it, stepped frame by frame at 60 fps. Needs a display (Xvfb).
    /// </summary>
    public class TestGame : NinjaGame
    {
        private TimeSpan total;

        public void Step(int _frames = 1)
        {
            for (int i = 0; i < _frames; i++)
            {
                var gameTime = new GameTime(total += TimeSpan.FromTicks(166667), TimeSpan.FromTicks(166667));
                Update(gameTime);
                Draw(gameTime);
            }
        }

        public void StepSeconds(float _seconds) { Step((int)(_seconds * 60)); }

        /// <summary>
        /// Steps until the condition holds; false if it never did within the time.
        /// </summary>
        public bool StepUntil(Func<bool> _condition, float _seconds)
        {
            for (int i = 0; i < _seconds * 60; i++)
            {
                if (_condition()) return true;
                Step();
            }
            return _condition();
        }

        /// <summary>
        /// Holds these keys down, as SDL reports them to Keyboard.GetState, until the next call.
        /// </summary>
        public static void Hold(params Keys[] _keys)
        {
            var keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            keys.Clear();
            keys.AddRange(_keys);
        }

        public void Tap(Keys _key)
        {
            Hold(_key);
            Step();
            Hold();
            Step(4);
        }

        /// <summary>
        /// Enters room _index in arcade play and waits out the freeze that starts it.
        /// </summary>
        public void PlayRoom(int _index, GameManager.GState _state = GameManager.GState.GameArcade)
        {
            Hold();
            GameManager.SetGameState = _state;
            GameManager.SetCurrentLevelIndex(_index);
            GameManager.ReloadCurrentLevel(true);
            StepSeconds(1.2f);
        }

        /// <summary>
        /// Index in BackBuffer() of the game pixel (_x, _y): the 426x240 screen is drawn 3x, one
        /// pixel in from the left of the 1280x720 window.
        /// </summary>
        public static int Pixel(int _x, int _y) { return _x * 3 + 1 + _y * 3 * 1280; }

        public Color[] BackBuffer()
        {
            var pixels = new Color[GraphicsDevice.PresentationParameters.BackBufferWidth * GraphicsDevice.PresentationParameters.BackBufferHeight];
            GraphicsDevice.GetBackBufferData(pixels);
            return pixels;
        }
    }

    public class GameFixture : IDisposable
    {
        public readonly TestGame Game;
        public readonly GameManager.GState StateAtStart;
        public readonly int LevelAtStart;

        public GameFixture()
        {
            // The save goes under $HOME: keep it out of the user's.
            string home = Path.Combine(Path.GetTempPath(), "ninja-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);

            Game = new TestGame();
            Game.RunOneFrame();
            // The plain filter: the CRT passes make each frame several times slower under Xvfb.
            SaveManager.Data.Filter = 0;
            StateAtStart = GameManager.GetGameState;
            LevelAtStart = GameManager.LevelIndex;
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
