namespace Start
{
#if WINDOWS || XBOX
  static class Program
  {
    static void Main(string[] args)
    {
      using (Game1 f = new Game1())
      {
        f.Run();
      }
    }
  }
#endif
}
