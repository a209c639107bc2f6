// Stand-in for UnityEngine's TextAsset: the text of a resource file.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text) { content = text ?? ""; }

        public string text { get { return content; } }
    }
}
