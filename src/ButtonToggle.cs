/*
 * Makes sibling buttons work as tabs. A click clears the yellow highlight on all siblings and
 * hides every page under the grandparent's first child. It then highlights the clicked button and
 * shows the page at the same position as the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonToggle : MonoBehaviour
{
    public bool ToggleOn;
    public int index;
    GeneralScr _GeneralScr;

    // Start is called before the first frame update
    void Start()
    {
        _GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();

        // Page selection relies on this, so the order of the buttons must match the order of the
        // pages.
        index = transform.GetSiblingIndex();
        if (ToggleOn)
        {
            Toggle(ToggleOn);
        }
    }


    public void Toggle(bool isOn)
    {
        ToggleOn = isOn;
        if (ToggleOn)
        {
            GetComponent<Image>().color = Color.yellow;
        }
        else
        {
            GetComponent<Image>().color = Color.white;
        }


    }

    public void ToggleClick()
    {
        if(_GeneralScr.isSound)
        {
            EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[25], 1, true);
        }


        for (int i = 0; i < transform.parent.childCount; i++)
        {
            // Every sibling must carry ButtonToggle, because GetComponent is not null-checked.
            transform.parent.GetChild(i).GetComponent<ButtonToggle>().Toggle(false);
        }


        // The loop bound is the number of buttons, so the page container needs at least that many
        // children.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            transform.parent.parent.GetChild(0).GetChild(i).gameObject.SetActive(false);
        }

        Toggle(true);
        transform.parent.parent.GetChild(0).GetChild(index).gameObject.SetActive(ToggleOn);
        
    }



}
