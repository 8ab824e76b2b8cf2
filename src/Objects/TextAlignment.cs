/*
 * Lists the three ways text can be aligned.
 */
namespace CrashCourse.Shared.Objects
{
    internal enum TextAlignment
    {
        Centered, Left, Right
    }
}
