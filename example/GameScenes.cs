// The game scenes (Game_level, Game_level2), their prefabs, the guest's mirror prefabs and the
// layer setup: what Unity's scene and prefab files hold for the scripts in src/.
using System;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

public static class GameScenes
{
    // Layers (Unity's Tags and Layers settings).
    public const int ZombiesLayer = 8;   // zombie bodies: MovingAvoidObject's rays and touch triggers
    public const int ZombieHitLayer = 9; // zombie hit boxes (children), hit by bullets only
    /// <summary>
    /// Bullets collide only with ZombieHitLayer, never with the zombies' root boxes on
    /// ZombiesLayer; SetupLayers sets this.
    /// </summary>
    public const int BulletsLayer = 10;
    public const int HeroesLayer = 11;
    public const int ItemsLayer = 12;    // buildings: zombies walk around them
    public const int ConstructLayer = 13; // the building ghost being placed (PlacedBlock)

    /// <summary>Names the layers and sets the collision matrix: bullets meet hit boxes only.</summary>
    public static void SetupLayers()
    {
        LayerMask.SetLayerName(ZombiesLayer, "Zombies");
        LayerMask.SetLayerName(ZombieHitLayer, "ZombieHit");
        LayerMask.SetLayerName(BulletsLayer, "Bullets");
        LayerMask.SetLayerName(HeroesLayer, "Heroes");
        LayerMask.SetLayerName(ItemsLayer, "Items");
        LayerMask.SetLayerName(ConstructLayer, "Construct");
        // Both rows are set for all 32 layers, so the matrix ends symmetric. For example, with i =
        // 8 bullets ignore zombie bodies and hit boxes ignore them too. With i = 9 the
        // Bullets–ZombieHit pair stays live, and with i = 10 the same pair is set live again from
        // the other side. Bullets also ignore other bullets, and hit boxes ignore other hit boxes.
        for (int i = 0; i < 32; i++)
        {
            Physics2D.IgnoreLayerCollision(BulletsLayer, i, i != ZombieHitLayer);
            Physics2D.IgnoreLayerCollision(ZombieHitLayer, i, i != BulletsLayer);
        }
    }

    // ---------------------------------------------------------------- zombie kinds

    /// <summary>One zombie kind: what ZombieScr/ZombieBScr carry and how MovingAvoidObject walks it.</summary>
    class Kind
    {
        public string Name;
        /// <summary>
        /// The byte is what the guest's mirror switch keys on; MirrorPrefabs places each type at a
        /// fixed slot.
        /// </summary>
        public byte Type;
        public float Hp, Dmg, DmgPower, AttackDistance, Speed;
        /// <summary>
        /// Difficul goes into each SpawnObject at a spawn point; Cost is copied onto the zombie
        /// script.
        /// </summary>
        public int Cost, Difficul;
        public float Chance;
        /// <summary>
        /// Must name a clip that ZombieAsset adds: "Attack", "Attack2" or "Attack_Fat".
        /// </summary>
        public string AttackAnim = "Attack";
        /// <summary>
        /// An empty array rather than null, so ZombieAsset's foreach adds nothing and kinds without
        /// skins keep only "default".
        /// </summary>
        public string[] Skins = new string[0];
    }

    /// <summary>
    /// The same array instance is handed to kinds 1 and 6 and from there to every zombie of those
    /// kinds.
    /// </summary>
    static readonly string[] CommonSkins = { "Zombie1", "Zombie2", "Zombie3", "Zombie4" };

