using System;

namespace AvatarBasket
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada principal del juego.
        /// </summary>
        static void Main(string[] args)
        {
            using (AvatarBasket game = new AvatarBasket())
            {
                game.Run();
            }
        }
    }
}
