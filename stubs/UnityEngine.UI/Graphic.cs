// Stand-in for UnityEngine.UI's Graphic and VertexHelper: a UI element's colour.
// There is no canvas here, so no mesh is built; OnPopulateMesh is only there to be overridden.
namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color tint = Color.white;

        public virtual Color color { get { return tint; } set { tint = value; } }

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }
}
