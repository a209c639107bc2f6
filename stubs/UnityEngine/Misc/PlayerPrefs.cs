// Stand-in for UnityEngine's PlayerPrefs: keys kept in a text file so the next start of the
// program reads them. The file is $UNITY_PLAYERPREFS, else playerprefs.txt in the current
// directory; one "type<TAB>key<TAB>value" line per key (i int, s string), with
// backslash escapes for \, tab, CR and LF.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, KeyValuePair<char, string>> prefs; // null until loaded

        /// <summary>
        /// Unity keeps prefs in a per-platform store, such as the registry on Windows; this stub
        /// uses a plain text file at this path instead, and any program reads it the same way.
        /// </summary>
        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt") : p;
            }
        }

        static Dictionary<string, KeyValuePair<char, string>> Prefs()
        {
            if (prefs != null) return prefs;
            prefs = new Dictionary<string, KeyValuePair<char, string>>();
            string path = FilePath;
            if (!File.Exists(path)) return prefs;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || parts[0].Length != 1 || "is".IndexOf(parts[0][0]) < 0) continue;
                prefs[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
            }
            return prefs;
        }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var p in Prefs())
                sb.Append(p.Value.Key).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.Value)).Append('\n');
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
            File.Move(tmp, path, true);
        }

        // Every change is written at once, so nothing is lost when the program ends.
        static void Set(string key, char type, string value)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (gate) { Prefs()[key] = new KeyValuePair<char, string>(type, value ?? ""); Write(); }
        }

        static bool TryGet(string key, char type, out string value)
        {
            lock (gate)
            {
                value = null;
                if (key == null || !Prefs().TryGetValue(key, out var v) || v.Key != type) return false;
                value = v.Value;
                return true;
            }
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value); }

        /// <summary>The stored int, or defaultValue when the key is missing or holds another type.</summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            return TryGet(key, 'i', out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return TryGet(key, 's', out string v) ? v : defaultValue;
        }

        public static bool HasKey(string key) { lock (gate) return key != null && Prefs().ContainsKey(key); }

        /// <summary>
        /// Unity needs Save, or quitting, to put changes on disk, but here Set has already written
        /// each change, so Save only writes the same contents again.
        /// </summary>
        public static void Save() { lock (gate) Write(); }

        /// <summary>Drops the in-memory copy; the next call reads the file again.</summary>
        internal static void ResetState() { lock (gate) prefs = null; }
    }
}
