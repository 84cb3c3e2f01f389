using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CalmeZo.Example;
using CalmeZo.Scenes;
using UnityEngine;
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

        private static readonly Dictionary<FieldInfo, object> firstValues = FirstValues();

        private static Dictionary<FieldInfo, object> FirstValues()
        {
            Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(SKScene).Assembly.GetTypes())
            {
                if (!type.IsGenericTypeDefinition && !type.Name.Contains("<"))
                {
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!f.IsLiteral && !f.IsInitOnly)
                        {
                            values[f] = f.GetValue(null);
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// The app's statics back to their first values, and a new player.
        /// </summary>
        public static void Fresh()
        {
            foreach (KeyValuePair<FieldInfo, object> pair in firstValues)
            {
                pair.Key.SetValue(null, pair.Value);
            }
            Host.Start(Data);
        }

        /// <summary>
        /// A new player that loads, in place of "welcome", a scene that build makes.
        /// </summary>
        public static void Scene(Action build)
        {
            Fresh();
            Engine.RegisterScene("test", build);
            Application.LoadLevel("test");
            Host.Wait(0.1f);
        }

        /// <summary>
        /// Whether an active object of that name is in the scene.
        /// </summary>
        public static bool Active(string name)
        {
            return Host.Find<Transform>(name) != null;
        }

        /// <summary>
        /// Runs frames until the condition holds, for 20 s at most.
        /// </summary>
        public static string Until(Func<bool> condition)
        {
            string output = Capture(() =>
            {
                for (int i = 0; i < 600 && !condition(); i++)
                {
                    Engine.Frame();
                }
            });
            Assert.True(condition());
            return output;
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
            return Capture(() => Host.Run(script));
        }

        private static string Capture(Action run)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                run();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
