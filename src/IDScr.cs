using UnityEngine;

public class IDScr : MonoBehaviour {

    public ushort ID;//Id обьекта с монитора, вводится только с сервера при запуске


	// Use this for initialization
	void Start () {
	    // Only the server draws a new ID. Elsewhere ID keeps whatever value it already has.
	    if(GameObject.Find("GeneralObj").GetComponent<GeneralScr>().isServer)//получение уникального ID, только для обьектов с сервера
		{
        ID = GameObject.Find("GeneralObj").GetComponent<GeneralScr>().GetID();
	}
	}
}
