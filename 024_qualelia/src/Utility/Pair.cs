using System;

namespace qualelia.Utility
{
    /// <summary>Two values handed on together, e.g. a signal and the value to write to it.</summary>
    [Serializable]
    public struct Pair<TFirst, TSecond>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public override string ToString()
        {
            return "(" + First + ", " + Second + ")";
        }
    }
}
