using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game's scene and reads commands, one a line, from standard input or from the file
    /// named as the argument; a frame runs after each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scene.Build();
            Engine.Frame();

            var host = new Host(Console.Out);
            var input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            var echo = args.Length > 0 || Console.IsInputRedirected;
            string line;
            while (!host.Quit && (line = input.ReadLine()) != null)
            {
                if (echo) Console.WriteLine("> " + line);
                host.Run(line);
            }

            return 0;
        }
    }
}
