using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// Networked hero. Within 2500 on the SqrtDistance2 scale it eases toward target; farther away it
/// snaps onto it.
/// </summary>
public class HeroBScr : MonoBehaviour {

    public Spine.Unity.SkeletonDataAsset newScin;

    public bool IsRight = true;//Повернуто(с зеркалением) если истина или нет
    public Vector3 target;//цель;
    public bool isShooting;//Стреляет или нет

    public bool isDie;//Умер ли игрок;

    private GeneralScr _GeneralScr;//Скрипт общих настроек игры

	// Use this for initialization
	void Start ()
	{
	    _GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
	    // Only multiplayer clients swap in newScin. The server and single player keep the skeleton
	    // set in the scene.
	    if (_GeneralScr.isMultiplayer && !_GeneralScr.isServer)
	    {
	        UniScrs.AnimAssetInit(gameObject, newScin);
	    }
    }
	
	// Update is called once per frame
	void Update () {
		//Если сейчас стоит анимация покоя и он двигается, то установить анимацию передвежения
		if (UniScrs.GetAnimName(gameObject) == "Stand" )
		{
            // Easing never closes the gap exactly; positions arrive in whole units.
            if ((target - transform.position).magnitude > 1f)
            {
				UniScrs.SetAnim(gameObject, "Walk", true, 1f);

            }
        }
		
		// The isDie check stops the finished, non-looping Die animation from being replaced by
		// Stand.
		if(UniScrs.isAnimComplete(gameObject) && !isDie)//Если анимация закончилась и жив, то установить анимацию покоя
		{
			isShooting = false;
			UniScrs.SetAnim(gameObject, "Stand", true, 1f);

        }

		if (UniScrs.GetAnimName(gameObject) != "Die" && isDie)
		{
			UniScrs.SetAnim(gameObject, "Die", false, 1f);


        }

        //Передвежение с помошю Lerp к цели c учетом z
		if(UniScrs.SqrtDistance2(transform.position, target)<2500)
			transform.position = Vector3.Lerp(transform.position,target, Time.deltaTime*15);
		else
			transform.position = target;
	}
}
