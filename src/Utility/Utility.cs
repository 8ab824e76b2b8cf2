/*
 * Sends a value that lies outside the inclusive range to the opposite end, with no modulo. For a
 * range of 0 to 3, an input of -1 gives 3, and both 4 and 9 give 0.
 */
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Utility
{
    internal static class Utility
    {
        public static int WrapInteger(int number, int lowerBoundary, int upperBoundary)
        {
            if (number < lowerBoundary)
                return upperBoundary;

            if (number > upperBoundary)
                return lowerBoundary;
            
            return number;
        }
    }
}
