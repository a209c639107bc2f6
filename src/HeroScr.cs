/*
 * Runs the player's hero each frame. It walks with the Horizontal/Vertical CnControls axes, and
 * the Horizontal2 axis turns the hero and fires. It applies decaying knockback, slows down for
 * each nearby zombie, clamps the hero to the map and drives Spine animations through UniScrs.
 * Firing is a timer chain: Update calls Shoot once, then ShootCheck re-invokes itself every
 * ReloadTime while the fire flag holds. Weapons are a 1-based Weapon index into parallel arrays.
 * Shoot spends clip rounds through CheckAmmo, and an empty clip schedules Reload two seconds later
 * while Reloading blocks firing and switching. In multiplayer each shot is also sent as a packet.
 */
using CnControls;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using EazyTools.SoundManager;
using TMPro;

public class HeroScr : MonoBehaviour
{
    //=======================================================
    //Ã» œ≈–≈ƒ¿≈Ã Õ” ŒÕ » À ŒÕ“–ŒÀÀ≈–ŒÃ
    public string[] AnimName = new string[] { "Shoot_Revolver", "Shoot_Revolver", "Shoot_Drobovik", "Shoot_Avtomat", "Shoot_RPD", "Shoot_Granatamet" };
    /// <summary>
    /// AnimName and these tables are parallel and indexed by Weapon - 1, so each must keep six
    /// entries in the same order; WeaponsName entries are also the skin names passed to
    /// UniScrs.SetSkin.
    /// </summary>
    public string[] WeaponsName = new string[] { "Revolver", "Uzi", "Drobovik", "Avtomat", "RPD", "Granatamet" };
    /// <summary>
    /// Seconds between shots; ChangeWeapon copies the entry into ReloadTime, which paces the
    /// ShootCheck chain.
    /// </summary>
    public float[] WeaponsTimeReload = new float[] { 0.5f, 0.3f, 0.5f, 0.22f, 0.15f, 0.7f };
    /// <summary>
    /// Written into each spawned bullet's BulletScr.Dmg.
    /// </summary>
    public float[] WeaponsDmg = new float[] { 1, 1, 1, 0.9f, 0.8f, 10f };
    /// <summary>
    /// Muzzle-effect offset from the hero, with x negated when facing left; weapon 3 facing left
    /// puts the effect at (-105, 68).
    /// </summary>
    public float[] EffectDeltaX = new float[] { 70, 48, 105, 85, 130, 80 };
    public float[] EffectDeltaY = new float[] { 64, 72, 68, 68, 63, 70 };
    /// <summary>
    /// Reserve rounds outside the clip; Reload moves up to one clip's worth from here into
    /// WeaponClipAmmo, and the HUD shows it after the slash.
    /// </summary>
    public int[] WeaponAmmo = new int[] { 99, 100, 40, 200, 300, 10 };
    /// <summary>
    /// Caps the reserve; Start doubles entries 2 and 3 when spells 6 and 7 are active.
    /// </summary>
    public int[] WeaponMaxAmmo = new int[] { 99, 100, 40, 200, 300, 10 };
    //сначала сохраняем в патроны класса, потом уже поэтапно заполняем обойму, прибавл€€ или отнима€ от патронов , например RPD 100 начальных патронов, 10 в обойме 
    //Ќажимаем перезар€дку -> 100 - 10=90, 10 в обойме (10 - 10 = 0[~±0], + (Math.Min(WeaponAmmo[Weapon - 1], WeaponClipAmmo[Weapon - 1])
    private int[] WeaponClipAmmo = new int[] { 12, 20, 7, 30, 100, 6 };
    /// <summary>
    /// WeaponClipAmmo holds the rounds now in the clip and WeaponClipMaxAmmo the clip size;
    /// CheckAmmo spends from the first, and Reload refills it from WeaponAmmo.
    /// </summary>
    private int[] WeaponClipMaxAmmo = new int[] { 12, 20, 7, 30, 100, 6 };

