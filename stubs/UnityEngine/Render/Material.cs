// Stand-in for UnityEngine's Material and MaterialPropertyBlock: named property values
// (nothing is shaded here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        internal Material() { }

        /// <summary>A copy with the same property values.</summary>
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.ints) ints[p.Key] = p.Value;
        }

        public void SetInt(string name, int value) { ints[name] = value; }
        public int GetInt(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
    }

    /// <summary>Per-renderer property overrides (the game only makes one).</summary>
    public sealed class MaterialPropertyBlock
    {
    }
}
