// Stand-in for Unity's remote settings service, a server that is not rebuilt: the fetch reads key=value
// lines from the file that the environment variable REMOTE_SETTINGS names and answers at the next frame;
// with no such file it gets no answer, as when offline.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        public static event Action Updated;

        public static void ForceUpdate()
        {
            string path = Environment.GetEnvironmentVariable("REMOTE_SETTINGS");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return;
            Dictionary<string, string> answer = Engine.ReadPairs(path);
            Engine.NextFrame.Add(delegate
            {
                values = answer;
                if (Updated != null)
                    Updated();
            });
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            return values.ContainsKey(key) ? bool.Parse(values[key]) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.ContainsKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return values.ContainsKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.ContainsKey(key) ? values[key] : defaultValue;
        }
    }
}
