using UnityEngine;
using TMPro;

public class MoneyScr : MonoBehaviour {
    private GameObject General;//подключение общих переменных

	// Use this for initialization
	void Start () {
        General = GameObject.Find("GeneralObj");
    }
	
	// Update is called once per frame
	void Update () {
        // Shows GeneralScr.Money in the first child's text, refreshed every frame.
        GetComponent<Transform>().GetChild(0).GetComponent<TextMeshProUGUI>().text = General.GetComponent<GeneralScr>().Money.ToString();
    }
}
