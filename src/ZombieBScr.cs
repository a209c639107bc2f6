/*
 * Drives one Spine-animated zombie. It follows a public target position and switches between idle
 * and walk animations. When its animation fires the "Attack" event, it strikes the nearest living
 * hero or item. On _Destroy it leaves a corpse and money behind. Start hooks up the event handler,
 * registers the object with SpineOptimize and schedules the cries and the start-position flag;
 * UpdateMe then runs the movement each tick.
 */
using EazyTools.SoundManager;
using Spine;
using Spine.Unity;
using Unity.Profiling;
using UnityEngine;

public class ZombieBScr : OverridableMonoBehaviour
{
    MaterialPropertyBlock mpb;
    public byte TypeZombie =1;
    public float AttackDistance = 50;
    public float Dmg =1;
    public float DmgPower =200;
    public int ScinIndex;
    public string IdleAnim;
    public string WalkAnim;
    public string AttackAnim;
    public string ShootAnim;
    public int Cost = 1;
    public bool isFlipX;

    public bool Mig =false;
    public string[] RandomScins;

    /// <summary>
    /// UpdateMe places the zombie exactly on target whenever it is 50 units or more away, or during
    /// the first second. Whatever writes target therefore controls where the zombie is.
    /// </summary>
    public Vector3 target = new Vector3(-50000,-50000);
    float MinDistance;
    GameObject ObjFinded;
    EventData eventData;
    GameObject[] Heroes;
    Transform Me;
    GeneralScr GeneralScr;
    public GameObject MoneyObj;
    public GameObject Blood;
    public GameObject BloodObj;
    public Transform BloodFloor;
    public Sprite[] BloodOnFloor;
    public Sprite[] BloodSprs;
    GameObject Trup;
    public GameObject[] DopObjs;
    /// <summary>
    /// False for the first second after Start, so during that time UpdateMe jumps straight to
    /// target instead of easing toward it.
    /// </summary>
    bool isStartPos;

    AudioClip CryClip;

    /// <summary>The corpse prefab's index in GeneralScr.ZombiesB for each zombie type; ZombieScr dies into the same.</summary>
    public static int CorpseIndex(byte type)
    {
        switch (type)
        {
            case 2: return 4;
            case 3: return 6;
            case 4: return 8;
            case 5: return 10;
            case 6: return 16;
            case 7: return 18;
            case 8: return 20;
            case 9: return 22;
            case 10: return 24;
            // Type 1 and any value not listed fall back to index 1.
            default: return 1;
        }
    }

    public void _Destroy()
    {
        Trup = UniScrs.CreateObject(GeneralScr.ZombiesB[CorpseIndex(TypeZombie)], transform.position, 0, false);
        // Only type 1 copies the skin onto the corpse.
        if (TypeZombie == 1)
        {
            UniScrs.SetSkin(Trup, RandomScins[ScinIndex]);
        }
        if (Trup != null)
        {
            // The corpse is turned to face the same way as the zombie.
            UniScrs.SetAnimFlipX(Trup, UniScrs.GetAnimFlipX(gameObject));
        }
        
        // Drops a money pickup 100 units above the zombie and also adds Cost to GeneralScr.Money
        // at once.
        UniScrs.CreateObject(MoneyObj, transform.position + new Vector3(0, 100, 0), 0,false);
        GeneralScr.Money += Cost;
        if (TypeZombie == 8)
        {
            // Type 8 also spawns DopObjs[0] where it died.
            UniScrs.CreateObject(DopObjs[0],Me.position, 0, false);
        }
        Destroy(gameObject);
        
        
    }

    void Start()
    {
        mpb = new MaterialPropertyBlock();   
        Me = transform;
        GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
        // Heroes is gathered once here, so the attack search sees only objects tagged "Heroes" at
        // this moment.
        Heroes = GameObject.FindGameObjectsWithTag("Heroes");
        // Looked up once so the handler can recognise the attack event by comparing EventData
        // references.
        eventData = GetComponent<SkeletonAnimation>().Skeleton.Data.FindEvent("Attack");
        GetComponent<SkeletonAnimation>().AnimationState.Event += HandleAnimationStateEvent;
        
        BloodFloor = FindObjectOfType<PaintTest>().transform; // blood drops paint onto the scene's floor
        GameObject.Find("SpineOptimizerObj").GetComponent<SpineOptimize>().AddSpineObject(gameObject);
        // The first cry comes after 5 to 30 seconds; ZombieCry then schedules the next one itself.
        Invoke("ZombieCry", Random.Range(5f, 30f));
        Invoke("StartPos", 1);

    }
    void StartPos()
    {
        isStartPos = true;
    }
    public void SetMig(bool isMig)
    {
        // The tint is set only when the flag actually changes, not on repeated calls with the same
        // value.
        if (isMig != Mig)
        {
            Mig = isMig;
            if (isMig)
            {


                UniScrs.SetAnimColor(gameObject, 1, 0.2f, 0.2f, 1);
            }
            else
            {
                UniScrs.SetAnimColor(gameObject, 1, 1, 1, 1);
            }
        }
    }
    void ZombieCry()
    {
        Invoke("ZombieCry", Random.Range(5f, 30f));
        if (GeneralScr.isSound)
        {
            // The integer Random.Range excludes its upper bound, so this picks one of clips 14 to
            // 17.
            CryClip = GeneralScr.Sounds[Random.Range(14, 18)];
            // A clip that is already playing is skipped, so many zombies picking the same cry do
            // not stack it.
            if (!EazyTools.SoundManager.SoundManager.isSoundPlaying(CryClip))
            {
                EazyTools.SoundManager.SoundManager.PlaySound(CryClip);
            }
        }
    }

