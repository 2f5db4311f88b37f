// Part of the stand-in of the Unity 4 engine: PlayerPrefs, a real in-memory key/value store saved to Host.PlayerPrefsFile.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { store[key] = value; }
        public static void SetFloat(string key, float value) { store[key] = value; }
        public static void SetString(string key, string value) { store[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return store.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static void DeleteAll() { store.Clear(); }

        // Writes every key to Host.PlayerPrefsFile (when set): one line per key, "type<TAB>key<TAB>value", key and value escaped.
        public static void Save()
        {
            var path = Host.PlayerPrefsFile;
            // With no file path the values live only in memory; Unity's Save always writes them to
            // persistent storage.
            if (string.IsNullOrEmpty(path)) return;
            var sb = new StringBuilder();
            foreach (var kv in store)
            {
                string type, value;
                if (kv.Value is int) { type = "i"; value = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
                else if (kv.Value is float) { type = "f"; value = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
                else { type = "s"; value = (string)kv.Value; }
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        // Host call: replaces the store with the file's keys (nothing happens when the file does not exist).
        public static void Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            store.Clear();
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                if (parts[0] == "i") { int i; if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) store[key] = i; }
                else if (parts[0] == "f") { float f; if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) store[key] = f; }
                else store[key] = value;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }
}
