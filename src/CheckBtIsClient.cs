using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hides this object on a multiplayer client; single player and the server keep it.
/// </summary>
public class CheckBtIsClient : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GeneralScr General = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
        if (General.isMultiplayer && !General.isServer)
        {
            gameObject.SetActive(false);
        }
    }


}
