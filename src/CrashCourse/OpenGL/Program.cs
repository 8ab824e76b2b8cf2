using System;

namespace CrashCourse.OpenGL
{
#if WINDOWS || LINUX
    /// <summary>
    /// the entry point that runs the game
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            using (var game = new Shared.Game1())
                game.Run();
        }
    }
#endif
}
