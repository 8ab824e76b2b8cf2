/*
 * Declares a delegate type for a parameterless action with no return value.
 */
namespace CrashCourse.Shared.Animation
{
    internal delegate void TerminateEffect();
}
