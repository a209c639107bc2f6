using UnityEngine;
using TMPro;

public class GetID : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// This is re-read every frame, so the label follows the parent IDScr's ID after it
		// changes.
		GetComponent<TextMeshPro>().text = transform.parent.GetComponent<IDScr>().ID.ToString(); 
	}
}
