// The single-player level through Game_level: waves, hero, zombies, bullets, defeat, win, pause.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
    static GameManagerScr Gm => World.Find("GameManager").GetComponent<GameManagerScr>();
    static HeroScr Hero => World.Find("Hero1Obj").GetComponent<HeroScr>();
    static GameObject[] Zs => GameObject.FindGameObjectsWithTag("Zombies");
    /// <summary>
    /// Empty texts still add their separator: a WaveTx of "30" with an empty ZombiesTx gives "30 ".
    /// </summary>
    static string Tx(params string[] names) => string.Join(" ", names.Select(World.Text));
    /// <summary>
    /// Inactive objects are not counted, so pooled or hidden copies do not count as on screen.
    /// </summary>
    static int Count(string name) => EngineHost.AllObjects().Count(g => g.name == name && g.activeInHierarchy);
    static void Axis(string name, float v) => Input.SetAxis(name, v);
    /// <summary>
    /// Advances in 1/60 s frames for at most 40000 frames, about 667 s of game time, then asserts
    /// done.
    /// </summary>
    static void Until(Func<bool> done) { for (int i = 0; i < 40000 && !done(); i++) World.Run(1 / 60f); Assert.True(done()); }
    /// <summary>
    /// Creates a zombie of the given kind, taken from spawn point 0's list, at (x, y).
    /// </summary>
    static GameObject Spawn(int kind, float x, float y) => Object.Instantiate(Gm.SpawnPointsScr[0].SpawnObjects[kind].ObjToSpawn, new Vector3(x, y), Quaternion.identity);

    /// <summary>Into Game_level (or Game_level2, bought with gems) with the perks given; the randomness is seeded.</summary>
    static void Play(bool level2 = false, params int[] perks)
    {
        World.Start();
        // Setting a SpellsArray entry to 1 gives that perk.
        foreach (int i in perks) World.G.SpellsArray[i] = 1;
        // 50 gems buys Game_level2 in the picker and leaves 0. Without level2, Almazes is set to
        // 0.
        World.G.Almazes = level2 ? 50 : 0;
        foreach (string b in level2 ? new[] { "PlayBt", "RightArrow", "LevelsBt", "PlayBt" } : new[] { "PlayBt", "PlayBt" }) World.Click(b);
        World.Run(0.1f);
        // The seed is set after the scene loads, so spawns and shots repeat from run to run.
        UnityEngine.Random.InitState(3);
    }

    /// <summary>Aims at the nearest zombie, lines up, steps off one on top, keeps Hp up (for shop guns and buildings).</summary>
    static void Fight(Func<bool> done)
    {
        Until(() =>
        {
            // d is the offset to the zombie nearest in x. With no zombies, FirstOrDefault gives a
            // zero vector.
            Vector3 h = Hero.transform.position, d = Zs.Select(g => g.transform.position - h).OrderBy(v => Mathf.Abs(v.x)).FirstOrDefault();
            // Min(count, 1) stops firing when no zombie is left.
            Axis("Horizontal2", Mathf.Sign(d.x) * Mathf.Min(Zs.Length, 1));
            // Moves vertically only when more than 20 units off, at a rate scaled down by 100.
            Axis("Vertical", Mathf.Abs(d.y) < 20 ? 0 : d.y / 100);
            // When a zombie is within 80 units in x, the hero steps toward x = 1000 to get off it.
            Axis("Horizontal", Zs.Length > 0 && Mathf.Abs(d.x) < 80 ? Mathf.Sign(1000 - h.x) : 0);
            // Hp is refilled every frame so the fight never ends in defeat.
            Hero.Hp = Hero.MaxHp;
            return done();
        });
        Axis("Horizontal2", 0);
        Axis("Horizontal", 0);
    }

    [Fact]
    public void WavesCountDownArmAndEndInAWinThatPaysTheLevelsMultiplierAndSaves()
    {
        Play(true);
        GameManagerScr gm = Gm;
        World.Run(1);
        // One second in, the countdown to wave 1 shows 19.
        Assert.Equal("19", World.Text("WaveTx"));
        World.Run(19.2f);
        // After 19.2 more seconds the first spawn point holds 3 zombies and the second none.
        Assert.Equal("Wave 1 3 0", World.Text("WaveTx") + " " + string.Join(" ", gm.SpawnPointsScr.Select(p => p.ZombiesNow)));
        World.Run(3);
        Assert.Equal("3/3", World.Text("ZombiesTx"));
        Fight(() => gm.CurrentWave == 2);
        Assert.Equal("30 ", Tx("WaveTx", "ZombiesTx"));
        Fight(() => gm.TimeToWave <= 0 && gm.CurrentWave == 4);
        World.Run(0.1f);
        Assert.All(gm.SpawnPointsScr, p => Assert.True(p.ZombiesNow > 0));
        Fight(() => gm.isWin);
        // Worked example: 30 kills give 30 / 30 * 2 + 100 = 102 gems. After buying the level
        // Almazes was 0, so the balance equals the reward.
        int kills = gm.KilledZombies, gems = kills / 30 * 2 + 100;
        Assert.Equal(30, kills);
        World.Run(1.5f);
        // After 1.5 s the kills counter is still counting up, strictly between 1 and 29.
        Assert.InRange(int.Parse(World.Text("KillsTx")), 1, kills - 1);
        World.Run(4);
        Assert.Equal(kills + " " + gems + " = 2 " + gems, Tx("KillsTx", "GemsTx", "MultiplierTx") + " " + World.G.Almazes);
        Assert.Contains("Almazes\t" + gems + "\n", File.ReadAllText(World.Prefs));
        World.NoExceptions();
    }

    [Fact]
    public void HeroWalksFiresReloadsAndRevivesInTheBreak()
    {
        Play();
        HeroScr hero = Hero;
        Transform cam = World.Find("Main Camera").transform;
        RectTransform fill = World.Find("HpFill").GetComponent<RectTransform>();
        Axis("Horizontal", 1);
        Axis("Vertical", 1);
        World.Run(13);
        // The camera's x is added to z to compare everything in one vector. Thirteen seconds up
        // and right reach x 3000 and y -100, with the camera at 2440.
        Assert.Equal(new Vector3(3000, -100, 2440), hero.transform.position + new Vector3(0, 0, cam.position.x));
        hero.Hp = 400;
        World.Run(0.1f);
        // 400 of 1000 Hp gives a fill 40 wide, which is 100 at full Hp.
        Assert.Equal(40, fill.sizeDelta.x);
        hero.Hp = 0;
        World.Run(0.1f);
        // At Hp 0 the hero plays Die. In the break between waves he comes back at once, with Hp
        // 1000, a full bar and isDie false.
        Assert.Equal("Die 1000 100 False", UniScrs.GetAnimName(hero.gameObject) + " " + hero.Hp + " " + fill.sizeDelta.x + " " + hero.isDie);
        Axis("Horizontal", -1);
        Axis("Vertical", -1);
        World.Run(18);
        // Down and left the hero stops at x -1040 and y -350, with the camera at -440.
        Assert.Equal(new Vector3(-1040, -350, -440), hero.transform.position + new Vector3(0, 0, cam.position.x));
        Axis("Horizontal", 0);
        Axis("Horizontal2", 0.2f);
        World.Run(0.1f);
        // An axis of 0.2 fires nothing: the clip stays at 12 and the hero does not flip.
        Assert.Equal("12/99 False", World.Text("AmmoTx") + " " + UniScrs.GetAnimFlipX(hero.gameObject));
        Axis("Horizontal2", 0.5f);
        World.Run(0.1f);
        // At 0.5 the hero fires, and the shot shakes the camera off y = 0.
        Assert.NotEqual(0, cam.position.y);
        World.Run(5.6f);
        Assert.Equal("0/99", World.Text("AmmoTx"));
        Axis("Horizontal2", 0);
        World.Run(2);
        // An emptied clip refills to 12 within 2 s of releasing fire.
        Assert.Equal("12/99", World.Text("AmmoTx"));
        World.NoExceptions();
    }

    [Fact]
    public void ZombiesHitBleedOntoTheFloorAndDieForMoney()
    {
        Play();
        Until(() => Hero.Hp < 1000);
        // The first hit costs 10 of the hero's 1000 Hp.
        Assert.Equal(990, Hero.Hp);
        Assert.Contains(Zs, g => UniScrs.GetAnimName(g) == "Attack");
        Axis("Horizontal2", 1);
        Until(() => Zs.Any(g => g.GetComponent<ZombieScr>().Hp < 3));
        // The zombie's first hit gives one splash and one drop.
        Assert.Equal("1 1", Count("BloodSplash(Clone)") + " " + Count("BloodDrop(Clone)"));
        World.Run(1);
        // The drop lands on the BloodFloor tiles as at least 16 visible pixels.
        Assert.True(World.Find("BloodFloor").transform.Cast<Transform>().Sum(t => t.GetComponent<SpriteRenderer>().sprite.texture.GetPixels().Count(c => c.a > 0)) >= 16);
        Until(() => Gm.KilledZombies == 1);
        GameObject corpse = World.Find("ZombieDie(Clone)"), money = World.Find("MoneyFly(Clone)");
        float y = money.transform.position.y;
        World.Run(0.5f);
        // The kill pays 2 money, and the coin rises more than 50 units in half a second.
        Assert.Equal("2 True", World.G.Money + " " + (money.transform.position.y > y + 50));
        World.Run(4.4f);
        Assert.True(corpse != null);
        World.Run(0.2f);
        // The corpse is still there 4.9 s after the kill and gone by 5.1 s.
        Assert.True(corpse == null);
        // Decals on the edge of columns 2 and 3 (x 430), one queued at each step of the sweep, and
        // one wider than column 3 (430..980): each lands whole.
        PaintTest floor = World.Find("BloodFloor").GetComponent<PaintTest>();
        Texture2D dot = new Texture2D(20, 2), wide = new Texture2D(700, 2);
        dot.SetPixels(Enumerable.Repeat(Color.green, 40).ToArray());
        wide.SetPixels(Enumerable.Repeat(Color.green, 1400).ToArray());
        for (int i = 0; i < 8; i++) { floor.DrawDecal(new Vector3(430, i * 4 - 400), dot); EngineHost.Frame(); }
        floor.DrawDecal(new Vector3(705, -360), wide);
        World.Run(0.5f);
        // Worked example: eight 40-pixel dots centred on x 430 split 160 and 160 between columns 2
        // and 3. The 1400-pixel decal spans 355 to 1055 and gives 150 to column 2, 1100 to column
        // 3 and 150 to column 4, for totals of 310, 1260 and 150.
        Assert.Equal(new[] { 310, 1260, 150 }, new[] { 2, 3, 4 }.Select(i => World.Find("TileObj(" + i + ",0)").GetComponent<SpriteRenderer>().sprite.texture.GetPixels().Count(c => c == Color.green)));
        World.NoExceptions();
    }

    [Fact]
    public void DefeatPaysKillsTimesLevelPlusWaveAndSaves()
    {
        Play(true, 10);
        // 95 kills with perk 10 on Game_level2.
        Gm.KilledZombies = 95;
        Until(() => Gm.isDef);
        World.Run(1.5f);
        Vector3 at = Hero.transform.position;
        Axis("Horizontal", 1);
        Axis("Horizontal2", 1);
        World.Run(3);
        // Once defeated, the hero neither moves nor fires.
        Assert.True((at - Hero.transform.position).magnitude < 0.5f);
        // Worked example: 95 / 30 = 3 blocks, doubled by the level's multiplier, plus the wave
        // number.
        int gems = 3 * 2 + Gm.CurrentWave;
        Assert.Equal("Die 0 95 " + gems + " = 2 = 1", UniScrs.GetAnimName(Hero.gameObject) + " " + Count("Bullet(Clone)") + " " + Tx("KillsTx", "GemsTx", "MultiplierTx", "WaveBonusTx"));
        Assert.Contains("Almazes\t" + gems + "\n", File.ReadAllText(World.Prefs));
        World.NoExceptions();
    }

    [Fact]
    public void PauseHoldsAllThenRestartsOrLeaves()
    {
        Play();
        Fight(() => Gm.KilledZombies == 1);
        World.Run(3);
        World.Click("PauseBt");
        // The second PauseBt click adds a second pause window, so there are two to close.
        World.Click("PauseBt");
        Axis("Horizontal", 1);
        Axis("Horizontal2", 1);
        GameObject[] objs = Zs.Append(World.Find("Hero1Obj")).ToArray();
        Vector3[] at = objs.Select(g => g.transform.position).ToArray();
        World.Run(4);
        Assert.Equal("2 1", Count("WindowPauseObj(Clone)") + " " + World.Text("KillsTx"));
        World.Click("CloseBt");
        World.Run(1);
        // While one window is still open, nothing moves more than 10 units and no bullet is fired.
        Assert.True(objs.Select((g, i) => (g.transform.position - at[i]).magnitude).Max() < 10);
        Assert.Equal(0, Count("Bullet(Clone)"));
        World.Click("CloseBt");
        World.Run(0.5f);
        // Closing the last window resumes play, and the hero walks again.
        Assert.NotEqual(at.Last(), Hero.transform.position);
        World.Click("PauseBt");
        World.Click("RestartBt");
        World.Run(1);
        // Restart reloads the level with no kills, no zombies and the pause cleared.
        Assert.Equal("Game_level 0 0 False", World.Scene + " " + Gm.KilledZombies + " " + Zs.Length + " " + World.G.isPaused);
        World.Click("PauseBt");
        World.Click("MenuBt");
        Assert.Equal("Levels_level", World.Scene);
        World.NoExceptions();
    }

    [Fact]
    public void SpawnPicksByChanceWithinTheCaps()
    {
        Play();
        SpawnPointScr p = Gm.SpawnPointsScr[0];
        // Kind 0 gets chance 0 and a cap of 4 ZombieFat at this point.
        Gm.Zomb3ToSpawn[0] = 4;
        p.SpawnObjects[0].Chance = 0;
        string fat3 = "ZombieFat(Clone) ZombieFat(Clone) ZombieFat(Clone) ";
        World.Run(24);
        // After 24 s only three ZombieFat have come, and the difficulty is 9.
        Assert.Equal(fat3 + 9, string.Join(" ", Zs.Select(g => g.name)) + " " + p.CurrentDifficul);
        Zs[0].GetComponent<ZombieScr>().Hp = 0;
        World.Run(4);
        // Killing one lets a plain Zombie in, and the difficulty becomes 10.
        Assert.Equal(fat3 + "Zombie(Clone) 10", string.Join(" ", Zs.Select(g => g.name)) + " " + p.CurrentDifficul);
        p.MaxDifficul = 50;
        p.MaxSpawnObjects = 5;
        World.Run(4);
        // Raising both caps lets the count reach 5.
        Assert.Equal("5 1", Zs.Length + " " + p.SpawnObjects[0].CountToSpawn);
        World.NoExceptions();
    }

    [Fact]
    public void PerksWeaponsAndAmmoEvenWhenMisused()
    {
        Play(false, 0, 1, 4, 5, 6, 7, 11, 12);
        HeroScr hero = Hero;
        hero.Hp = 500;
        World.Run(2);
        // The perks take effect on the first frames: walk speed 6.8 (4 times 1.7), bought ammo, 75
        // money, and Hp raised from 500 to 510.
        Assert.Equal("6.8 4 80 400 75 510", hero.WalkSpeed + " " + World.G.BuyArray2[0] + " " + hero.WeaponAmmo[2] + " " + hero.WeaponAmmo[3] + " " + World.G.Money + " " + hero.Hp);
        Spawn(0, 10, -225);
        Axis("Horizontal", 1);
        World.Run(0.05f);
        foreach (float step in new[] { 3.4f, 6.8f })
        {
            float x = hero.transform.position.x;
            World.Run(1 / 60f);
            // The first step is 3.4, half the walk speed. After SpellsArray[3] is set, the next
            // step is the full 6.8.
            Assert.Equal(step, hero.transform.position.x - x, 2);
            // Set mid-level, a perk still takes effect on the next frame.
            World.G.SpellsArray[3] = 1;
        }
        Axis("Horizontal", 0);
        World.Click("ChangeWeaponBt");
        // The second weapon shows 20 of 100 and reloads in 0.3 s.
        Assert.Equal("20/100 0.3", World.Text("AmmoTx") + " " + hero.ReloadTime);
        hero.WeaponAmmo[1] = 20;
        World.G.SpellsArray[2] = 1;
        Axis("Horizontal2", 1);
        World.Run(6.1f);
        World.Click("ChangeWeaponBt");
        // Firing with perk 2 on empties the second weapon, and the next switch lands on weapon 2
        // with 20 in reserve.
        Assert.Equal("0/20 2", World.Text("AmmoTx") + " " + hero.Weapon);
        World.Run(2);
        Assert.EndsWith("/20", World.Text("AmmoTx"));
        World.G.SpellsArray[2] = 0;
        World.Run(17.5f);
        // With perk 2 off, 17.5 s of firing uses up everything, and nothing is left to reload or
        // fire.
        Assert.Equal("0/0 False 0", World.Text("AmmoTx") + " " + hero.Reloading + " " + Count("Bullet(Clone)"));
        World.Click("ChangeWeaponBt");
        Assert.Equal("12/99", World.Text("AmmoTx"));
        // The assignment inside the condition keeps the hero alive on every check until a bullet
        // shows the sixth sprite.
        Until(() => (hero.Hp = 100) > 0 && Object.FindObjectsOfType(typeof(BulletScr)).Cast<BulletScr>().Any(b => b.GetComponent<SpriteRenderer>().sprite == b.BulletsSprites[5]));
        World.NoExceptions();
    }

    [Fact]
    public void ZombieGoesRoundABuildingAndHitsTheNearest()
    {
        Play();
        GameObject item = Object.Instantiate(Hero.ItemsToCreate[0], new Vector3(300, -225), Quaternion.identity), z = Spawn(0, 600, -225), far = Spawn(0, 2900, -225);
        World.Run(6);
        // The zombie starting at 600 goes round the building at 300 and reaches 0 to 200. The far
        // one stays hidden.
        Assert.InRange(z.transform.position.x, 0, 200);
        Assert.Equal("True False", z.GetComponent<MeshRenderer>().enabled + " " + far.GetComponent<MeshRenderer>().enabled);
        foreach (float hit in new float[] { 10, 8, 7 })
        {
            float hp = Hero.Hp;
            Until(() => Hero.Hp < hp);
            Assert.Equal(hit, hp - Hero.Hp);
            // Perk 8 after the 10-point hit and perk 13 after the 8-point one lower the next hit.
            World.G.SpellsArray[hit == 10 ? 8 : 13] = 1;
        }
        item.transform.position = (Hero.transform.position + z.transform.position) / 2;
        ItemScr it = item.GetComponent<ItemScr>();
        // was is built before the loop: the building's Hp less 10, then the hero's Hp.
        string was = it.Hp - 10 + " " + Hero.Hp;
        for (float h = it.Hp; it.Hp == h;) World.Run(1 / 60f);
        // The building between them takes the 10-point hit, and the hero's Hp is unchanged.
        Assert.Equal(was, it.Hp + " " + Hero.Hp);
        World.NoExceptions();
    }

    [Fact]
    public void ExplosiveBulletSplashesOthersNotTheOneHit()
    {
        Play();
        World.G.BuyArray[4] = 1;
        World.Click("ChangeWeaponBt");
        // The bought weapon shows 6 of 10.
        Assert.Equal("6/10", World.Text("AmmoTx"));
        GameObject[] z = { Spawn(2, 300, -160), Spawn(2, 300, -220), Spawn(2, 300, -100) };
        foreach (GameObject g in z) g.GetComponent<ZombieScr>().Hp = 15;
        World.Run(0.1f);
        Axis("Horizontal2", 1);
        World.Run(0.1f);
        Axis("Horizontal2", 0);
        World.Run(1);
        // Worked example: each zombie starts at 15 Hp. The one hit drops to 5, and the two
        // splashed drop to 10. The null filter leaves out any zombie that died.
        Assert.Equal(new[] { 5f, 10f, 10f }, z.Where(g => g != null).Select(g => g.GetComponent<ZombieScr>().Hp).OrderBy(h => h));
        World.NoExceptions();
    }
}
