using UnityEngine;

/// <summary>
/// Component on an owner that links it to a health bar, either spawning a copy of the HpObject
/// prefab under Parent or driving an existing bar in the scene.
/// </summary>
public class HpInObjectScr : MonoBehaviour
{
    //=======================================================
    public Transform Parent;
    public GameObject HpObject;
    public bool isCreate;
    public bool isMoving;
    public Vector2 OffsetMoving;
    //=======================================================

    //=======================================================

    //=======================================================
    //—ÒÒ˚ÎÍ‡ ‚ÌÛÚÂÌÌËı ‚‡ËÛË‚‰ÎÂÈ ‰Îˇ ÓÔÚËÏËÁ‡ˆËË
    private HpRectangleScr HpRect;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs on each enable; with isCreate set, the first enable spawns the bar and a re-enable keeps
    /// it. HpRect must be set here before InitHp or SetHp run.
    /// </summary>
    private void OnEnable()
    {
        GameObject InstHp;
        if (isCreate) {
            InstHp = HpRect != null ? HpRect.gameObject : Instantiate(HpObject, new Vector3(), new Quaternion());
            InstHp.transform.SetParent(Parent);
        
        }
        else
        {
            InstHp = HpObject;
        }



        HpRect = InstHp.GetComponent<HpRectangleScr>();
        HpRect.isMoving = isMoving;
        HpRect.OffsetMoving = OffsetMoving;

        // The bar destroys itself once this owner object is destroyed, so the owner needs no
        // cleanup.
        HpRect.parent = gameObject;
    }

    //Œœ≈–¿÷»» ”—“¿Õ Œ¬ » «ƒŒ–Œ¡‹ﬂ
    //=======================================================
    public void InitHp(float maxhp, float hp)
    {
        // Hp is assigned before MaxHp; the bar reads both only in its own Update, so the order has
        // no effect.
        HpRect.Hp = hp;
        HpRect.MaxHp = maxhp;
    }

    public void SetHp(float hp)
    {
        HpRect.Hp = hp;
    }
    //=======================================================

}
