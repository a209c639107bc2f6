/*
 * Moves a projectile each UpdateMe tick along a direction taken from its rotation, and applies its
 * hit on the first trigger contact. In single player or on the server, the hit lowers the parent
 * ZombieScr's Hp and triggers BulletHit. On a multiplayer client, it only spawns blood visuals
 * from the parent ZombieBScr. When the bullet shows BulletsSprites[5], it also hurts nearby
 * zombies, spawns BoomObj, shakes the camera and may play a sound. The bullet destroys itself
 * after its hit, or three seconds after Start.
 */
using UnityEngine;


public class BulletScr : OverridableMonoBehaviour
{
    
    public bool isRightSide = true;
    public float Dmg = 1, Speed = 10;
    public float VisibleOnTime;
    public Sprite[] BulletsSprites;
    public GameObject BoomObj;
    /// <summary>
    /// Limits how many other zombies a BulletsSprites[5] hit may damage. It is decremented once per
    /// extra zombie hit.
    /// </summary>
    public int CountDmg = 5;
    private Transform[] Zombies;
    private GameObject generalobj;
    private float ZombDist;
    /// <summary>
    /// Set once in Start, or again through CalculateMoveVector. UpdateMe steps toward position plus
    /// this vector, so the vector gives the direction, and Speed limits the distance per frame.
    /// </summary>
    public Vector3 MoveVector;
    GameObject BloodObj;
    /// <summary>
    /// Set just before Destroy, which only takes effect at the end of the frame. It stops a second
    /// collider touched in the same frame from applying damage and effects again.
    /// </summary>
    bool hitEnemy;
    ZombieScr Zombie;
    ZombieBScr ZombieB;

    // Start is called before the first frame update
    void Start()
    {
        generalobj = GameObject.Find("GeneralObj");
        // Without a hit, the bullet still removes itself after 3 seconds.
        Invoke("_Destroy", 3);

        // A positive VisibleOnTime hides the sprite until that many seconds have passed. The
        // bullet still moves and can hit while hidden.
        if (VisibleOnTime > 0)
        {
            GetComponent<SpriteRenderer>().enabled = false;
            Invoke("EnableVisible", VisibleOnTime);
        }
        MoveVector = UniScrs.QuaternToVector3(transform.localRotation) * 100;

    }

    void EnableVisible()
    {
        GetComponent<SpriteRenderer>().enabled = true;
    }

    /// <summary>
    /// Start computes MoveVector only once. A rotation changed later has no effect on movement
    /// until this is called.
    /// </summary>
    public void CalculateMoveVector()
    {
        MoveVector = UniScrs.QuaternToVector3(transform.localRotation) * 100;
    }

