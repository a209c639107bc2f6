// Stand-in for UnityEngine.UI's Button. Press() is how the host clicks a button:
// nothing happens while it is not interactable or not active and enabled.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        /// <summary>Clicks the button: runs onClick unless inactive or not interactable. An exception is reported to EngineHost.</summary>
        public void Press()
        {
            if (!isActiveAndEnabled || !m_Interactable) return;
            try { m_OnClick.Invoke(); }
            catch (Exception e) { EngineHost.ReportException(e); }
        }
    }
}
