// The example: plays the Unity player's part. Reads commands (DESIGN.md) from a file given as the
// argument or from standard input; with none it boots and shows the first screen that waits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            IEnumerable<string> commands = args.Length > 0 ? File.ReadLines(args[0]) : ReadStdin();
            Host.Boot();
            string last = "";
            foreach (string line in commands)
            {
                if (!Host.Command(line)) return;
                last = line.Trim();
            }
            if (last != "show") Host.Show();
        }

        static IEnumerable<string> ReadStdin()
        {
            if (!Console.IsInputRedirected) yield break;
            string line;
            while ((line = Console.ReadLine()) != null) yield return line;
        }
    }
}
