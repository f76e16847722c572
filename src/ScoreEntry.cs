/*
 * Serializable value holding one score's time, percent and life fields.
 */
using System;
namespace Ninja_Desktop
{
    [Serializable]
    public struct ScoreEntry
    {
        public double Time;
        public int Percent;
        public int Life;
    }
}
