// Stand-in for TextMesh Pro's text components (TMP_Text, TextMeshProUGUI, TextMeshPro): a
// graphic holding a string.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] string content = "";

        public virtual string text { get { return content; } set { content = value ?? ""; } }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>The world-space variant.</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