    // The ten types the guest's snapshot switch knows; the first five are the spawn kinds
    // (SpawnObjects[0..4], WavesArray's Zomb1..Zomb5).
    static Kind KindOf(byte type)
    {
        // Any byte outside 1..9 falls to the default and yields the boss with Type 10, so
        // KindOf(0) or KindOf(200) also builds a boss. The cases are matched by value, not by
        // their listed order.
        switch (type)
        {
            case 1: return new Kind { Name = "Zombie", Type = 1, Hp = 3, Dmg = 10, DmgPower = 4, AttackDistance = 50, Speed = 3f, Cost = 2, Difficul = 1, Chance = 1, Skins = CommonSkins };
            case 2: return new Kind { Name = "ZombieRunner", Type = 2, Hp = 2, Dmg = 10, DmgPower = 3, AttackDistance = 50, Speed = 5f, Cost = 2, Difficul = 1, Chance = 1 };
            case 3: return new Kind { Name = "ZombieFat", Type = 3, Hp = 8, Dmg = 20, DmgPower = 8, AttackDistance = 60, Speed = 2f, Cost = 5, Difficul = 3, Chance = 1, AttackAnim = "Attack_Fat" };
            case 4: return new Kind { Name = "ZombieCop", Type = 4, Hp = 5, Dmg = 10, DmgPower = 5, AttackDistance = 55, Speed = 3.5f, Cost = 4, Difficul = 2, Chance = 1, AttackAnim = "Attack2" };
            case 8: return new Kind { Name = "ZombieBoomer", Type = 8, Hp = 4, Dmg = 10, DmgPower = 4, AttackDistance = 50, Speed = 2.5f, Cost = 4, Difficul = 3, Chance = 1 };
            case 6: return new Kind { Name = "ZombieWoman", Type = 6, Hp = 4, Dmg = 10, DmgPower = 3, AttackDistance = 50, Speed = 3.5f, Cost = 2, Difficul = 1, Chance = 1, Skins = CommonSkins };
            case 5: return new Kind { Name = "ZombieSoldier", Type = 5, Hp = 10, Dmg = 20, DmgPower = 5, AttackDistance = 55, Speed = 3f, Cost = 4, Difficul = 2, Chance = 1, AttackAnim = "Attack2" };
            case 7: return new Kind { Name = "ZombieBig", Type = 7, Hp = 25, Dmg = 50, DmgPower = 10, AttackDistance = 65, Speed = 1.6f, Cost = 8, Difficul = 4, Chance = 1, AttackAnim = "Attack_Fat" };
            case 9: return new Kind { Name = "ZombieDog", Type = 9, Hp = 2, Dmg = 10, DmgPower = 2, AttackDistance = 45, Speed = 6f, Cost = 1, Difficul = 1, Chance = 1 };
            default: return new Kind { Name = "ZombieBoss", Type = 10, Hp = 60, Dmg = 60, DmgPower = 12, AttackDistance = 70, Speed = 1.4f, Cost = 20, Difficul = 8, Chance = 1, AttackAnim = "Attack_Fat" };
        }
    }

    /// <summary>
    /// Index i of every spawn array holds type SpawnKinds[i]. Index 3 is type 4 (ZombieCop) and
    /// index 4 is type 8 (ZombieBoomer), not type 5.
    /// </summary>
    static readonly byte[] SpawnKinds = { 1, 2, 3, 4, 8 };

    /// <summary>A zombie skeleton: Idle, Walk, the attacks with their "Attack" hit event, Die; skins.</summary>
    static SkeletonDataAsset ZombieAsset(Kind k)
    {
        // Each call creates a new asset, so a zombie, its mirror and its corpse never share
        // skeleton data.
        var a = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        a.name = k.Name + "_SkeletonData";
        a.AddAnimation("Idle", 1.0f);
        a.AddAnimation("Walk", 0.8f);
        // The hit event sits partway through each attack clip: 0.4 s of 0.8 s, 0.45 s of 0.9 s,
        // and 0.7 s of 1.2 s for the slower fat attack.
        a.AddAnimation("Attack", 0.8f, ("Attack", 0.4f));
        a.AddAnimation("Attack2", 0.9f, ("Attack", 0.45f));
        a.AddAnimation("Attack_Fat", 1.2f, ("Attack", 0.7f));
        a.AddAnimation("Die", 1.0f);
        // "default" is always added first, before any kind-specific skins.
        a.AddSkin("default");
        foreach (string s in k.Skins) a.AddSkin(s);
        return a;
    }

    /// <summary>The hero's skeleton: Stand, Walk, Die and one shot per weapon; a skin per weapon.</summary>
    static SkeletonDataAsset HeroAsset(string name)
    {
        var a = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        a.name = name;
        a.AddAnimation("Stand", 1.0f);
        a.AddAnimation("Walk", 0.8f);
        a.AddAnimation("Die", 1.2f);
        a.AddAnimation("Shoot_Revolver", 0.3f);
        a.AddAnimation("Shoot_Drobovik", 0.45f);
        a.AddAnimation("Shoot_Avtomat", 0.2f);
        a.AddAnimation("Shoot_RPD", 0.15f);
        a.AddAnimation("Shoot_Granatamet", 0.6f);
        a.AddSkin("default");
        foreach (string s in new[] { "Revolver", "Uzi", "Drobovik", "Avtomat", "RPD", "Granatamet" }) a.AddSkin(s);
        return a;
    }

    /// <summary>SkeletonAnimation (with its MeshRenderer, where the draw order lives) playing a looped animation.</summary>
    static SkeletonAnimation AddSpine(GameObject go, SkeletonDataAsset asset, string anim, string skin = null)
    {
        go.AddComponent<MeshRenderer>();
        var sa = go.AddComponent<SkeletonAnimation>();
        sa.skeletonDataAsset = asset;
        sa.initialSkinName = skin;
        // Every animation started through this helper loops, including the Idle that corpses begin
        // on.
        sa.loop = true;
        sa.AnimationName = anim;
        return sa;
    }

