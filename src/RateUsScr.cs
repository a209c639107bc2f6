/*
 * Runs a five-star rating popup. ClickStar lights the stars up to the chosen number. ClickOk opens
 * UrlToOpen only for a five-star rating and closes the popup in every case.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsScr : MonoBehaviour
{

    GeneralScr _GeneralScr;
    public GameObject[] Stars;
    public int Number;
    public string UrlToOpen;
    public Sprite[] StarImgs;
    // Start is called before the first frame update
    void Start()
    {
        _GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
    }

    public void ClickStar (string num)
    {
        // int.Parse throws on text that isn't a number. For "3", stars 0 to 2 get StarImgs[1] and
        // stars 3 and 4 get StarImgs[0]. The loop expects at least five entries in Stars.
        Number = int.Parse(num);
        for (int i = 0; i < 5; i++)
        {
            Stars[i].GetComponent<Image>().sprite = StarImgs[0];
            if (Number - 1 >= i)
            {
                Stars[i].GetComponent<Image>().sprite = StarImgs[1];
            }
        }
        _GeneralScr.PlaySound(25);
    }
    public void ClickOk()
    {
        _GeneralScr.PlaySound(25);
        if(Number == 5)
        {
            Application.OpenURL(UrlToOpen);
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
