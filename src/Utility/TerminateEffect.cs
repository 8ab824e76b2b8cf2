namespace CrashCourse.Shared.Utility
{
    /// <summary>
    /// delegate defining a task to execute after another task has completed. no data is passed
    /// </summary>
    public delegate void TerminateEffect();
}
