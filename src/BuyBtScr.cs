/*
 * Runs a one-time shop button. A nonzero GeneralScr.BuyArray[BuyIndex] means the item is owned.
 * Start fills in the image and price, marks an already owned item, and then starts a
 * once-per-second money check. ClickBuy spends Cost, stores 1, plays particles and a sound, and
 * then locks the button through CheckIfBuyed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyBtScr : MonoBehaviour
{
    public Sprite ItemImage;
    public float Cost;
    public int BuyIndex;
    public Color StartColor;
    public GameObject Particles;

    GameObject General;
    // Start is called before the first frame update
    void Start()
    {
        transform.GetChild(0).GetComponent<Image>().sprite = ItemImage;
        transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Cost.ToString() + " $";
        General = GameObject.Find("GeneralObj");
        // Called before CheckMoney, so an item already owned is locked before any money check.
        CheckIfBuyed();
        CheckMoney();

        InvokeRepeating("CheckMoney",1,1);
    }

    void CheckIfBuyed()
    {
        if (General.GetComponent<GeneralScr>().BuyArray[BuyIndex] != 0)
        {
            // Shows child 2 as the owned marker, hides the price and disables the button for good.
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().enabled = false;
            GetComponent<Button>().interactable = false;

        }
    }

    void CheckMoney()
    {
        // Only acts on unowned items, so the money check never re-enables a button that was
        // already bought.
        if (General.GetComponent<GeneralScr>().BuyArray[BuyIndex] == 0)
        {
            if (General.GetComponent<GeneralScr>().Money < Cost)
            {
                GetComponent<Button>().interactable = false;
                transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.red;
            }
            else
            {
                GetComponent<Button>().interactable = true;
                transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = StartColor;
            }
        }
    }

    public void ClickBuy()
    {
        GameObject obj = Instantiate(Particles, transform.position, Quaternion.identity);
        obj.transform.SetParent(transform);
        General.GetComponent<GeneralScr>().Money -= Cost;
        General.GetComponent<GeneralScr>().BuyArray[BuyIndex] = 1;

        if (General.GetComponent<GeneralScr>().isSound)
        {
            EazyTools.SoundManager.SoundManager.PlaySound(General.GetComponent<GeneralScr>().Sounds[18]);
        }
        CheckIfBuyed();
    }
}
