// Stand-in for UnityEngine's Input: axis values are whatever the host last set (the joystick
// of this stand-in); an axis never set reads 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            lock (axes) return axisName != null && axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        /// <summary>For the host: sets an axis, clamped to -1..1.</summary>
        public static void SetAxis(string axisName, float value)
        {
            lock (axes) axes[axisName] = Mathf.Clamp(value, -1f, 1f);
        }

        internal static void ResetState() { lock (axes) axes.Clear(); }
    }
}
