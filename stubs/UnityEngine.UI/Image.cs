// Stand-in for UnityEngine.UI.Image: a UI graphic showing a sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] Sprite shown;

        public Sprite sprite { get { return shown; } set { shown = value; } }
    }
}
