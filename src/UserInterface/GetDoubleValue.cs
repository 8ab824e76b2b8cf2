namespace CrashCourse.Shared.UserInterface
{
    /// <summary>
    /// delegates that return a double value
    /// </summary>
    internal delegate double GetDoubleValue();
}
