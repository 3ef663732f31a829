// Stand-in for UnityEngine's PlayerPrefs (engine not available here): kept in memory, written to a file under
// Application.persistentDataPath by Save (also called on Application.Quit and on pause).
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int and float values are kept, and no key can be deleted. Unity's PlayerPrefs also
        /// stores strings and has DeleteKey and DeleteAll.
        /// </summary>
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        // One line a key: key, tab, "i" or "f", tab, value.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] p = line.Split('\t');
                            values[p[0]] = p[1] == "i" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture) : float.Parse(p[2], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "f") + "\t" + ((System.IFormattable)kv.Value).ToString(null, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }

        internal static void Forget()
        {
            values = null;
        }
    }
}