    /// <summary>
    /// Units moved per frame at full stick, divided by ZombiesToSlowSpeed; spell 4 multiplies it by
    /// 1.7 in Start.
    /// </summary>
    public float WalkSpeed = 4;
    /// <summary>
    /// Applied in Start only on a multiplayer client (isMultiplayer and not isServer).
    /// </summary>
    public Spine.Unity.SkeletonDataAsset newScin;

    /// <summary>
    /// True while a ShootCheck chain is scheduled, so Update never starts a second chain alongside
    /// it.
    /// </summary>
    private bool StartShoot;
    public float Hp;
    /// <summary>
    /// Interval between shots, not the clip reload delay (that is a fixed 2 seconds); 0.5 matches
    /// weapon 1's entry.
    /// </summary>
    public float ReloadTime = 0.5f;
    public GameObject ChangeWeaponObj;
    /// <summary>
    /// 1-based weapon number, 1 to 6, used as Weapon - 1 for every table.
    /// </summary>
    public int Weapon = 1;
    public GameObject[] Bullets;
    public GameObject[] Effects;
    /// <summary>
    /// Facing, set from the aim axis or, when not aiming, from the walk axis; bullets and effects
    /// mirror on it.
    /// </summary>
    public bool IsRight = true;
    /// <summary>
    /// Knockback added to the position each frame and divided by 1.1 afterwards.
    /// </summary>
    public Vector3 DmgPowerGet;
    /// <summary>
    /// Fire request read by Update and ShootCheck; Update rewrites it from the aim axis while
    /// alive.
    /// </summary>
    public bool isHeroShooting;
    public float MaxHp = 100;

    private GameObject General;
    private GameObject _Camera;
    private GeneralScr _GeneralScr;
    private BluetoothWritePackage WritePackage;
    public bool isDie;
    /// <summary>
    /// Set by a shot and cleared when the current animation completes.
    /// </summary>
    public bool isShooting;
    private HpInObjectScr HpBar;

    public GameObject[] ConstructObjects;
    public GameObject ConstructObject;
    /// <summary>
    /// -1 until SetConstruct picks an entry of ConstructObjects.
    /// </summary>
    public int ConstructIndex = -1;
    public GameObject[] ItemsToCreate;

    private GameManagerScr _GameManagerScr;
    /// <summary>
    /// Compared with SqrtDistance2, so this is a squared distance.
    /// </summary>
    private float DistanceToSlowSpeed = 2000f;
    private Vector3 ContsrDelta;
    /// <summary>
    /// Divisor for walk speed, recomputed every frame as 1 plus the count of nearby zombies.
    /// </summary>
    private float ZombiesToSlowSpeed;
    /// <summary>
    /// True between scheduling Reload and running it; blocks Shoot and ChangeWeapon.
    /// </summary>
    public bool Reloading;
    /// <summary>
    /// Weapon number actually fired by the current shot; may differ from Weapon when spell 12 swaps
    /// the revolver shot.
    /// </summary>
    private int FakeWeapon;

    /// <summary>
    /// True while the red hit tint from ZombieHit is showing.
    /// </summary>
    private bool isMig;
    //=======================================================

