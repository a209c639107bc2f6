/*
 * Plays the death animation once, registers the object with SpineOptimize, flashes it red for 0.3
 * seconds and destroys it after five seconds.
 */
using UnityEngine;

public class ZombieDieScr : MonoBehaviour
{
    MaterialPropertyBlock mpb;
    public string DieAnim = "Die";
    // Start is called before the first frame update
    void Start()
    {
        UniScrs.SetAnim(gameObject,DieAnim,false,1);
        Invoke("Destroy",5);

        GameObject.Find("SpineOptimizerObj").GetComponent<SpineOptimize>().AddSpineObject(gameObject);
        UniScrs.SetAnimColor(gameObject, 1, 0.2f, 0.2f, 1);
        Invoke("ReturnColor",0.3f);
    }
    void ReturnColor()
    {
        UniScrs.SetAnimColor(gameObject, 1, 1, 1, 1);
    }
    void Destroy()
    {
        Destroy(gameObject);
    }
}
