namespace CrashCourse.Shared.UserInterface
{
    /// <summary>
    /// delegate definition for all possible actions for buttons
    /// </summary>
    internal delegate void OnButtonPress();
}
