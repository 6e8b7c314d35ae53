using System;

namespace SpacePC
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The using block disposes the game and its graphics resources once Run returns.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
