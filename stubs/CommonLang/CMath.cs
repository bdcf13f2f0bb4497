// Stand-in for CommonLang.CMath (the maker's utility library): geometry helpers.
using System;

namespace CommonLang
{
    public static partial class CMath
    {
        /// <summary>A uniformly random point inside the circle of radius r around (x, y).</summary>
        public static void RandomPosInCycle(Random random, float x, float y, float r, out float rx, out float ry)
        {
            double angle = random.NextDouble() * Math.PI * 2.0;
            double dist = Math.Sqrt(random.NextDouble()) * r;
            rx = x + (float)(Math.Cos(angle) * dist);
            ry = y + (float)(Math.Sin(angle) * dist);
        }
    }
}