    // Start is called before the first frame update
    void Start()
    {
        Hp = MaxHp;
        DmgPowerGet = new Vector3();
        // These objects are found by name, so a scene without GeneralObj, GameManager or Main
        // Camera makes the following GetComponent calls throw.
        General = GameObject.Find("GeneralObj");
        _GeneralScr = General.GetComponent<GeneralScr>();
        _GameManagerScr = GameObject.Find("GameManager").GetComponent<GameManagerScr>();
        if (_GeneralScr.isMultiplayer && !_GeneralScr.isServer)
        {
            UniScrs.AnimAssetInit(gameObject,newScin) ;
        }

        // One packet buffer of size 10, reused for every shot packet.
        WritePackage = new BluetoothWritePackage(10);
        _Camera = GameObject.Find("Main Camera");
        HpBar = GetComponent<HpInObjectScr>();
        // Relies on HpInObjectScr having set its bar in OnEnable, which Unity calls before any
        // Start.
        HpBar.InitHp(MaxHp,Hp);
        CheckWeaponImageObj();
        if (_GeneralScr.SpellsArray[0] == 1)
        {
            // Starts the regeneration chain one second in; RegenerateHP then reschedules itself.
            Invoke("RegenerateHP", 1f);
        }
        if (_GeneralScr.SpellsArray[1] == 1)
        {
            _GeneralScr.BuyArray[0] = 1;
        }
        if (_GeneralScr.SpellsArray[4] == 1)
        {
            // With the default speed, 4 becomes 6.8.
            WalkSpeed = WalkSpeed * 1.7f;
        }
        if (_GeneralScr.SpellsArray[5] == 1)
        {
            _GeneralScr.BuyArray2[0] = 4;
        }
        if (_GeneralScr.SpellsArray[6] == 1)
        {
            // Doubles weapon 3's reserve cap and fills it, for example 40 to 80; spell 7 does the
            // same for weapon 4 (200 to 400).
            WeaponMaxAmmo[2] = WeaponMaxAmmo[2] *2;
            WeaponAmmo[2] = WeaponMaxAmmo[2];
        }
        if (_GeneralScr.SpellsArray[7] == 1)
        {
            WeaponMaxAmmo[3] = WeaponMaxAmmo[3] * 2;
            WeaponAmmo[3] = WeaponMaxAmmo[3];
        }
    }

    void RegenerateHP()
    {
        // Reschedules first, so the chain keeps running for the object's lifetime whatever happens
        // below.
        Invoke("RegenerateHP", 2f);
        // Adds 1% of MaxHp per tick, capped at MaxHp; with MaxHp 100 that is 1 HP every 2 seconds.
        Hp = Hp + MaxHp / 100f;
        if (Hp > MaxHp)
        {
            Hp = MaxHp;
        }
    }

