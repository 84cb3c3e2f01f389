using System;
using System.IO;
using System.Reflection;
using CalmeZo.Example;
using CalmeZo.Scenes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalmeZo.Tests
{
    /// <summary>
    /// Starts the app afresh, as a new process would, and plays a script through the example's
    /// host and scenes, with the example's folder as the data path; returns what it printed.
    /// </summary>
    static class Play
    {
        public static readonly string Data = FindExample();

        private static string FindExample()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "example", "tour.txt")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "example");
        }

        /// <summary>
        /// The app's statics back to their first values.
        /// </summary>
        public static void Fresh()
        {
            foreach (Type type in typeof(SKScene).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition || type.Name.Contains("<"))
                {
                    continue;
                }
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    }
                }
                if (type.TypeInitializer != null)
                {
                    type.TypeInitializer.Invoke(null, null);
                }
            }
            Host.Start(Data);
        }

        public static string Run(params string[] script)
        {
            Fresh();
            return More(script);
        }

        /// <summary>
        /// More of the script, in the same run.
        /// </summary>
        public static string More(params string[] script)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Host.Run(script);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
