// Stand-in for UnityEngine.UI's Selectable and Button. Press() is how the host clicks a button:
// nothing happens while it is not interactable or not active and enabled.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>Clicks the button: runs onClick unless inactive or not interactable. An exception is reported to EngineHost.</summary>
        public void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            try { m_OnClick.Invoke(); }
            catch (Exception e) { EngineHost.ReportException(e); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
    }
}
