using UnityEngine;

public class OkSpellBtScr : MonoBehaviour {
    public int Cost;//Цена заклинания
    public GameObject SpellObj;//Обьект заклинания скриптом SpellScr
    public int Index;//Индекс заклинания

    private GeneralScr _GeneralScr;//Скрипт общих настроек игры
	public GameObject Particle;
    public AudioClip BuySo;

	// Use this for initialization
	void Start () {
        _GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
    }
    /// <summary>
    /// Deducts Cost from Almazes, marks SpellsArray[Index] as 1 and saves both to PlayerPrefs. The
    /// button is then disabled so one press buys once.
    /// </summary>
    public void Buy()//Купить заклинания
    {
        _GeneralScr.Almazes -= Cost;//Отнять деньги

        _GeneralScr.SpellsArray[Index] = 1;//Отметить как купленный
        // Called after the flag is set, so the spell object refreshes with the purchase.
        SpellObj.GetComponent<SpellScr>().CheckIsBuyed();//Обновить обьект заклинания

        PlayerPrefs.SetInt("Almazes", _GeneralScr.Almazes);
        UniScrs.PlayerPrefsIntArraySet("SpellsArray", _GeneralScr.SpellsArray);
        PlayerPrefs.Save();
		
		GameObject particle = Instantiate(Particle, SpellObj.transform.position, new Quaternion());
        particle.transform.SetParent(GameObject.Find("Canvas").transform);
		
		GetComponent<UnityEngine.UI.Button>().interactable = false;

        if (_GeneralScr.isSound)
            EazyTools.SoundManager.SoundManager.PlaySound(BuySo);
    }

}
