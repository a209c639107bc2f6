// Stand-in for UnityEngine's Resources: text assets read from the "Resources" folder copied beside
// the program (Resources/NAME.txt and the other text-asset extensions).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".csv", ".bytes", ".html", ".htm", ".yaml", ".fnt" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>The TextAsset at that path (no extension), or null when there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(root, path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }
}