    public void SetConstruct(int Index)
    {
        ConstructIndex = Index;
        // Spawns the chosen construct prefab at the hero and records its index.
        ConstructObject = Instantiate(ConstructObjects[Index], transform.position, new Quaternion());
        // Places it 200 units ahead of where the animation faces: -200 when flipped, +200
        // otherwise.
        ConstructObject.transform.position = transform.position + new Vector3(200 * (UniScrs.GetAnimFlipX(gameObject) ? -1 : 1), 0);
        // Parented to the hero so it moves with it.
        ConstructObject.transform.parent = gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        HpBar.SetHp(Hp);
        // Knockback step: a push of (11, 0) moves 11 units this frame, then 10, then about 9.09,
        // shrinking geometrically.
        transform.position = transform.position + DmgPowerGet;
        DmgPowerGet = DmgPowerGet / 1.1f;
        // Counts zombies within squared distance 2000 (about 44.7 units); two such zombies make
        // the divisor 3, so speed drops to a third. Spell 3 skips the count.
        ZombiesToSlowSpeed = 1;
        if (_GeneralScr.SpellsArray[3] != 1)
        {
            for (int i = 0; i < _GeneralScr.FindedZombies.Length; i++)
            {

                if (_GeneralScr.FindedZombies[i] != null)
                {

                    if (UniScrs.SqrtDistance2(transform.position, _GeneralScr.FindedZombies[i].transform.position) < DistanceToSlowSpeed)
                    {
                        ZombiesToSlowSpeed++;
                    }
                }


            }
        }
        if (!isDie)
        {
            // Pause stops walking only in single player.
            if (_GeneralScr.isMultiplayer || !_GeneralScr.isPaused)
            {
                transform.position = transform.position + new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical")) * WalkSpeed / ZombiesToSlowSpeed;
            }
        }

        // isDie makes the death animation start once, not every frame.
        if (!isDie&&Hp <= 0)
        {
            isDie = true;
            UniScrs.SetAnim(gameObject, "Die",false,1f);
        }
        
           

        // Keeps the hero inside fixed x bounds and the map's y bounds from GeneralScr.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -1040, 3000), Mathf.Clamp(transform.position.y, _GeneralScr.MapYMin, _GeneralScr.MapYMax));

        if (!isDie)
        {

            // Any nonzero aim input turns the hero, but firing needs more than 0.3, so a light
            // tilt only turns.
            if (CnInputManager.GetAxis("Horizontal2") != 0)
            {
                UniScrs.SetAnimFlipX(gameObject, CnInputManager.GetAxis("Horizontal2") > 0 ? false : true);
                IsRight = CnInputManager.GetAxis("Horizontal2") > 0 ? true : false;
            }
            if (Mathf.Abs(CnInputManager.GetAxis("Horizontal2")) > 0.3f)
            {
                isHeroShooting = true;
            }
            else
            {
                isHeroShooting = false;
            }
            if (new Vector2(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical")).magnitude > 0)
            {
                // Switches only from Stand, so a shot or death animation is not cut off by
                // walking.
                if (UniScrs.GetAnimName(gameObject) == "Stand")
                {
                    UniScrs.SetAnim(gameObject, "Walk", true, 1f);
                }
                // Animation speed follows movement speed: full stick, WalkSpeed 4 and no nearby
                // zombies give a time scale of 2.
                UniScrs.SetAnimTimeScale(gameObject, new Vector2(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical")).magnitude * WalkSpeed / 2 / ZombiesToSlowSpeed);
                // Walking sets facing only while the aim stick is centred.
                if (CnInputManager.GetAxis("Horizontal2") == 0)
                {
                    UniScrs.SetAnimFlipX(gameObject, CnInputManager.GetAxis("Horizontal") > 0 ? false : true);
                    IsRight = CnInputManager.GetAxis("Horizontal") > 0 ? true : false;
                }

            }
            else
            {
                if (UniScrs.GetAnimName(gameObject) == "Walk")
                {
                    UniScrs.SetAnim(gameObject, "Stand", true, 1f);
                }
            }

        }
            // Fires at once on a new fire request, then hands repeat fire to the ShootCheck chain.
            if (!StartShoot&&isHeroShooting&&!isDie)
            {
                StartShoot = true;
                Shoot();
                Invoke("ShootCheck", ReloadTime);
            }
        if (!isDie)
        {
            // When a non-looping animation such as a shot ends, returns to Stand and clears
            // isShooting.
            if (UniScrs.isAnimComplete(gameObject))
            {
            UniScrs.SetAnim(gameObject, "Stand",true,1f);
            isShooting = false;
            }
        }
        // A dead hero revives at full Hp once a wave countdown is running and the game is neither
        // lost nor won.
        if (isDie && _GameManagerScr.TimeToWave > 0 && !_GameManagerScr.isDef && !_GameManagerScr.isWin)
        {
            isDie = false;
            Hp = MaxHp;
        }
    }

    void ShootCheck()
    {
        // Reschedules before firing so the interval stays ReloadTime; when the flag drops the
        // chain ends and StartShoot clears, letting the next press fire immediately.
        if (isHeroShooting)
        {
            Invoke("ShootCheck", ReloadTime);
            Shoot();
        }
        else
        {
            StartShoot = false;
        }
    }

    public void ChangeWeapon()
    {
        // Switching is refused mid-reload, so Reload always fills the weapon that started it.
        if (!Reloading)
        {
            if (_GeneralScr.isSound)
            {
                SoundManager.PlaySound(_GeneralScr.Sounds[25],1,true);
            }
            // Scans from the current weapon for the first owned BuyArray slot and stops there,
            // then steps one past it. From Weapon 1 with BuyArray[0] > 0, the result is 2. If
            // nothing is owned the loop ends at 7, the step gives 8, and the wrap returns 1.
            // BuyArray needs at least six entries.
            for (int i = Weapon; i <= WeaponsName.Length + 1; i++)
            {
                Weapon = i;
                if (_GeneralScr.BuyArray[Mathf.Min(Weapon - 1, WeaponsName.Length - 1)] > 0)
                {
                    break;
                }
            }
            Weapon++;
            if (Weapon > WeaponsName.Length)
            {
                Weapon = 1;
            }
                // Applies the new weapon's fire interval, skin and HUD; the HUD call may start a
                // reload if the new clip is empty.
                ReloadTime = WeaponsTimeReload[Weapon - 1];
                UniScrs.SetSkin(gameObject, WeaponsName[Weapon - 1]);
                CheckWeaponImageObj();

        }
    }

    /// <summary>
    /// Spends one clip round and returns true. With an empty clip but reserve left, it schedules
    /// Reload in 2 seconds and returns false. With both empty it just returns false.
    /// </summary>
    bool CheckAmmo()
    {
            if (WeaponClipAmmo[Weapon - 1] > 0)
            {
                WeaponClipAmmo[Weapon - 1]--;
                return true;
            }
            if (WeaponAmmo[Weapon - 1] > 0)
            {
                Reloading = true;
                Invoke("Reload", 2f);
                return false;
            }
        return false;
    }

    public void ShootStart()
    {
        isHeroShooting = true;
    }

    public void ShootEnd()
    {
        isHeroShooting = false;
    }

    public void CheckWeaponImageObj()
    {
        // HUD child 1 shows "clip/reserve" and child 0 the weapon sprite, so ChangeWeaponObj needs
        // both children in that order.
        ChangeWeaponObj.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = WeaponClipAmmo[Weapon - 1] + "/" + WeaponAmmo[Weapon - 1];
        ChangeWeaponObj.transform.GetChild(0).GetComponent<Image>().sprite = _GeneralScr.WeaponsSprites[Weapon - 1];
        // Because Shoot calls this right after spending a round, the shot that empties the clip
        // starts the 2-second reload at once.
        if (WeaponClipAmmo[Weapon - 1] == 0 && WeaponAmmo[Weapon - 1] > 0 && !Reloading)
        {
            Reloading = true;
            Invoke("Reload", 2f);
        }
    }

    /// <summary>
    /// Both reload triggers require an empty clip, so the clip ends up holding GetAmmo. For weapon
    /// 5 with 300 reserve, GetAmmo = min(300, 100) = 100, leaving the clip at 100 and the reserve
    /// at 200.
    /// </summary>
    void Reload()
    {
        SoundReload();
        // Weapon 1 fills the clip without taking from the reserve, so its reserve only decides
        // whether a reload starts.
        if (Weapon == 1)
        {
            Reloading = false;
            int GetAmmo = Mathf.Min(WeaponAmmo[Weapon - 1], WeaponClipMaxAmmo[Weapon - 1]);
            WeaponClipAmmo[Weapon - 1] = WeaponClipAmmo[Weapon - 1] + GetAmmo;
        }
        else
        {
            Reloading = false;
            int GetAmmo = Mathf.Min(WeaponAmmo[Weapon - 1], WeaponClipMaxAmmo[Weapon - 1]);
            // Weapon 2 with spell 2 active also refills without spending reserve.
            if (Weapon == 2 && _GeneralScr.SpellsArray[2] == 1)
            {
                //РПС тупо заправляем
            }
            else
            {
                WeaponAmmo[Weapon - 1] = WeaponAmmo[Weapon - 1] - GetAmmo;
            }
            
            WeaponClipAmmo[Weapon - 1] = WeaponClipAmmo[Weapon - 1] + GetAmmo;
        }
        // Refreshes the HUD; the clip is no longer empty, so no new reload is scheduled unless
        // GetAmmo was 0.
        CheckWeaponImageObj();
    }

    void SoundReload()
    {
        if (_GeneralScr.isSound)
        {
            SoundManager.PlaySound(_GeneralScr.Sounds[21]);
        }
    }

    void Shoot()
    {
        // No shot while dead, mid-reload or paused in single player; a refused call spends no
        // ammo.
        if (!isDie&&!Reloading&&(_GeneralScr.isMultiplayer || !_GeneralScr.isPaused))
        {
            // CheckAmmo spends a round, so it runs only past the pause check.
            if (CheckAmmo())
            {
                UniScrs.SetAnim(gameObject, AnimName[Weapon - 1], false, 1f);
                GameObject InstanceBullet = null;
                GameObject InstanceEffect = null;
                isShooting = true;
                CheckWeaponImageObj();
                // Spell 12 gives each revolver shot a chance to fire with weapon 6's damage,
                // sprite, effect, shake and sound; the packet sends the swapped number.
                FakeWeapon = Weapon;
                if (_GeneralScr.SpellsArray[12] == 1&&Weapon==1&&UniScrs.RandomChance(2f))
                {
                    FakeWeapon = 6;
                }
                switch (FakeWeapon)
                {
                    // Reached only for values outside 1 to 6; it uses a fixed effect offset of
                    // (70, 64) and no camera shake.
                    default:
                        // Every bullet spawns 55 units ahead and 67 up, mirrored by facing, from
                        // the single Bullets[0] prefab; the weapon only changes damage and sprite.
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(0, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon -1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];
                        InstanceEffect = UniScrs.CreateObject(Effects[0], transform.position + new Vector3(70 * (IsRight ? 1 : -1), 64), 0, !IsRight);
                        // Parented so the muzzle effect follows the hero.
                        InstanceEffect.transform.SetParent(gameObject.transform);
                        if (_GeneralScr.isSound)
                        {
                            SoundManager.PlaySound(_GeneralScr.Sounds[5]);
                        }
                        break;
                    case 1:
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(0, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon - 1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];
                        InstanceEffect = UniScrs.CreateObject(Effects[0], transform.position + new Vector3(EffectDeltaX[FakeWeapon - 1] * (IsRight ? 1 : -1), EffectDeltaY[FakeWeapon - 1]), 0, !IsRight);
                        InstanceEffect.transform.SetParent(gameObject.transform);
                        _Camera.GetComponent<CameraMove>().Shake(2);
                        if (_GeneralScr.isSound)
                        {
                            SoundManager.PlaySound(_GeneralScr.Sounds[5]);
                        }
                        break;
                    case 2:
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(0, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon - 1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];
                        InstanceEffect = UniScrs.CreateObject(Effects[1], transform.position + new Vector3(EffectDeltaX[FakeWeapon - 1] * (IsRight ? 1 : -1), EffectDeltaY[FakeWeapon - 1]), 0, !IsRight);
                        InstanceEffect.transform.SetParent(gameObject.transform);
                        _Camera.GetComponent<CameraMove>().Shake(2);
                        if (_GeneralScr.isSound)
                        {
                            SoundManager.PlaySound(_GeneralScr.Sounds[7]);
                        }
                        break;
                    case 3:
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(0, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon - 1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];
                        // Three pellets at 0, +10 and -10 degrees; InstanceBullet ends as the -10
                        // pellet, whose angle is the one sent in multiplayer.
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(10, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon - 1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(-10, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon - 1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];

                        InstanceEffect = UniScrs.CreateObject(Effects[2], transform.position + new Vector3(EffectDeltaX[FakeWeapon - 1] * (IsRight ? 1 : -1), EffectDeltaY[FakeWeapon - 1]), 0, !IsRight);
                        InstanceEffect.transform.SetParent(gameObject.transform);
                        _Camera.GetComponent<CameraMove>().Shake(5);
                        if (_GeneralScr.isSound)
                        {
                            SoundManager.PlaySound(_GeneralScr.Sounds[3]);
                        }
                        break;
                    case 4:
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(0, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon - 1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];
                        InstanceEffect = UniScrs.CreateObject(Effects[3], transform.position + new Vector3(EffectDeltaX[FakeWeapon - 1] * (IsRight ? 1 : -1), EffectDeltaY[FakeWeapon - 1]), 0, !IsRight);
                        InstanceEffect.transform.SetParent(gameObject.transform);
                        _Camera.GetComponent<CameraMove>().Shake(3);
                        if (_GeneralScr.isSound)
                        {
                            SoundManager.PlaySound(_GeneralScr.Sounds[2]);
                        }
                        break;
                    case 5:
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(0, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon - 1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];
                        // Only weapon 5's bullets get a visibility time of 0.1.
                        InstanceBullet.GetComponent<BulletScr>().VisibleOnTime = 0.1f;
                        InstanceEffect = UniScrs.CreateObject(Effects[4], transform.position + new Vector3(EffectDeltaX[FakeWeapon - 1] * (IsRight ? 1 : -1), EffectDeltaY[FakeWeapon - 1]), 0, !IsRight);
                        InstanceEffect.transform.SetParent(gameObject.transform);
                        _Camera.GetComponent<CameraMove>().Shake(4);
                        if (_GeneralScr.isSound)
                        {
                            SoundManager.PlaySound(_GeneralScr.Sounds[6]);
                        }
                        break;
                    case 6:
                        InstanceBullet = Instantiate(Bullets[0], transform.position + new Vector3(55 * (IsRight ? 1 : -1), 67), new Quaternion());
                        InstanceBullet.transform.localRotation = UniScrs.AngleFlipX(0, !IsRight);
                        InstanceBullet.GetComponent<BulletScr>().Dmg = WeaponsDmg[FakeWeapon - 1];
                        InstanceBullet.GetComponent<SpriteRenderer>().sprite = InstanceBullet.GetComponent<BulletScr>().BulletsSprites[FakeWeapon - 1];
                        InstanceEffect = UniScrs.CreateObject(Effects[5], transform.position + new Vector3(EffectDeltaX[FakeWeapon - 1] * (IsRight ? 1 : -1), EffectDeltaY[FakeWeapon - 1]), 0, !IsRight);
                        InstanceEffect.transform.SetParent(gameObject.transform);
                        _Camera.GetComponent<CameraMove>().Shake(5);
                        if (_GeneralScr.isSound)
                        {
                            SoundManager.PlaySound(_GeneralScr.Sounds[8]);
                        }
                        break;

                }
                if (_GeneralScr.isMultiplayer)
                {
                    // Packet layout: type 2, weapon number, then the bullet's z angle as a ushort
                    // passed through UShortIncreaseConflict with EndByte.
                    WritePackage.StartPackage();
                    WritePackage.AddBytes((byte)2);
                    WritePackage.AddBytes((byte)(FakeWeapon));
                    WritePackage.AddBytes(UniScrs.UShortIncreaseConflict(((ushort)InstanceBullet.transform.localRotation.eulerAngles.z), BluetoothWritePackage.EndByte));
                    WritePackage.EndPackage();
                    _GeneralScr.GoogleSendMess(WritePackage.Array, false);
                }
            }

            }
    }

    public void ZombieHit()
    {
        // Tints the skeleton red for 0.3 seconds; ReturnColor restores white and clears isMig.
        UniScrs.SetAnimColor(gameObject, 1f, 0.2f, 0.2f,1f);
        isMig = true;
        Invoke("ReturnColor", 0.3f);
    }

    void ReturnColor()
    {
        isMig = false;
        UniScrs.SetAnimColor(gameObject, 1, 1f, 1f, 1f);
    }
}
