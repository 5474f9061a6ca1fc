using System;

namespace Player
{
    /// <summary>
    /// The start: plays Unity's part for the game, reading one command a line from standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Unicorn player. Type commands, one a line.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
            }
            return 0;
        }
    }
}
