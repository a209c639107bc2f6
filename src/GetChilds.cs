using UnityEngine;

/// <summary>
/// Window prefabs list the children that scripts fill in (counters, texts) here, so they are
/// reached by index without searching.
/// </summary>
public class GetChilds : MonoBehaviour {

	public GameObject[] Childs;
}
