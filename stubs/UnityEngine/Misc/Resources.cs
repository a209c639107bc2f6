// Stand-in for UnityEngine's Resources: text assets read from the "Resources" folder copied beside
// the program (Resources/NAME.txt).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The TextAsset at that path (no extension), or null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = Path.GetFileName(path) } as T;
        }
    }
}
