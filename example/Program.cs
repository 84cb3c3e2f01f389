/*
 * Runs one script file: the script's folder becomes the data path, then every line is played. Any
 * argument count other than one prints usage and returns 2.
 */
using System;
using System.IO;

namespace CalmeZo.Example
{
    /// <summary>
    /// Plays Unity's part: dotnet run --project example -- SCRIPT
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: dotnet run --project example -- SCRIPT");
                return 2;
            }
            string script = Path.GetFullPath(args[0]);
            Host.Start(Path.GetDirectoryName(script));
            Host.Run(File.ReadAllLines(script));
            return 0;
        }
    }
}
