/*
 * Runs a button that starts placing a building from slot BuyIndex. The label in child 1 shows
 * GeneralScr.BuyArray2[BuyIndex] and refreshes every second. A click passes BuyIndex to
 * HeroScr.SetConstruct and switches the on-screen controls to the confirm and cancel buttons. It
 * then hides the panel holding the list and destroys this button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConstrBtScr : MonoBehaviour
{
    public Sprite ItemImage;
    public int BuyIndex;
    public Color StartColor;
    public GameObject Particles;
    GameObject Canvas;
    GameObject General, Hero;
    public GameObject ConstructBt, ConstructOkBt, ConstructCancelBt;

    public int MaxCount = 10;

    
    // Start is called before the first frame update
    void Start()
    {
        General = GameObject.Find("GeneralObj");
        Hero = GameObject.Find("Hero1Obj");
        Canvas = GameObject.Find("Canvas");
        if (ItemImage != null)
        {
            transform.GetChild(0).GetComponent<Image>().sprite = ItemImage;
        }
        transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = General.GetComponent<GeneralScr>().BuyArray2[BuyIndex].ToString();
        CheckMoney();

        InvokeRepeating("CheckMoney",1,1);
    }

    void CheckMoney()
    {
        transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = General.GetComponent<GeneralScr>().BuyArray2[BuyIndex].ToString();
    }

    public void ClickBuy()
    {
        Hero.GetComponent<HeroScr>().SetConstruct(BuyIndex);
        // The three controls are looked up by name under Canvas. The public ConstructBt,
        // ConstructOkBt and ConstructCancelBt fields are not used here.
        UniScrs.FindObject(Canvas, "ConstructOkBt").SetActive(true);
        UniScrs.FindObject(Canvas, "ConstructCancelBt").SetActive(true);
        UniScrs.FindObject(Canvas, "ConstructBt").SetActive(false);
        // The great-grandparent is taken as the panel to hide, so this relies on the button's
        // depth in the hierarchy.
        transform.parent.parent.parent.gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
