// Stand-in for the Android host app's Java class com.melrovia.vr.InteropService: each method
// answers the value the host's input set for its name (none set: empty, which reads as false).
// launchApp and quitUnity print that they were called; quitUnity ends the run.
using System;
using System.Collections.Generic;

namespace Android
{
    public static class InteropService
    {
        private static readonly Dictionary<string, string> answers = new Dictionary<string, string>();

        public static void Set(string methodName, string value)
        {
            answers[methodName] = value;
        }

        public static void Reset()
        {
            answers.Clear();
        }

        public static string Call(string methodName, object[] args)
        {
            if (methodName == "launchApp" || methodName == "quitUnity")
            {
                Console.WriteLine("host: " + methodName + "(" + string.Join(", ", args) + ")");
                if (methodName == "quitUnity")
                {
                    UnityEngine.Application.Quit();
                }
                return string.Empty;
            }
            string answer;
            return answers.TryGetValue(methodName, out answer) ? answer : string.Empty;
        }
    }
}
