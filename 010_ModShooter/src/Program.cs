namespace ModShooter
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (ModShooter game = new ModShooter())
            {
                game.Run();
            }
        }
    }
#endif
}