    void _Destroy()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!hitEnemy)
        {
            

            

            if (!GameObject.Find("GeneralObj").GetComponent<GeneralScr>().isMultiplayer || GameObject.Find("GeneralObj").GetComponent<GeneralScr>().isServer)
            {
                // Expects the collider's parent to carry ZombieScr. The blood objects below are
                // placed at the zombie's x and the bullet's y.
                Zombie = other.transform.parent.gameObject.GetComponent<ZombieScr>();
                Zombie.Invoke("BulletHit", 0);
                Zombie.Hp -= Dmg;
                BloodObj = UniScrs.CreateObject(Zombie.Blood, new Vector3(other.transform.parent.gameObject.transform.position.x, transform.position.y), 0, false);
                BloodObj.GetComponent<SpriteRenderer>().sortingOrder = UniScrs.GetAnimOrder(other.transform.parent.gameObject) + 1;

                

                // Spawns a second blood object, whose PoletScr is given a random floor sprite, the
                // zombie's y as FloorY, and Side. Side is 1 when the zombie is right of the
                // bullet, else -1. Its sorting order is one above the zombie's anim order, so it
                // draws in front of it.
                BloodObj = UniScrs.CreateObject(Zombie.BloodObj, new Vector3(other.transform.parent.gameObject.transform.position.x, transform.position.y), 0, false);
                BloodObj.GetComponent<PoletScr>()._sprite = Zombie.BloodOnFloor[Random.Range(0, Zombie.BloodOnFloor.Length)];
                BloodObj.GetComponent<PoletScr>().FloorY = other.transform.parent.position.y;
                BloodObj.GetComponent<SpriteRenderer>().sortingOrder = UniScrs.GetAnimOrder(other.transform.parent.gameObject) + 1;

                BloodObj.GetComponent<PoletScr>().Side = (other.transform.parent.position.x > transform.position.x) ? 1 : -1;
                BloodObj.GetComponent<PoletScr>().BloodFloor = Zombie.BloodFloor;
                BloodObj.GetComponent<SpriteRenderer>().sprite = Zombie.BloodSprs[Random.Range(0, Zombie.BloodSprs.Length)];

                if (GetComponent<SpriteRenderer>().sprite == BulletsSprites[5])
                {
                    Zombies = GameObject.Find("GeneralObj").GetComponent<GeneralScr>().FindedZombies;
                    for (int i = 0; i < Zombies.Length; i++)
                    {
                        if (Zombies[i] != null)
                        {
                            // Only zombies other than the one struck, with ZombDist below 20000,
                            // take half damage. Example: with Dmg 1 and CountDmg 5, up to five of
                            // them lose 0.5 Hp each. Null entries are skipped.
                            ZombDist = UniScrs.SqrtDistance2(Zombies[i].position, transform.position);

                            if (Zombies[i] != other.transform.parent && ZombDist < 20000)
                            {
                                if (CountDmg > 0)
                                {
                                    CountDmg--;
                                    Zombies[i].GetComponent<ZombieScr>().Hp -= Dmg / 2;
                                    Zombies[i].GetComponent<ZombieScr>().BulletHit();
                                }
                                else
                                {
                                    break;
                                }
                            }

                        }

                    }


                }
            }
            else if (GameObject.Find("GeneralObj").GetComponent<GeneralScr>().isMultiplayer && !GameObject.Find("GeneralObj").GetComponent<GeneralScr>().isServer)
            {

                ZombieB = other.transform.parent.gameObject.GetComponent<ZombieBScr>();
                BloodObj = UniScrs.CreateObject(ZombieB.Blood, new Vector3(other.transform.parent.gameObject.transform.position.x, transform.position.y), 0, false);
                BloodObj.GetComponent<SpriteRenderer>().sortingOrder = UniScrs.GetAnimOrder(other.transform.parent.gameObject) + 1;



                BloodObj = UniScrs.CreateObject(ZombieB.BloodObj, new Vector3(other.transform.parent.gameObject.transform.position.x, transform.position.y), 0, false);
                BloodObj.GetComponent<PoletScr>()._sprite = ZombieB.BloodOnFloor[Random.Range(0, ZombieB.BloodOnFloor.Length)];
                BloodObj.GetComponent<PoletScr>().FloorY = other.transform.parent.position.y;
                BloodObj.GetComponent<SpriteRenderer>().sortingOrder = UniScrs.GetAnimOrder(other.transform.parent.gameObject) + 1;

                BloodObj.GetComponent<PoletScr>().Side = (other.transform.parent.position.x > transform.position.x) ? 1 : -1;
                BloodObj.GetComponent<PoletScr>().BloodFloor = ZombieB.BloodFloor;
                BloodObj.GetComponent<SpriteRenderer>().sprite = ZombieB.BloodSprs[Random.Range(0, ZombieB.BloodSprs.Length)];


            }


            // Runs outside both branches above, so clients also show the boom, the camera shake
            // and the sound.
            if (GetComponent<SpriteRenderer>().sprite == BulletsSprites[5])
            {
                UniScrs.CreateObject(BoomObj, transform.position, 0, false);
                GameObject.Find("Main Camera").GetComponent<CameraMove>().Shake(10);
                if (generalobj.GetComponent<GeneralScr>().isSound)
                {
                    EazyTools.SoundManager.SoundManager.PlaySound(generalobj.GetComponent<GeneralScr>().Sounds[9]);
                }

            }


            hitEnemy = true;
            Destroy(gameObject);
        }
    }

    public override void UpdateMe()
    {
        // MoveTowards caps each step at Speed times deltaTime times 30. For example, Speed 10 at
        // deltaTime 0.02 moves 6 units per step.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + MoveVector, Speed * Time.deltaTime * 30);
    }




}
