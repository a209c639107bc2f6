/*
 * Handles one spell entry in a shop list. Start shows Cost, finds the description panel and marks
 * the entry bought when GeneralScr.SpellsArray holds 1 at Index. SelectSpell highlights this entry
 * among all objects tagged "Spells", fills in the description and sets up the shared OK button for
 * buying it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpellScr : MonoBehaviour
{
    public int Index;
    GeneralScr _GeneralScr;
    GameObject DescrObj;
    public int Cost = 10;
    public bool IsBuyed;
    public GameObject OkSpellObj;
    GameObject[] SpellObjs;
    // Start is called before the first frame update
    void Start()
    {
        _GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Cost.ToString();
        DescrObj = GameObject.Find("DescrImg");
        CheckIsBuyed();
    }

    public void SelectSpell()
    {
        if (_GeneralScr.isSound)
        {
            EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[25], 1f, true);
        }
        SpellObjs = GameObject.FindGameObjectsWithTag("Spells");
        for (int i = 0; i < SpellObjs.Length; i++)
        {
            // Child 2 is hidden on every entry and then shown on this one, so only one highlight
            // is visible at a time.
            SpellObjs[i].transform.GetChild(2).gameObject.SetActive(false);
            
        }
        transform.GetChild(2).gameObject.SetActive(true);
        SetText();
        // The button is enabled only when the spell is affordable and not yet bought. When it is
        // disabled, its earlier Index, Cost and SpellObj stay as they were.
        if (Cost <= _GeneralScr.Almazes && !IsBuyed)
        {
            OkSpellObj.GetComponent<OkSpellBtScr>().Index = Index;
            OkSpellObj.GetComponent<OkSpellBtScr>().Cost = Cost;
            OkSpellObj.GetComponent<OkSpellBtScr>().SpellObj = gameObject;
            OkSpellObj.GetComponent<Button>().interactable = true;

        }
        else
        {
            OkSpellObj.GetComponent<Button>().interactable = false;
        }
    }
    public void CheckIsBuyed()
    {
        if(_GeneralScr.SpellsArray[Index] == 1)
        {
            IsBuyed = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(true);
            
        }
    }
    void SetText()
    {
        // Text keys come in pairs per spell: Index 3 reads "val7" as the yellow title and "val8"
        // as the body.
        DescrObj.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
            "<color=yellow>"
            + _GeneralScr.language.GetSetting(_GeneralScr.lang_os, "val"+(Index * 2+1)) + ". </color>"
            +_GeneralScr.language.GetSetting(_GeneralScr.lang_os, "val" + (Index * 2 + 2));
    }
}
