using System;

namespace OreSome
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the game.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            using (OreSomeGame game = new OreSomeGame())
            {
                game.Run();
            }
        }
    }
}
