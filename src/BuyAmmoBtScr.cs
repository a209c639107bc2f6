/*
 * Runs a shop button that sells AmmoToBuy rounds for the weapon slot at BuyIndex. Start writes the
 * price into child 1 and the amount into child 2. CheckMoney then runs every frame from Update,
 * and every second from InvokeRepeating. It sets whether the button can be pressed from the money
 * in GeneralScr and the ammo in HeroScr. ClickBuy spends Cost, adds the ammo, refreshes the hero's
 * weapon image, and plays particles and a sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyAmmoBtScr : MonoBehaviour
{
    public float Cost;
    public int AmmoToBuy = 30;
    public int BuyIndex;

    public Color StartColor;
    public GameObject Particles;

    GameObject General, Hero;
    // Start is called before the first frame update
    void Start()
    {
        transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Cost.ToString() + " $";
        transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "+"+AmmoToBuy.ToString();
        General = GameObject.Find("GeneralObj");
        Hero = GameObject.Find("Hero1Obj");
        CheckMoney();

        InvokeRepeating("CheckMoney",1,1);
    }

    void CheckIfBuyed()
    {
        if (General.GetComponent<GeneralScr>().BuyArray[BuyIndex]!=0)
        {
            transform.GetChild(0).GetComponent<Image>().enabled=false;
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().enabled = false;
            GetComponent<Button>().interactable = false;

        }
    }

    void CheckMoney()
    {

        // Pressable only while money covers Cost and ammo is below its maximum. Otherwise the
        // price turns red.
        if (General.GetComponent<GeneralScr>().Money >= Cost && Hero.GetComponent<HeroScr>().WeaponAmmo[BuyIndex] < Hero.GetComponent<HeroScr>().WeaponMaxAmmo[BuyIndex])
        {
            GetComponent<Button>().interactable = true;
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = StartColor;
        }
        else
        {
            GetComponent<Button>().interactable = false;
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.red;
        }

        // Child 3 marks a full weapon. It shows once ammo reaches WeaponMaxAmmo.
        if (Hero.GetComponent<HeroScr>().WeaponAmmo[BuyIndex] >= Hero.GetComponent<HeroScr>().WeaponMaxAmmo[BuyIndex])
        {
            transform.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    public void ClickBuy()
    {
        // The particles are parented to the button, so they move and hide with it.
        GameObject obj = Instantiate(Particles, transform.position, Quaternion.identity);
        obj.transform.SetParent(transform);
        // ClickBuy does not recheck money or ammo; it relies on the interactable state set by
        // CheckMoney. The added ammo is not clamped, so 90 of 100 plus 30 gives 120.
        General.GetComponent<GeneralScr>().Money -= Cost;
        Hero.GetComponent<HeroScr>().WeaponAmmo[BuyIndex] += AmmoToBuy;
        Hero.GetComponent<HeroScr>().CheckWeaponImageObj();

        if (General.GetComponent<GeneralScr>().isSound)
        {
            EazyTools.SoundManager.SoundManager.PlaySound(General.GetComponent<GeneralScr>().Sounds[18]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckMoney();
    }
}
