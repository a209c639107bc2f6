/*
 * Gives a UI button a press effect. Start adds an EventTrigger whose pointer-down entry shrinks
 * the button to 90% of its starting scale, and whose pointer-up entry restores that scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonScr : MonoBehaviour
{
    Vector3 StartScale;
    // Start is called before the first frame update
    void Start()
    {
        StartScale = transform.localScale;

        EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
        var pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        pointerDown.callback.AddListener((data) => { PressButton(); });
        trigger.triggers.Add(pointerDown);

        var pointerUp = new EventTrigger.Entry();
        pointerUp.eventID = EventTriggerType.PointerUp;
        pointerUp.callback.AddListener((data) => { ReleaseButton(); });
        trigger.triggers.Add(pointerUp);
    }

    public void PressButton()
    {
        // Only interactable buttons shrink. Release always restores StartScale, so a button cannot
        // stay shrunk.
        if(GetComponent<Button>().interactable)
            transform.localScale = StartScale * 0.9f;

    }
    public void ReleaseButton()
    {
        transform.localScale = StartScale;
    }
}
