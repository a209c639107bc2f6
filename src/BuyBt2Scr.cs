/*
 * Runs a shop button for an item that can be bought several times, up to MaxCount. The count owned
 * is stored in GeneralScr.BuyArray2[BuyIndex]. Start sets the item image in child 0 and the price
 * in child 1. CheckMoney runs every second, and again right after each purchase, to set whether
 * the button can be pressed and whether the limit marker in child 2 shows. Update writes the
 * current count into child 3 every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyBt2Scr : MonoBehaviour
{
    public Sprite ItemImage;
    public float Cost;
    public int BuyIndex;
    public Color StartColor;
    public GameObject Particles;
    public int MaxCount = 10;

    GameObject General;
    // Start is called before the first frame update
    void Start()
    {
        transform.GetChild(0).GetComponent<Image>().sprite = ItemImage;
        transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Cost.ToString() + " $";
        General = GameObject.Find("GeneralObj");
        CheckMoney();

        InvokeRepeating("CheckMoney", 1, 1);
    }

    void CheckIfBuyed()
    {
        if (General.GetComponent<GeneralScr>().BuyArray[BuyIndex] != 0)
        {
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().enabled = false;
            GetComponent<Button>().interactable = false;
        }
    }

    void CheckMoney()
    {
        // Disabled, with a red price, when money is short or the count has reached MaxCount.
        if (General.GetComponent<GeneralScr>().Money < Cost || General.GetComponent<GeneralScr>().BuyArray2[BuyIndex] >= MaxCount)
        {
            GetComponent<Button>().interactable = false;
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.red;
        }
        else
        {
            GetComponent<Button>().interactable = true;
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = StartColor;
        }

        // Child 2 marks that the limit is reached.
        if (General.GetComponent<GeneralScr>().BuyArray2[BuyIndex] >= MaxCount)
        {
            transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(2).gameObject.SetActive(false);
        }

    }

    public void ClickBuy()
    {
        GameObject obj = Instantiate(Particles, transform.position, Quaternion.identity);
        obj.transform.SetParent(transform);
        General.GetComponent<GeneralScr>().Money -= Cost;
        // Example: with MaxCount 10 and a count of 9, this makes the count 10. The CheckMoney call
        // below then disables the button at once, without waiting up to a second for the repeating
        // call.
        General.GetComponent<GeneralScr>().BuyArray2[BuyIndex] ++;
        CheckMoney();

        if (General.GetComponent<GeneralScr>().isSound)
        {
            EazyTools.SoundManager.SoundManager.PlaySound(General.GetComponent<GeneralScr>().Sounds[18]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = General.GetComponent<GeneralScr>().BuyArray2[BuyIndex].ToString();
    }
}
