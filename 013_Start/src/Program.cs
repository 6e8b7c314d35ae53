namespace Start
{
#if WINDOWS || XBOX
  static class Program
  {
    static void Main(string[] args)
    {
      // Before any window exists: the game's window and the device selector come after.
      System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
      using (Game1 game = new Game1())
      {
        game.Run();
      }
    }
  }
#endif
}
