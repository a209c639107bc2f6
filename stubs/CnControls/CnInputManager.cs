// Stand-in for CnControls' CnInputManager: with no on-screen stick registered it falls back to Unity's Input axes.
using UnityEngine;

namespace CnControls
{
    public class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }
    }
}
