// Stand-in for UnityEngine.UI.Text: a UI graphic holding a string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] string content = "";

        public virtual string text { get { return content; } set { content = value ?? ""; } }
    }
}
