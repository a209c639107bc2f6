using UnityEngine;

/// <summary>
/// Pans back and forth between LeftBorder and RightBorder by SpeedMove per frame, so speed depends
/// on frame rate.
/// </summary>
public class CameraMove2 : MonoBehaviour
{
    public Vector3 SpeedMove = new Vector3(2,0);
    public float LeftBorder=-130, RightBorder=2100;
    bool isRight = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isRight)
        {
            GetComponent<Camera>().transform.position += SpeedMove;
        }
        else
        {
            GetComponent<Camera>().transform.position -= SpeedMove;
        }



        // The direction flips only after a border is crossed, so the camera can overshoot by one
        // step.
        if (transform.position.x > RightBorder)
        {
            isRight = false;
        }

        if (transform.position.x < LeftBorder)
        {
            isRight = true;
        }
    }
}
