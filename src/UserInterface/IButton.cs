namespace CrashCourse.Shared.UserInterface
{
    /// <summary>
    /// Buttons are action that can be activated by the user. take Click input
    /// </summary>
    internal interface IButton
    {
        void PressButton();
    }
}
