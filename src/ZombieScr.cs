using EazyTools.SoundManager;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Zombie of single player and of the host; ZombieBScr is the guest's mirror of it. MovingAvoidObject
/// on the same object walks it to the hero and starts AttackAnim when its collider touches
/// something. This script keeps the Idle/Walk animations, faces the target, deals the damage on the
/// "Attack" Spine event, turns red on bullet hits and dies at Hp 0.
/// </summary>
public class ZombieScr : OverridableMonoBehaviour
{
    public float Hp = 5;
    public byte TypeZombie = 1;
    public float AttackDistance = 50;
    public float Dmg = 1;
    public float DmgPower = 200;
    public int Cost = 1;
    public int ScinIndex;
    public string[] RandomScins;
    public string IdleAnim = "Idle";
    public string WalkAnim = "Walk";
    public string AttackAnim = "Attack";
    // True while the hit tint is on; the host sends it to the guest.
    public bool isMig;

    public GameObject MoneyObj;
    public GameObject Blood;
    public GameObject BloodObj;
    public Transform BloodFloor;
    public Sprite[] BloodOnFloor;
    public Sprite[] BloodSprs;
    public GameObject[] DopObjs;

    float MinDistance;
    GameObject ObjFinded;
    EventData eventData;
    GameObject[] Heroes;
    Transform Me;
    GeneralScr GeneralScr;
    MovingAvoidObject Moving;
    GameObject Trup;
    Vector3 LastPos;
    bool isDead;
    AudioClip CryClip;

    void Start()
    {
        Me = transform;
        LastPos = Me.position;
        GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
        Moving = GetComponent<MovingAvoidObject>();

        // A random look from RandomScins; ScinIndex travels to the guest.
        if (RandomScins.Length > 0)
        {
            ScinIndex = Random.Range(0, RandomScins.Length);
            UniScrs.SetSkin(gameObject, RandomScins[ScinIndex]);
        }

        // Blood drops paint onto the scene's PaintTest layer.
        BloodFloor = FindObjectOfType<PaintTest>().transform;

        eventData = GetComponent<SkeletonAnimation>().Skeleton.Data.FindEvent("Attack");
        GetComponent<SkeletonAnimation>().AnimationState.Event += HandleAnimationStateEvent;
        UniScrs.SetAnim(gameObject, IdleAnim, true, 1);

        GameObject.Find("SpineOptimizerObj").GetComponent<SpineOptimize>().AddSpineObject(gameObject);
        Invoke("ZombieCry", Random.Range(5f, 30f));
    }

    void ZombieCry()
    {
        // Same cries as ZombieBScr: sounds 14 to 17, not stacked on one already playing.
        Invoke("ZombieCry", Random.Range(5f, 30f));
        if (GeneralScr.isSound)
        {
            CryClip = GeneralScr.Sounds[Random.Range(14, 18)];
            if (!SoundManager.isSoundPlaying(CryClip))
            {
                SoundManager.PlaySound(CryClip);
            }
        }
    }

    /// <summary>
    /// Tints the zombie red for 0.3 s, like ItemScr.ZombieHit; each hit schedules its own reset.
    /// </summary>
    public void BulletHit()
    {
        UniScrs.SetAnimColor(gameObject, 1, 0.2f, 0.2f, 1);
        isMig = true;
        Invoke("ReturnColor", 0.3f);
    }

    void ReturnColor()
    {
        isMig = false;
        UniScrs.SetAnimColor(gameObject, 1, 1, 1, 1);
    }

