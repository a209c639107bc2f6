/*
 * Drives a level-select button. The arrow methods step the shared LevelIndex on GeneralScr with
 * wraparound, and Refresh redraws the level picture, title and lock state for that index. A locked
 * level shows its cost and disables PlayBt. Buy spends Almazes, unlocks the level, saves to
 * PlayerPrefs and refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelsBtScr : MonoBehaviour {

    public LevelStruct[] LevelList;
	public GameObject Particle;
    private GeneralScr _GeneralScr;
    private GameObject LevelsTitle;
    private GameObject PlayBt;

	// Use this for initialization
	void Start () {
	    _GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
	    LevelsTitle = GameObject.Find("LevelsTitle1Tx");
        PlayBt = GameObject.Find("PlayBt");
        Refresh();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Advances with wraparound: with 4 levels, index 3 becomes 0 instead of running past the
    /// array.
    /// </summary>
    public void RightArrow()
    {
        _GeneralScr.LevelIndex++;
        if (_GeneralScr.LevelIndex >= LevelList.Length)
        {
            _GeneralScr.LevelIndex = 0;
        }
        Refresh();
        if (_GeneralScr.isSound)
            EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[25], 1f, true);
    }
    public void LeftArrow()
    {
        // Stepping left from 0 wraps to the last level.
        _GeneralScr.LevelIndex--;
        if (_GeneralScr.LevelIndex < 0)
        {
            _GeneralScr.LevelIndex = LevelList.Length-1;
        }
        Refresh();
        if (_GeneralScr.isSound)
            EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[25], 1f, true);
    }

    public void Refresh()
    {
        // Resets to the unlocked state first, so lock children and a disabled PlayBt left over
        // from the previous level do not carry over.
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        GetComponent<Button>().interactable = false;
        PlayBt.GetComponent<Button>().interactable = true;

        GetComponent<Image>().sprite = LevelList[_GeneralScr.LevelIndex].LevelSprite;
        // number_val must be set before Resfresh, which reads it to fetch the localized title.
        LevelsTitle.GetComponent<ini_get>().number_val = LevelList[_GeneralScr.LevelIndex].LangTextIndex.ToString();
    
        LevelsTitle.GetComponent<ini_get>().Resfresh();

        // Level 0 never shows the lock, whatever LevelsArray holds.
        if (_GeneralScr.LevelIndex != 0 && _GeneralScr.LevelsArray[_GeneralScr.LevelIndex] == 0)
        {
            PlayBt.GetComponent<Button>().interactable = false;
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = LevelList[_GeneralScr.LevelIndex].Cost.ToString();
            // For example, a cost of 50 with 40 Almazes gives red text and a disabled button.
            if (_GeneralScr.Almazes >= LevelList[_GeneralScr.LevelIndex].Cost)
            {
                transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.green;
                GetComponent<Button>().interactable = true;
            }
            else
            {
                transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.red;
                GetComponent<Button>().interactable = false;
            }
            
        }
        
    }

    

    public void Buy()
    {
        // Nothing is deducted or unlocked when Almazes is below the cost.
        if (_GeneralScr.Almazes >= LevelList[_GeneralScr.LevelIndex].Cost)
        {
            _GeneralScr.Almazes -= LevelList[_GeneralScr.LevelIndex].Cost;
            _GeneralScr.LevelsArray[_GeneralScr.LevelIndex] = 1;
            if (_GeneralScr.isSound)
                EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[18]);
            GameObject particle = Instantiate(Particle, transform.position, new Quaternion());
            particle.transform.SetParent(GameObject.Find("Canvas").transform);
            UniScrs.PlayerPrefsIntArraySet("LevelsArray", _GeneralScr.LevelsArray);
            PlayerPrefs.SetInt("Almazes", _GeneralScr.Almazes);
            PlayerPrefs.Save();
            // The entry is now 1, so Refresh hides the lock and enables PlayBt.
            Refresh();
        }
    }

}
