using System;

namespace Example
{
    /// <summary>
    /// The start: does the host's part (builds the scenes, runs frames) and reads the typed input
    /// from standard input, one command a line. The first argument names the first scene.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Commands.Start(args.Length > 0 ? args[0] : "Splash");
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
        }
    }
}
