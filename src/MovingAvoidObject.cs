/*
 * Moves an object toward the Hero1Obj transform while steering around colliders on the layers
 * named in Colliders. UpdateMe recomputes the heading every 15th call and moves every call, and a
 * random timer start staggers these recomputes across objects. Trigger contact pushes the object
 * away from whatever it overlaps and starts the attack animation from ZombieScr.
 */
using UnityEngine;

public class MovingAvoidObject : OverridableMonoBehaviour
{
    public float moveSpeed = 4000;
    public int DeltaUvorot = 30;
    public float MinDistance = 2000;
    public bool ToggleOn = true;


    public Transform target;
    public string[] Colliders;
    public Vector3 DeltaXYCenter;




    private int UvorotSign = 1;
    private bool rayhit;
    //Layers 
    private int layer_mask;

    //Precalculated vectors & degrees
    private Vector3 targetDirectionV;
    private Vector3 blockDirectionV;
    private float blockDirectionA;
    private float targetDirectionA;
    private RaycastHit2D hit;
    private RaycastHit2D[] hits;


    private bool CanMove;

    private ZombieScr _ZombieScr;
    private Transform Me;
    private GeneralScr GeneralScr;

    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with ints excludes the max, so the offset is 0 to 14, one slot per step of
        // the 15-call cycle.
        Timer += UnityEngine.Random.Range(0, 15);
        target = GameObject.Find("Hero1Obj").transform;
        layer_mask = LayerMask.GetMask(Colliders);
        _ZombieScr = GetComponent<ZombieScr>();
        Me = transform;
        GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
    }

    /// <summary>
    /// Returns the average position of the hit colliders; it is only called with a non-empty array,
    /// since zero hits would divide by zero.
    /// </summary>
    Vector3 GetAllHitsV3(ref RaycastHit2D[] _hits)
    {
        Vector3 Return = new Vector3();
        for(int i = 0; i < _hits.Length; i++)
        {
            Return = Return + _hits[i].collider.gameObject.transform.position;
        }
        Return = Return / _hits.Length;
        return Return;
    }
    RaycastHit2D[] _newrays;
    /// <summary>
    /// Removes this object's own collider from the hits, replacing the array; only the first
    /// matching entry is dropped.
    /// </summary>
    void CheckRaycastAll(ref RaycastHit2D[] _rays)
    {
        for (int i = 0; i < _rays.Length; i++)
        {
            if (_rays[i].collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
            {
                _newrays = new RaycastHit2D[_rays.Length - 1];
                int j = 0;
                for (int k = 0; k < _rays.Length; k++)
                {
                    if (k != i)
                    {
                        _newrays[j] = _rays[k];
                        j++;
                    }
                }
                _rays = _newrays;
                break;
            }
        }
    }

    RaycastHit2D[] hits2;
    bool CheckRaycast(ref RaycastHit2D[] _rays)
    {
        if (_rays.Length - 1 == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    int Timer;
    Vector3 Point;
    public override void UpdateMe()
    {


        if (target != null)
        {
            if (GeneralScr.isMultiplayer || !GeneralScr.isPaused)
            {
                // Between recomputes the last heading and CanMove are reused.
                if (Timer % 15 == 0)
                {


                    //Direction of target as Vector
                    targetDirectionV = (target.position - Me.position).normalized;


                    //Degrees of target direction
                    targetDirectionA = UniScrs.FindDegree(targetDirectionV);


                    // Probes 100 units toward the target on the masked layers.
                    hits = Physics2D.RaycastAll(Me.position, targetDirectionV, 100, layer_mask);
                    CheckRaycastAll(ref hits);
                    CanMove = true;

                    //If there was a hit in given layerHit, there is something blocking the way

                    if (hits.Length > 0)
                    {
                        CanMove = false;
                        //Find Degree between Me and ray hit
                        blockDirectionV = (GetAllHitsV3(ref 			hits) - Me.position).normalized;

                        blockDirectionA = UniScrs.FindDegree(blockDirectionV);
                        // Picks the turn direction from the signed angle between the obstacle
                        // direction and the target direction, so the search rotates away from the
                        // obstacles' centre.
                        UvorotSign = (int)Mathf.Sign(Vector3.SignedAngle(blockDirectionV, targetDirectionV, new Vector3(0, 0, 1)));
                        // Tries up to 12 headings 30 degrees apart by default. hits2 is not
                        // filtered by CheckRaycastAll, so a single hit, which can be the object's
                        // own collider, counts as a clear path. If no heading is clear, CanMove
                        // stays false until the next recompute.
                        for (int i = 0; i < 360; i = i + DeltaUvorot)
                        {
                            targetDirectionA = targetDirectionA + UvorotSign * DeltaUvorot;
                            hits2 = Physics2D.RaycastAll(Me.position, UniScrs.AngleToVector3(targetDirectionA), 100, layer_mask);
                            if (hits2.Length - 1 == 0)
                            {
                                CanMove = true;
                                break;
                            }
                        }
                    }
                }
                //Target Managment
                // Move our position a step closer to the target
                Timer++;
                // SqrtDistance2 gives a squared distance, so the default 2000 stops movement
                // within about 44.7 units.
                if (CanMove && ToggleOn && UniScrs.SqrtDistance2(Me.position, target.position) > MinDistance)
                {
                    // MoveTowards never passes its point, so each step is at most the distance to
                    // a point 100 units along the heading plus DeltaXYCenter, however large
                    // moveSpeed is.
                    Me.position = Vector2.MoveTowards(Me.position, Me.position + UniScrs.AngleToVector3(targetDirectionA) * 100 + DeltaXYCenter, (moveSpeed * Time.deltaTime) * 30);
                }
            }
        }
    }

    private void OnTriggerStay2D(Collider2D _collider)
    {
        // Aims 100 units directly away from the overlapping collider and moves there at 300 units
        // per second.
        Point = (_collider.gameObject.transform.position - Me.position).normalized*-100;
        Me.position = Vector2.MoveTowards(Me.position, Me.position + Point, Time.deltaTime*300);

    }

    private void OnTriggerEnter2D(Collider2D _collider)
    {
        // Restarts the attack animation only if it is not already playing.
        if (UniScrs.GetAnimName(gameObject) != _ZombieScr.AttackAnim)
        {
            if (GeneralScr.isMultiplayer || !GeneralScr.isPaused)
            {
                UniScrs.SetAnim(gameObject, _ZombieScr.AttackAnim, false, 1f);
            }
        }
    }
}
