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

        [SerializeField] bool canPress = true;
        [SerializeField] ButtonClickedEvent clicked = new ButtonClickedEvent();

        public bool interactable { get { return canPress; } set { canPress = value; } }

        public ButtonClickedEvent onClick { get { return clicked; } }

        /// <summary>Clicks the button: runs onClick unless inactive or not interactable. An exception is reported to EngineHost.</summary>
        public void Press()
        {
            if (!isActiveAndEnabled || !canPress) return;
            try { clicked.Invoke(); }
            catch (Exception e) { EngineHost.ReportException(e); }
        }
    }
}
