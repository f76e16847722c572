using System;

namespace Ninja_Desktop
{
#if WINDOWS || LINUX

    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            using (NinjaGame game = new NinjaGame())
            {
                game.Run();
            }
        }
    }
#endif
}
