// Stand-in for UnityEngine.UI.Text: a UI graphic holding a string.
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (value == null) value = "";
                if (m_Text != value) { m_Text = value; SetVerticesDirty(); }
            }
        }
    }
}