    public override void UpdateMe()
    {
        if (isDead)
        {
            return;
        }
        if (Hp <= 0)
        {
            _Destroy();
            return;
        }

        // Faces the target MovingAvoidObject walks to; the art faces right unflipped.
        if (Moving.target.position.x != Me.position.x)
        {
            UniScrs.SetAnimFlipX(gameObject, Moving.target.position.x < Me.position.x);
        }

        // Walk while moving, Idle while standing; a finished attack goes back to Idle.
        bool _isMoving = (Me.position - LastPos).magnitude > 0.01f;
        LastPos = Me.position;
        if (UniScrs.isAnimComplete(gameObject))
        {
            UniScrs.SetAnim(gameObject, IdleAnim, true, 1);
        }
        if (UniScrs.GetAnimName(gameObject) == IdleAnim && _isMoving)
        {
            UniScrs.SetAnim(gameObject, WalkAnim, true, 1);
        }
        else if (UniScrs.GetAnimName(gameObject) == WalkAnim && !_isMoving)
        {
            UniScrs.SetAnim(gameObject, IdleAnim, true, 1);
        }
    }

    /// <summary>
    /// Swaps the zombie for its corpse prefab, drops money, pays out Cost and counts the kill;
    /// type 8 also spawns DopObjs[0]. Corpses as ZombieBScr's (CorpseIndex).
    /// </summary>
    public void _Destroy()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        Trup = UniScrs.CreateObject(GeneralScr.ZombiesB[ZombieBScr.CorpseIndex(TypeZombie)], transform.position, 0, false);
        // Only type 1 copies the skin onto the corpse.
        if (TypeZombie == 1)
        {
            UniScrs.SetSkin(Trup, RandomScins[ScinIndex]);
        }
        if (Trup != null)
        {
            // The corpse faces the same way as the zombie did.
            UniScrs.SetAnimFlipX(Trup, UniScrs.GetAnimFlipX(gameObject));
        }

        UniScrs.CreateObject(MoneyObj, transform.position + new Vector3(0, 100, 0), 0, false);
        GeneralScr.Money += Cost;
        if (TypeZombie == 8)
        {
            UniScrs.CreateObject(DopObjs[0], Me.position, 0, false);
        }
        GameObject.Find("GameManager").GetComponent<GameManagerScr>().KilledZombies++;
        Destroy(gameObject);
    }

    private void HandleAnimationStateEvent(TrackEntry trackEntry, Spine.Event e)
    {
        // Damage is dealt on the "Attack" event of the animation, as in ZombieBScr.
        if (e.Data == eventData && !isDead)
        {
            // The closest living hero or item by squared distance. Heroes are looked up here, so
            // the partner that joins later counts too.
            Heroes = GameObject.FindGameObjectsWithTag("Heroes");
            MinDistance = 100000f;
            ObjFinded = null;
            for (int i = 0; i < Heroes.Length; i++)
            {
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
                // Only this program's own hero (HeroScr) takes damage; the guest's hero is hurt by
                // the guest's ZombieBScr mirror.
                if (ObjFinded.tag == "Heroes" && ObjFinded.GetComponent<HeroScr>() != null && UniScrs.SqrtDistance2(Me.position, ObjFinded.transform.position) < AttackDistance * AttackDistance * 2.5f)
                {
                    ObjFinded.GetComponent<HeroScr>().DmgPowerGet += (ObjFinded.transform.position - Me.position).normalized * DmgPower;
                    ObjFinded.GetComponent<HeroScr>().ZombieHit();
                    // Owned spells 8 and 13 cut the damage to 0.8 and 0.9 of Dmg.
                    ObjFinded.GetComponent<HeroScr>().Hp -= (int)(Dmg * (GeneralScr.SpellsArray[8] == 1 ? 0.8f : 1f) * (GeneralScr.SpellsArray[13] == 1 ? 0.9f : 1f));
                    if (GeneralScr.isSound)
                    {
                        SoundManager.PlaySound(GeneralScr.Sounds[Random.Range(22, 24)]);
                    }
                }
                if (ObjFinded.tag == "Items")
                {
                    // The host owns item Hp and sends it to the guest in each snapshot.
                    ObjFinded.GetComponent<ItemScr>().ZombieHit();
                    ObjFinded.GetComponent<ItemScr>().Hp -= Dmg;
                    if (GeneralScr.isSound)
                    {
                        SoundManager.PlaySound(GeneralScr.Sounds[Random.Range(22, 24)]);
                    }
                }
            }
        }
    }
}
