/*
 * Shows a smoothed frame rate: each frame moves the averaged delta a tenth of the way toward the
 * latest one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFps : MonoBehaviour
{
    public float deltaTime;
    float fps;
    // Update is called once per frame
    void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fps =1f / deltaTime;
        GetComponent<Text>().text = fps.ToString("0");
    }
}