    public override void UpdateMe()
    {
        UniScrs.SetAnimFlipX(gameObject, isFlipX);
        if(UniScrs.GetAnimName(gameObject) == IdleAnim)
        {
            // Easing never closes the gap exactly; positions arrive in whole units.
            if ((target - transform.position).magnitude > 1f)
            {
                UniScrs.SetAnim(gameObject, WalkAnim, true, 1);
            }
        }
        // Once the current animation completes, the idle loop is set again.
        if (UniScrs.isAnimComplete(gameObject))
        {
            UniScrs.SetAnim(gameObject, IdleAnim, true, 1);
        }
        // Example: once isStartPos is set, a target 30 units away is eased toward by
        // Time.deltaTime * 15 of the gap each tick, about a quarter at 60 fps. A target 80 units
        // away is reached in one jump.
        if (UniScrs.SqrtDistance2(transform.position, target) < 50 * 50 && isStartPos)
        {
            transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * 15);
        }
        else
        {
            transform.position = target;
        }
    }

    private void HandleAnimationStateEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data == eventData)
        {
            // The search starts at 100000, so nothing whose SqrtDistance2 value is 100000 or more
            // can be picked.
            MinDistance = 100000f;
            ObjFinded = null;
            for (int i = 0; i < Heroes.Length; i++)
            {
                // A hero counts if it has HeroScr or HeroBScr and that component's isDie is false.
                if ((Heroes[i].GetComponent<HeroScr>() != null && !Heroes[i].GetComponent<HeroScr>().isDie)
                    || (Heroes[i].GetComponent<HeroBScr>() != null && !Heroes[i].GetComponent<HeroBScr>().isDie))
                {
                    if (MinDistance > UniScrs.SqrtDistance2(Me.position, Heroes[i].transform.position))
                    {
                        MinDistance = UniScrs.SqrtDistance2(Me.position, Heroes[i].transform.position);
                        ObjFinded = Heroes[i];
                    }
                }
            }
            // Items are compared against the same running minimum, so whichever of the heroes and
            // items is nearest wins. Items have no death check.
            for (int i = 0; i < GeneralScr.FindedItems.Length; i++)
            {
                if (MinDistance > UniScrs.SqrtDistance2(Me.position, GeneralScr.FindedItems[i].transform.position))
                {
                    MinDistance = UniScrs.SqrtDistance2(Me.position, GeneralScr.FindedItems[i].transform.position);
                    ObjFinded = GeneralScr.FindedItems[i];
                }
            }
            if (ObjFinded != null)
            {
                // Only a HeroScr target is hit, and only inside AttackDistance squared times 2.5.
                // With AttackDistance 50 that threshold is 6250.
                if (ObjFinded.tag == "Heroes" && ObjFinded.GetComponent<HeroScr>() != null && UniScrs.SqrtDistance2(Me.position, ObjFinded.transform.position) < AttackDistance * AttackDistance*2.5f)
                {
                    // Knockback is added along the direction from the zombie to the hero, scaled
                    // by DmgPower.
                    ObjFinded.GetComponent<HeroScr>().DmgPowerGet += (ObjFinded.transform.position - Me.position).normalized * DmgPower;
                    ObjFinded.GetComponent<HeroScr>().ZombieHit();
                    // Each bought spell scales the damage before it is truncated: Dmg 10 with both
                    // spells gives 10 * 0.8 * 0.9 = 7.2, which becomes 7.
                    ObjFinded.GetComponent<HeroScr>().Hp -= (int)(Dmg*(GeneralScr.SpellsArray[8] == 1? 0.8f : 1f)* (GeneralScr.SpellsArray[13] == 1? 0.9f:1f));
                    if (GeneralScr.isSound)
                    {
                        // Plays clip 22 or 23, since the upper bound is excluded.
                        EazyTools.SoundManager.SoundManager.PlaySound(GeneralScr.Sounds[Random.Range(22, 24)]);
                    }
                }
                if (ObjFinded.tag == "Items")
                {

                    // Items take the hit at any distance; there is no reach check here.
                    ObjFinded.GetComponent<ItemScr>().ZombieHit();
                    if (GeneralScr.isSound)
                    {
                        EazyTools.SoundManager.SoundManager.PlaySound(GeneralScr.Sounds[Random.Range(22, 24)]);
                    }
                }
            }
        }
    }
}
