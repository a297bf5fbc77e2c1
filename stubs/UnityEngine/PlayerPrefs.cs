// Stands in for UnityEngine.PlayerPrefs: saved values in one text file (setting GAME_PREFS), one "kind key=value" a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? "player.prefs"; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            int eq = line.IndexOf('=');
                            if (line.Length > 2 && eq > 2)
                            {
                                string key = Unescape(line.Substring(2, eq - 2));
                                string value = Unescape(line.Substring(eq + 1));
                                _values[key] = line[0] == 'i' ? (object)int.Parse(value) : value;
                            }
                        }
                    }
                }
                return _values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            if (_values == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in _values)
            {
                sb.Append(kv.Value is int ? "i " : "s ").Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value.ToString())).Append('\n');
            }
            // Values reach the file only when Save is called, while Unity also writes preferences
            // to disk when the application quits.
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        internal static void Reset()
        {
            // Not Unity API: drops the loaded values so the next access rereads the file, losing
            // any changes not yet saved.
            _values = null;
        }
    }
}
