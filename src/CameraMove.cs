/*
 * Keeps the camera following Hero's x and pulls its y toward 0, moving at most 1000 units per
 * second. It adds the current shake offset and then clamps x between MinX and MaxX. Shake starts a
 * shake that counts down one step per frame and picks a new random offset on even counts.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public GameObject Hero;
    public float MinX, MaxX;
    float ShakeTime, _PowerShake;
    float MaxShakeTime = 10;
    Vector3 RandomVector;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Hero != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(Hero.transform.position.x,0, transform.position.z), 1000 * Time.deltaTime)+ RandomVector;
        }

        // The x bounds move inward by half the camera's pixel width and outward by the size of the
        // shake offset, so a shake can push the camera slightly past the normal limits.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x,
                                                     MinX - Mathf.Abs(RandomVector.x) + GetComponent<Camera>().pixelWidth / 2, 
                                                     MaxX + Mathf.Abs(RandomVector.x) - GetComponent<Camera>().pixelWidth / 2),
                                         Mathf.Clamp(transform.position.y, transform.position.y - Mathf.Abs(RandomVector.y), 
                                                                           transform.position.y + Mathf.Abs(RandomVector.y)),
                                         transform.position.z);
        if (ShakeTime > 0)
        {
            // With MaxShakeTime 10, new offsets are drawn at 10, 8, 6, 4 and 2. That gives five
            // offsets over ten frames, after which the offset returns to zero.
            if (ShakeTime % 2 == 0)
            {
                RandomVector = UniScrs.RandomVector3(_PowerShake);
            }
            ShakeTime--;
        }
        else
        {
            RandomVector = new Vector3(0, 0, 0);
        }

    }

    /// <summary>
    /// A new call restarts the countdown and replaces the power, even during a shake already in
    /// progress.
    /// </summary>
    public void Shake(float PowerShake)
    {
        _PowerShake = PowerShake;
        ShakeTime = MaxShakeTime;
    }
}
