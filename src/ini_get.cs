/*
 * Shows a localized string in a TextMeshProUGUI, looked up as "val" plus number_val for
 * GeneralScr's lang_os; Resfresh repeats the lookup after number_val changes.
 */
using UnityEngine;
using TMPro;

public class ini_get : MonoBehaviour {
	
	public string number_val;
	
	private GeneralScr _GeneralScr;
		// Use this for initialization
	void Start () {
		
		_GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
		
		gameObject.GetComponent<TextMeshProUGUI>().text=_GeneralScr.language.GetSetting(_GeneralScr.lang_os,"val"+number_val);
	}
	
	public void Resfresh()
	{
		_GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
		
		gameObject.GetComponent<TextMeshProUGUI>().text=_GeneralScr.language.GetSetting(_GeneralScr.lang_os,"val"+number_val);
	}
	
}
