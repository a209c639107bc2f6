// Stand-in for UnityEngine.LayerMask: layer names (set up by the host, as Unity's project settings would) and bit masks.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The 32 layer names, as the host sets them (unnamed layers are null).
        static readonly string[] names = new string[32];

        /// <summary>Host helper (Unity's Tags and Layers settings): names a user layer.</summary>
        public static void SetLayerName(int layer, string name)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer));
            names[layer] = name;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(names, layerName);
        }

        // Unknown names are skipped, as in Unity.
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
