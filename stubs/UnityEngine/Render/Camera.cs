// Stand-in for UnityEngine's Camera: an orthographic view whose pixel size the host sets
// (nothing is rendered here).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize = 5f;

        // Settable here so the host can give the screen's size.
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        /// <summary>Width over height of the view.</summary>
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        /// <summary>The enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
    }
}
