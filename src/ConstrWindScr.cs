using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no logic; its Start and Update bodies are empty.
/// </summary>
public class ConstrWindScr : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
