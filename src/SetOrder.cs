/*
 * Sets a sprite's or Spine object's sorting order so lower objects draw in front. The order is
 * minus the truncated y plus AddY. It is set once in Start and, when isChangeAlways is true, again
 * every frame.
 */
using UnityEngine;

public class SetOrder : MonoBehaviour
{
    public bool isSpineAnim;
    public bool isChangeAlways;
    public int AddY;
    // Start is called before the first frame update
    void Start()
    {
        if (isSpineAnim)
        {
            // The int cast truncates: y 120.7 gives order -120 + AddY.
            UniScrs.SetAnimOrder(gameObject, -(int)transform.position.y+AddY);
        }
        else
        {
            GetComponent<SpriteRenderer>().sortingOrder = -(int)transform.position.y+AddY;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isChangeAlways)
        {
            if (isSpineAnim)
            {
                UniScrs.SetAnimOrder(gameObject, -(int)transform.position.y + AddY);
            }
            else
            {
                GetComponent<SpriteRenderer>().sortingOrder = -(int)transform.position.y + AddY;
            }
        }
    }
}