    /// <summary>
    /// With the default offsets the box is centred on the object's origin.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger, float ox = 0, float oy = 0)
    {
        var b = go.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h);
        b.offset = new Vector2(ox, oy);
        b.isTrigger = trigger;
        return b;
    }

    static void Order(GameObject go, bool spine, bool always, int addY = 0)
    {
        var so = go.AddComponent<SetOrder>();
        so.isSpineAnim = spine;
        so.isChangeAlways = always;
        so.AddY = addY;
    }

    static GameObject SpriteObj(string name, Transform holder)
    {
        GameObject go = Obj(name, holder);
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        return go;
    }

    // ---------------------------------------------------------------- shared small prefabs

    /// <summary>What a dying or bleeding zombie spawns: splash, drop, money, and type 8's blast.</summary>
    class Drops
    {
        public GameObject Blood, BloodDrop, Money, Blast;
        /// <summary>
        /// Field initializers run for each Drops instance, so every MakeDrops call creates its own
        /// stain and blood sprites.
        /// </summary>
        public Sprite[] BloodOnFloor = Stains(4), BloodSprs = Blanks(3);
    }

    /// <summary>Floor stains: dark red 4x4 sprites, so a painted stain shows on BloodFloor.</summary>
    static Sprite[] Stains(int n)
    {
        Sprite[] s = Blanks(n);
        // The 16 entries match the 4×4 texture made by Blank. ConvertAll ignores each input colour
        // and returns the same dark red for all of them.
        foreach (Sprite p in s) p.texture.SetPixels(Array.ConvertAll(new Color[16], c => new Color(0.5f, 0, 0, 1)));
        return s;
    }

    static Drops MakeDrops(Transform holder)
    {
        var d = new Drops();
        // All prefabs from one MakeDrops call are shared by every zombie built with that Drops.
        d.Blood = Effect("BloodSplash", holder, 0.4f);

        d.BloodDrop = SpriteObj("BloodDrop", holder);
        // A gravity scale of 1 makes the drop fall, unlike the bullet, whose gravity is 0.
        d.BloodDrop.AddComponent<Rigidbody2D>().gravityScale = 1f;
        d.BloodDrop.AddComponent<PoletScr>();

        d.Money = SpriteObj("MoneyFly", holder);
        var m = d.Money.AddComponent<MoneyFlyScr>();
        m.Speed = 3; m.LifeTime = 1;

        // Type 8's blast: hurts around at 0.15 s (clip event BoomDamage), gone at its end.
        d.Blast = Effect("ZombieBoom", holder, 0.8f);
        var boom = d.Blast.AddComponent<EnemyBoomScr>();
        // SqrtDistance holds 40000, the square of 200.
        boom.Dmg = 20; boom.DmgPower = 12; boom.SqrtDistance = 200 * 200; boom.NumOfSound = 9; boom.ShakePower = 10;
        // This is a second Animation component. The one Effect added fires AnimationEnd at 0.8 s,
        // and this one fires BoomDamage at 0.15 s.
        var hit = d.Blast.AddComponent<UnityEngine.Animation>();
        hit.EventTime = 0.15f; hit.EventMethod = "BoomDamage";
        return d;
    }

    /// <summary>Root trigger box on the Zombies layer (touch, rays) and a child hit box for bullets.</summary>
    static void ZombieBody(GameObject go)
    {
        go.tag = "Zombies";
        go.layer = ZombiesLayer;
        // This 60×60 root box is a trigger. SetupLayers makes bullets ignore it, so it only serves
        // touch and the movement rays.
        Box(go, 60, 60, true);
        // The hit box is a child raised 60 units. Its 130-unit height then spans local y −5 to 125
        // above the root.
        GameObject hitBox = Obj("HitBox", go.transform, 0, 60);
        hitBox.layer = ZombieHitLayer;
        Box(hitBox, 70, 130, true);
    }

    /// <summary>The host's (and single player's) zombie.</summary>
    static GameObject Zombie(Kind k, Transform holder, Drops d)
    {
        GameObject go = Obj(k.Name, holder);
        ZombieBody(go);
        var z = go.AddComponent<ZombieScr>();
        z.Hp = k.Hp; z.TypeZombie = k.Type; z.AttackDistance = k.AttackDistance; z.Dmg = k.Dmg; z.DmgPower = k.DmgPower;
        z.Cost = k.Cost; z.RandomScins = k.Skins; z.AttackAnim = k.AttackAnim;
        z.MoneyObj = d.Money; z.Blood = d.Blood; z.BloodObj = d.BloodDrop;
        z.BloodOnFloor = d.BloodOnFloor; z.BloodSprs = d.BloodSprs;
        // Only type 8 gets the blast in DopObjs; other kinds get an empty array, not null.
        z.DopObjs = k.Type == 8 ? new[] { d.Blast } : new GameObject[0];
        var mv = go.AddComponent<MovingAvoidObject>();
        // Speed comes from the kind; the avoidance values are the same for all kinds.
        mv.moveSpeed = k.Speed; mv.DeltaUvorot = 30; mv.MinDistance = 2000; mv.ToggleOn = true;
        // These are tags, not layers: the zombie steers around objects tagged Zombies or Items.
        mv.Colliders = new[] { "Zombies", "Items" };
        go.AddComponent<IDScr>();
        Order(go, true, true);
        AddSpine(go, ZombieAsset(k), "Idle");
        return go;
    }

    /// <summary>The guest's mirror of a zombie (ZombieBScr), moved by the host's snapshots.</summary>
    static GameObject MirrorZombie(Kind k, Transform holder, Drops d)
    {
        // The "B" suffix keeps mirror names apart from host zombie names such as "Zombie".
        GameObject go = Obj(k.Name + "B", holder);
        ZombieBody(go);
        var z = go.AddComponent<ZombieBScr>();
        z.TypeZombie = k.Type; z.AttackDistance = k.AttackDistance; z.Dmg = k.Dmg; z.DmgPower = k.DmgPower; z.Cost = k.Cost;
        // Mirrors use the attack clip for both attack and shoot, and the clip names must exist in
        // ZombieAsset.
        z.IdleAnim = "Idle"; z.WalkAnim = "Walk"; z.AttackAnim = k.AttackAnim; z.ShootAnim = k.AttackAnim;
        z.RandomScins = k.Skins;
        z.MoneyObj = d.Money; z.Blood = d.Blood; z.BloodObj = d.BloodDrop;
        z.BloodOnFloor = d.BloodOnFloor; z.BloodSprs = d.BloodSprs;
        z.DopObjs = new[] { d.Blast };
        go.AddComponent<IDScr>();
        // The host's ID over the mirror (GetID): the guest's show lists it.
        GameObject id = Obj("IDTx", go.transform, 0, 200);
        id.AddComponent<TextMeshPro>();
        id.AddComponent<GetID>();
        Order(go, true, true);
        AddSpine(go, ZombieAsset(k), "Idle");
        return go;
    }

    /// <summary>A corpse: plays Die (with the zombie's skins for type 1), gone after 5 s.</summary>
    static GameObject Corpse(Kind k, Transform holder)
    {
        GameObject go = Obj(k.Name + "Die", holder);
        go.AddComponent<ZombieDieScr>().DieAnim = "Die";
        // Unlike live zombies, the corpse uses isChangeAlways false and an AddY of −20.
        Order(go, true, false, -20);
        AddSpine(go, ZombieAsset(k), "Idle");
        return go;
    }

    static readonly string[] ItemNames = { "Barricade", "Fence", "Robot", "Crate", "Barrel" };
    /// <summary>
    /// Index i is TypeItem i + 1. Every value is at most 250, which fits in a byte's 0..255 range.
    /// </summary>
    static readonly float[] ItemHp = { 150, 250, 200, 100, 75 }; // ItemScr.Hp goes to the guest as a byte

    /// <summary>Building i (TypeItem i + 1): ItemScr with damage sprites, IDScr, tag Items, solid box.</summary>
    static GameObject Item(int i, Transform holder)
    {
        GameObject go = SpriteObj(ItemNames[i] + "Item", holder);
        go.tag = "Items";
        go.layer = ItemsLayer;
        var it = go.AddComponent<ItemScr>();
        // Types start at 1, so Barricade is 1 and Barrel is 5.
        it.TypeItem = (byte)(i + 1);
        it.MaxHp = ItemHp[i];
        it.DamageSprites = Blanks(3);
        // Names run from Damage0 to Damage2; for example, Fence gets "FenceDamage0" to
        // "FenceDamage2".
        for (int s = 0; s < 3; s++) it.DamageSprites[s].name = ItemNames[i] + "Damage" + s;
        // A building starts on damage sprite 0, and the ghosts in GameLevel copy this same Sprite
        // object.
        go.GetComponent<SpriteRenderer>().sprite = it.DamageSprites[0];
        go.AddComponent<IDScr>();
        Order(go, false, false);
        // This is a solid box (not a trigger), unlike the zombie boxes, and it sits on the Items
        // layer.
        Box(go, 90, 40, false);
        return go;
    }

    /// <summary>The partner's hero on this side (HeroBScr), tag Heroes.</summary>
    static GameObject HeroB(Transform holder)
    {
        GameObject go = Obj("Hero2Obj", holder);
        go.tag = "Heroes";
        go.layer = HeroesLayer;
        // The skeletons cross over here. The partner's hero plays Hero2 and holds Hero1 in
        // newScin, while the local hero in GameLevel plays Hero1 and holds Hero2.
        go.AddComponent<HeroBScr>().newScin = HeroAsset("Hero1_SkeletonData");
        AddSpine(go, HeroAsset("Hero2_SkeletonData"), "Stand", "Revolver");
        Order(go, true, true);
        Box(go, 60, 60, false);
        return go;
    }

    /// <summary>
    /// GeneralScr.ZombiesB: the guest's mirrors. Zombies by type at 0,3,5,7,9,15,17,19,21,23
    /// (types 1..10), their corpses right after each (1,4,6,8,10,16,18,20,22,24), the partner
    /// hero at 2, buildings of types 1..4 at 11..14 and type 5 at 25.
    /// </summary>
    public static GameObject[] MirrorPrefabs(Transform holder)
    {
        // All 26 slots get filled: 20 zombie and corpse slots, slot 2, 11..14 and 25. None stays
        // null.
        var z = new GameObject[26];
        Drops d = MakeDrops(holder);
        int[] zombieAt = { 0, 3, 5, 7, 9, 15, 17, 19, 21, 23 };
        for (int t = 1; t <= 10; t++)
        {
            Kind k = KindOf((byte)t);
            // For example, type 6 gives zombieAt[5] = 15, so its mirror goes to slot 15 and its
            // corpse to 16.
            z[zombieAt[t - 1]] = MirrorZombie(k, holder, d);
            z[zombieAt[t - 1] + 1] = Corpse(k, holder);
        }
        z[2] = HeroB(holder);
        for (int i = 0; i < 4; i++) z[11 + i] = Item(i, holder);
        z[25] = Item(4, holder);
        return z;
    }

    // ---------------------------------------------------------------- the game scene

    /// <summary>Game_level (layout 1) and Game_level2 (layout 2): the same objects, another map.</summary>
    public static void GameLevel(int layout)
    {
        // Any layout other than 2 builds the first map.
        bool two = layout == 2;
        Vector2 heroAt = two ? new Vector2(1000, -225) : new Vector2(0, -225);
        Vector2[] spawnAt = two
            ? new[] { new Vector2(1650, -180), new Vector2(350, -270) }
            : new[] { new Vector2(650, -225), new Vector2(-650, -225) };

        // The holder is inactive, so the prefabs under it stay out of play until copied.
        Transform prefabs = Holder("GamePrefabs");
        GameObject canvas = Canvas();
        // A single Drops set is shared by all five spawn kinds.
        Drops d = MakeDrops(prefabs);

        // Zombies of the five spawn kinds.
        var zombies = new GameObject[SpawnKinds.Length];
        for (int i = 0; i < SpawnKinds.Length; i++) zombies[i] = Zombie(KindOf(SpawnKinds[i]), prefabs, d);

        // Bullet: flies along its rotation; sprite 6 marks the explosive shell.
        GameObject bullet = SpriteObj("Bullet", prefabs);
        bullet.layer = BulletsLayer;
        Box(bullet, 30, 10, true);
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        var bs = bullet.AddComponent<BulletScr>();
        bs.Speed = 20; bs.CountDmg = 5;
        bs.BulletsSprites = Blanks(6);
        bs.BoomObj = Effect("BulletBoom", prefabs, 0.6f);

        var effects = new GameObject[6];
        // Six shot effects, named ShotEffect1..ShotEffect6, each ending after 0.15 s.
        for (int i = 0; i < 6; i++) effects[i] = Effect("ShotEffect" + (i + 1), prefabs, 0.15f);

        var items = new GameObject[5];
        for (int i = 0; i < 5; i++) items[i] = Item(i, prefabs);

        // Building ghosts for the three buildings that can be placed.
        var ghosts = new GameObject[3];
        // Only the first three buildings (Barricade, Fence, Robot) get ghosts. This matches the
        // three BuildingCosts and the BuyIndex 0..2 used in the buildings panel.
        for (int i = 0; i < 3; i++)
        {
            ghosts[i] = SpriteObj(ItemNames[i] + "Ghost", prefabs);
            ghosts[i].layer = ConstructLayer;
            ghosts[i].GetComponent<SpriteRenderer>().sprite = items[i].GetComponent<SpriteRenderer>().sprite;
            ghosts[i].AddComponent<PlacedBlock>();
            Box(ghosts[i], 90, 40, true);
        }

        // Hp bar: child 0 is the fill strip.
        GameObject hpBar = Img("HpBar", prefabs);
        // The fill is 100×12 inside a 104×16 bar, which leaves a 2-unit border on every side: (104
        // − 100) / 2 = 2.
        hpBar.GetComponent<RectTransform>().sizeDelta = new Vector2(104, 16);
        Img("HpFill", hpBar.transform).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 12);
        hpBar.AddComponent<HpRectangleScr>();

        // This one particle prefab is handed to the construct button and to every shop buy button.
        GameObject particle = UIEffect("ParticleOneUp", prefabs);

        // Game manager and its result windows.
        GameObject gm = Obj("GameManager");
        var gms = gm.AddComponent<GameManagerScr>();
        gms.TimeToWave = 20;
        gms.WavesFileName = "WavesArray";
        // G() looks up the live GeneralObj at build time. That object must already exist when
        // GameLevel runs, or the GetComponent call fails on a null result.
        gms.FailedObj = Scenes.ResultWindow("WindowFailedObj", prefabs, 4, G());
        gms.WinObj = Scenes.ResultWindow("WindowWinObj", prefabs, 5, G());

        // Spawn points, each with the five kinds.
        gms.SpawnPoints = new GameObject[spawnAt.Length];
        // Every spawn point gets its own SpawnObjects array, but all of them point at the same
        // five zombie prefabs.
        for (int p = 0; p < spawnAt.Length; p++)
        {
            GameObject sp = Obj("SpawnPoint" + (p + 1), null, spawnAt[p].x, spawnAt[p].y);
            var sps = sp.AddComponent<SpawnPointScr>();
            sps.TagSpawnObjects = "Zombies";
            sps.MaxSpawnObjects = 10; sps.MaxDifficul = 10; sps.IntervalFpsToSpawn = 100; sps.TryingInInterval = 20;
            sps.SpawnObjects = new SpawnObject[zombies.Length];
            for (int i = 0; i < zombies.Length; i++)
            {
                Kind k = KindOf(SpawnKinds[i]);
                sps.SpawnObjects[i] = new SpawnObject(zombies[i], 0, k.Difficul, k.Chance);
            }
            gms.SpawnPoints[p] = sp;
        }

        // World-space canvas the hp bars live under.
        GameObject hpCanvas = UI("HpCanvas", null);

        // The hero.
        GameObject hero = Obj("Hero1Obj", null, heroAt.x, heroAt.y);
        hero.tag = "Heroes";
        hero.layer = HeroesLayer;
        var hs = hero.AddComponent<HeroScr>();
        // Weapon 1 is the starting weapon, matching the "Revolver" skin below; the shop sells only
        // weapons 2..6.
        hs.WalkSpeed = 4; hs.MaxHp = 1000; hs.Weapon = 1; hs.ReloadTime = 0.5f;
        hs.newScin = HeroAsset("Hero2_SkeletonData");
        // All weapons share this single bullet prefab.
        hs.Bullets = new[] { bullet };
        hs.Effects = effects;
        hs.ConstructObjects = ghosts;
        hs.ItemsToCreate = items;
        var hp = hero.AddComponent<HpInObjectScr>();
        hp.Parent = hpCanvas.transform; hp.HpObject = hpBar; hp.isCreate = true; hp.isMoving = true;
        // The hp bar follows the hero 180 units above its origin.
        hp.OffsetMoving = new Vector2(0, 180);
        AddSpine(hero, HeroAsset("Hero1_SkeletonData"), "Stand", "Revolver");
        Order(hero, true, true);
        Box(hero, 60, 60, false);

        GameObject cam = Obj("Main Camera", null, heroAt.x, 0);
        // Obj set the local position with z 0. With no parent this is the world position, and this
        // line moves the camera back to z −10.
        cam.transform.position = new Vector3(heroAt.x, 0, -10);
        cam.tag = "MainCamera";
        var camera = cam.AddComponent<Camera>();
        // The orthographic size is half the visible height, so y from −540 to 540 is in view.
        camera.orthographicSize = 540;
        var cm = cam.AddComponent<CameraMove>();
        cm.Hero = hero; cm.MinX = -1400; cm.MaxX = 3400;

        Obj("SpineOptimizerObj").AddComponent<SpineOptimize>();

        // The floor the blood paints onto: covers every x the hero reaches and the zombies' ground.
        GameObject floor = UI("BloodFloor", null, 980, -225);
        // Centred at x 980, the width of 4400 spans x −1220 to 3180. The height of 500 around y
        // −225 spans −475 to 25.
        floor.GetComponent<RectTransform>().sizeDelta = new Vector2(4400, 500);
        var paint = floor.AddComponent<PaintTest>();
        paint.TileX = 8; paint.TileY = 1; paint.SprToDraw = Blank();

        // HUD.
        Transform c = canvas.transform;
        Tmp("WaveTx", c, "", 0, 500);
        Tmp("ZombiesTx", c, "", 0, 450);
        GameObject money = Img("MoneyImg", c, -800, 500);
        // MoneyTx is a child of the image, 60 units to its right.
        Tmp("MoneyTx", money.transform, "0", 60, 0);
        money.AddComponent<MoneyScr>();

        // A persistent call to hs.ChangeWeapon, the same kind as a prefab's button wiring.
        GameObject weapon = PBtn("ChangeWeaponBt", c, hs, "ChangeWeapon");
        weapon.transform.localPosition = new Vector3(800, -400);
        Img("WeaponImg", weapon.transform);
        Tmp("AmmoTx", weapon.transform, "", 0, -60);
        hs.ChangeWeaponObj = weapon;

        // The lambda calls G() at click time, not while the scene is built.
        GameObject pause = Btn("PauseBt", c, () => G().Pause());
        pause.transform.localPosition = new Vector3(880, 500);

        // Construct, OK and Cancel; the shop window they open.
        GameObject shop = Img("ShopWindow", c);
        GameObject constructBt = Img("ConstructBt", c, 800, -250);
        GameObject okBt = Img("ConstructOkBt", c, 700, -250);
        GameObject cancelBt = Img("ConstructCancelBt", c, 900, -250);
        // The construct list's button prefab must exist before Shop copies it into each
        // OpenShopScr.
        GameObject constrBtPrefab = ConstructButton(prefabs, particle, constructBt, okBt, cancelBt);
        // Each of the three buttons gets its own OpenShopScr, but all of them hold the same window
        // and button references.
        OpenShopScr Shop(GameObject bt)
        {
            var s = bt.AddComponent<OpenShopScr>();
            s.ShopWindow = shop; s.ConstructBt = constructBt; s.ConstructOkBt = okBt; s.ConstructCancelBt = cancelBt;
            s.ConstructButtons = new[] { constrBtPrefab };
            s.CenterXY = new Vector2(-5000, -5000);
            return s;
        }
        var openShop = Shop(constructBt);
        // The listeners run in the order they were added: the window opens first, then the
        // construct buttons are created.
        Wire(constructBt, openShop.OpenShopWindow, openShop.ConstructCreateButtons);
        Wire(okBt, Shop(okBt).ConstructOk);
        Wire(cancelBt, Shop(cancelBt).ConstructCancel);
        okBt.SetActive(false);
        cancelBt.SetActive(false);
        // The shop is filled while still active and hidden only after that.
        ShopWindow(shop, particle);
        shop.SetActive(false);
    }

    /// <summary>Makes go a button whose click calls script methods as inspector wiring does (kept by Instantiate).</summary>
    static void Wire(GameObject go, params UnityAction[] calls)
    {
        var b = go.AddComponent<Button>();
        // The calls run in the order given.
        foreach (UnityAction c in calls) b.onClick.AddPersistentListener(c);
        go.AddComponent<ButtonScr>();
    }

    /// <summary>The construct list's button (ConstrBtScr): child 0 the building's image, child 1 its count.</summary>
    static GameObject ConstructButton(Transform holder, GameObject particle, GameObject constructBt, GameObject okBt, GameObject cancelBt)
    {
        // Wire puts the Button on this object itself. The images added after it make ItemImg child
        // 0 and CountTx child 1.
        GameObject go = Img("ConstructItemBt", holder);
        var cb = go.AddComponent<ConstrBtScr>();
        cb.StartColor = Color.white; cb.Particles = particle;
        cb.ConstructBt = constructBt; cb.ConstructOkBt = okBt; cb.ConstructCancelBt = cancelBt;
        Wire(go, cb.ClickBuy);
        Img("ItemImg", go.transform);
        Tmp("CountTx", go.transform, "0", 60, -60);
        return go;
    }

    /// <summary>
    /// These five arrays are parallel by index. For example, i = 1 is Drobovik: 60 to buy, 15 per
    /// ammo pack of 20.
    /// </summary>
    static readonly string[] WeaponTitles = { "Uzi", "Drobovik", "Avtomat", "RPD", "Granatamet" };
    static readonly float[] WeaponCosts = { 30, 60, 100, 150, 200 };
    static readonly float[] AmmoCosts = { 10, 15, 20, 25, 30 };
    static readonly int[] AmmoAmounts = { 50, 20, 60, 100, 5 };
    /// <summary>
    /// The length of 3 sets how many building buy buttons the panel gets.
    /// </summary>
    static readonly float[] BuildingCosts = { 15, 25, 40 };

    /// <summary>
    /// Tag Windows. Child 0 the panels: 0 the construct list (its child 0 stays), 1 weapons
    /// (BuyBtScr for weapons 2..6 at BuyArray 0..4, BuyAmmoBtScr for their ammo), 2 buildings
    /// (BuyBt2Scr, BuyArray2 0..2). Child 1 the tabs (ButtonToggle); child 2 close.
    /// </summary>
    static void ShopWindow(GameObject shop, GameObject particle)
    {
        shop.tag = "Windows";
        // Creation order fixes the child order: Panels first, then Tabs, then the close button.
        GameObject panels = UI("Panels", shop.transform);
        GameObject constructPanel = UI("ConstructPanel", panels.transform);
        constructPanel.AddComponent<ConstrWindScr>();
        Tmp("ConstructHintTx", constructPanel.transform, "");

        GameObject weapons = UI("WeaponsPanel", panels.transform);
        for (int i = 0; i < WeaponTitles.Length; i++)
        {
            // Five buttons at x = −400 + 200i, which gives −400, −200, 0, 200 and 400.
            GameObject buy = Img("Buy" + WeaponTitles[i] + "Bt", weapons.transform, -400 + 200 * i, 100);
            var bb = buy.AddComponent<BuyBtScr>();
            bb.ItemImage = Blank(); bb.Cost = WeaponCosts[i]; bb.BuyIndex = i; bb.StartColor = Color.white; bb.Particles = particle;
            Wire(buy, bb.ClickBuy);
            Img("ItemImg", buy.transform);
            Tmp("PriceTx", buy.transform, "", 0, -60);
            Img("BoughtImg", buy.transform).SetActive(false);

            GameObject ammo = Img("BuyAmmo" + WeaponTitles[i] + "Bt", weapons.transform, -400 + 200 * i, -100);
            var ab = ammo.AddComponent<BuyAmmoBtScr>();
            // Ammo buttons count from 1 while weapon buy buttons count from 0; for example, Uzi is
            // BuyIndex 0 to buy and 1 for its ammo.
            ab.Cost = AmmoCosts[i]; ab.AmmoToBuy = AmmoAmounts[i]; ab.BuyIndex = i + 1; ab.StartColor = Color.white; ab.Particles = particle;
            Wire(ammo, ab.ClickBuy);
            Img("AmmoImg", ammo.transform);
            Tmp("PriceTx", ammo.transform, "", 0, -60);
            Tmp("AmountTx", ammo.transform, "", 0, 60);
            Img("FullImg", ammo.transform).SetActive(false);
        }
        // The weapons and buildings panels start hidden, leaving the construct panel as the
        // visible first tab.
        weapons.SetActive(false);

        GameObject buildings = UI("BuildingsPanel", panels.transform);
        for (int i = 0; i < BuildingCosts.Length; i++)
        {
            // Three buttons at x = −300, 0 and 300.
            GameObject buy = Img("Buy" + ItemNames[i] + "Bt", buildings.transform, -300 + 300 * i, 0);
            var bb = buy.AddComponent<BuyBt2Scr>();
            bb.ItemImage = Blank(); bb.Cost = BuildingCosts[i]; bb.BuyIndex = i; bb.StartColor = Color.white; bb.Particles = particle;
            bb.MaxCount = 10;
            Wire(buy, bb.ClickBuy);
            Img("ItemImg", buy.transform);
            Tmp("PriceTx", buy.transform, "", 0, -60);
            Img("MaxImg", buy.transform).SetActive(false);
            Tmp("CountTx", buy.transform, "0", 60, 60);
        }
        buildings.SetActive(false);

        GameObject tabs = UI("Tabs", shop.transform, 0, 350);
        string[] tabNames = { "ConstructTab", "WeaponsTab", "BuildingsTab" };
        for (int i = 0; i < tabNames.Length; i++)
        {
            GameObject tab = Img(tabNames[i], tabs.transform, -300 + 300 * i, 0);
            var bt = tab.AddComponent<ButtonToggle>();
            // Only the first tab starts toggled on, matching the one panel left visible.
            bt.ToggleOn = i == 0;
            Wire(tab, bt.ToggleClick);
        }
        // A plain lambda is enough here: the shop lives in the scene and is not copied as a
        // prefab.
        Btn("CloseShopBt", shop.transform, () => shop.SetActive(false)).transform.localPosition = new Vector3(500, 350);
    }
}
