// The in-game shop and buildings, through Game_level's buttons.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Sound = EazyTools.SoundManager.SoundManager;

public class ShopTests
{
    static bool Active(string name) { return World.Find(name) != null; }
    /// <summary>
    /// Reading the flag throws when the button is hidden, because Find then returns null.
    /// </summary>
    static bool On(string button) { return World.Find(button).GetComponent<Button>().interactable; }
    /// <summary>
    /// The child index picks one text under a shop button: the tests check child 1 for its color
    /// and whether it is shown, and child 3 for the stock count.
    /// </summary>
    static TextMeshProUGUI Tx(string button, int child) { return World.Find(button).transform.GetChild(child).GetComponent<TextMeshProUGUI>(); }
    /// <summary>
    /// A chosen building's ghost is parented to the hero, so the tests read it as Hero.GetChild(0)
    /// and count it with childCount.
    /// </summary>
    static Transform Hero { get { return World.Find("Hero1Obj").transform; } }

    /// <summary>Game_level with that money, the shop open on that tab.</summary>
    static void OpenShop(float money, string tab)
    {
        World.Start();
        World.ToGame();
        // Money is set before the shop opens, so the MoneyTx label already shows that amount.
        World.G.Money = money;
        World.Click("ConstructBt");
        World.Click(tab);
    }

    /// <summary>Buys a barricade and chooses it in the construct list.</summary>
    static Transform BuyAndChooseBarricade()
    {
        OpenShop(15, "BuildingsTab");
        World.Click("BuyBarricadeBt");
        // ConstructBt toggles the shop, so this click closes it and ChooseFirst's first click
        // opens it again.
        World.Click("ConstructBt");
        return ChooseFirst();
    }

    static Transform ChooseFirst()
    {
        World.Click("ConstructBt");
        World.Click("ConstructTab");
        // A list entry is an instantiated clone, and GameObject.Find returns the first one it
        // finds; this is kind 0 when barricades are in stock.
        World.Click("ConstructItemBt(Clone)");
        return Hero.GetChild(0);
    }

    [Fact]
    public void ConstructBtTogglesTheShopOverOtherWindowsAndATabShowsItsPanelOnly()
    {
        World.Start();
        World.ToGame();
        // The pause window is opened first, so the test can check that opening the shop closes it
        // and unpauses the game.
        World.Click("PauseBt");
        World.Click("ConstructBt");
        Assert.True(Active("ShopWindow"));
        Assert.False(Active("WindowPauseObj(Clone)") || World.G.isPaused);
        World.Click("WeaponsTab");
        // The chosen tab turns yellow and the other two stay white.
        Assert.Equal(new[] { Color.white, Color.yellow, Color.white },
            new[] { "ConstructTab", "WeaponsTab", "BuildingsTab" }.Select(t => World.Find(t).GetComponent<Image>().color));
        Assert.Equal(new[] { false, true, false }, new[] { "ConstructPanel", "WeaponsPanel", "BuildingsPanel" }.Select(Active));
        World.Click("ConstructBt");
        Assert.False(Active("ShopWindow"));
        World.NoExceptions();
    }

    [Fact]
    public void MoneyBuysAWeaponOnceItsAmmoAndBuildingStock()
    {
        OpenShop(100, "WeaponsTab");
        Assert.Equal("100", World.Text("MoneyTx"));
        World.Click("BuyUziBt");
        // The second click on an already bought weapon costs nothing: 100 − 30 = 70 after both
        // clicks.
        World.Click("BuyUziBt");
        Assert.Equal(70, World.G.Money);
        Assert.True(World.Find("BoughtImg") != null && !Tx("BuyUziBt", 1).enabled);
        // The 1.1 s of play come before the button check, as in the other tests.
        World.Run(1.1f);
        Assert.False(On("BuyUziBt"));

        // Offered below the reserve's max only; adds AmmoToBuy (50) uncapped.
        var hero = Hero.GetComponent<HeroScr>();
        // The hero starts with a full reserve, so the ammo button is off until the ammo drops
        // below the max.
        Assert.False(On("BuyAmmoUziBt"));
        hero.WeaponAmmo[1] = 60;
        World.Click("BuyAmmoUziBt");
        World.Click("BuyAmmoUziBt");
        // 60 + 50 = 110 shows that only the first click added ammo, because 110 is no longer below
        // the reserve's max.
        Assert.Equal(110, hero.WeaponAmmo[1]);

        World.Click("BuildingsTab");
        World.Click("BuyBarricadeBt");
        World.Click("BuyBarricadeBt");
        // BuyArray2[0] holds the barricade stock, so two purchases give 2.
        Assert.Equal(2, World.G.BuyArray2[0]);
        Assert.Equal("2", Tx("BuyBarricadeBt", 3).text);
        Assert.Equal("30", World.Text("MoneyTx"));
        World.NoExceptions();
    }

    [Fact]
    public void ButtonsTurnRedAndOffWhileMoneyIsShortAndStockStopsAtMaxCount()
    {
        // With 9 money, every weapon and ammo button is off.
        OpenShop(9, "WeaponsTab");
        // Emptying every reserve means the ammo buttons are held back by money only, not by a full
        // reserve.
        for (int i = 0; i < 6; i++) Hero.GetComponent<HeroScr>().WeaponAmmo[i] = 0;
        string[] weapons = { "Uzi", "Drobovik", "Avtomat", "RPD", "Granatamet" };
        string[] buttons = weapons.Select(w => "Buy" + w + "Bt").Concat(weapons.Select(w => "BuyAmmo" + w + "Bt")).ToArray();
        World.Run(1.1f);
        Assert.All(buttons, b => { Assert.False(On(b)); Assert.Equal(Color.red, Tx(b, 1).color); });
        World.G.Money = 1000;
        World.Run(1.1f);
        // None of the weapons has been bought yet, so all ten buttons turn on once money suffices.
        Assert.All(buttons, b => { Assert.True(On(b)); Assert.Equal(Color.white, Tx(b, 1).color); });

        World.Click("BuildingsTab");
        // From a stock of 9, the first click reaches the max of 10 and the second is refused.
        World.G.BuyArray2[0] = 9;
        World.Click("BuyBarricadeBt");
        World.Click("BuyBarricadeBt");
        Assert.Equal(10, World.G.BuyArray2[0]);
        Assert.False(On("BuyBarricadeBt"));
        Assert.Equal(Color.red, Tx("BuyBarricadeBt", 1).color);
        Assert.True(Active("MaxImg"));
        World.NoExceptions();
    }

    [Fact]
    public void ABoughtBuildingIsPlacedAheadOfTheHeroAndBuiltWithOk()
    {
        Transform ghost = BuyAndChooseBarricade();
        Assert.Equal("BarricadeGhost(Clone)", ghost.name);
        // The ghost appears at an offset of (225, 0) from the hero.
        Assert.Equal(Hero.position + new Vector3(225, 0), ghost.position);
        Assert.False(Active("ShopWindow") || Active("ConstructBt"));
        Assert.True(Active("ConstructOkBt") && Active("ConstructCancelBt"));
        Vector3 at = ghost.position;
        World.Click("ConstructOkBt");
        // The built item takes the ghost's position, and the stock goes from 1 to 0.
        Assert.Equal(at, World.Find("BarricadeItem(Clone)").transform.position);
        Assert.Equal(0, World.G.BuyArray2[0]);
        Assert.Equal(0, Hero.childCount);
        Assert.True(Active("ConstructBt"));
        Assert.False(Active("ConstructOkBt") || Active("ConstructCancelBt"));
        World.NoExceptions();
    }

    [Fact]
    public void TheListShowsKindsZeroToTwoInStockAndAGhostOverABuildingIsNotBuilt()
    {
        World.Start();
        World.ToGame();
        World.G.BuyArray2[0] = 2;
        World.G.BuyArray2[2] = 1;
        // Kind 3 is in stock but gets no entry, so only kinds 0 and 2 are listed.
        World.G.BuyArray2[3] = 5;
        World.Click("ConstructBt");
        // The panel's first child is skipped; the list entries follow it.
        Transform[] list = World.Find("ConstructPanel").transform.Cast<Transform>().Skip(1).ToArray();
        Assert.Equal(new[] { 0, 2 }, list.Select(b => b.GetComponent<ConstrBtScr>().BuyIndex));
        // The entries are 200 apart, starting at −327.
        Assert.Equal(new[] { -327f, -127f }, list.Select(b => b.GetComponent<RectTransform>().anchoredPosition.x));
        World.Click("ConstructBt");

        // Perk 14's 15% chance (seed 14 meets it) builds kind 2, from kind 0's stock.
        World.G.SpellsArray[14] = 1;
        ChooseFirst();
        // Program.Click is called directly, not World.Click, so no frame runs between seeding and
        // the perk's roll.
        Random.InitState(14);
        Assert.True(Program.Click("ConstructOkBt"));
        World.Run(0.1f);
        Assert.True(Active("RobotItem(Clone)"));
        // The robot is paid for from kind 0's stock: 2 − 1 = 1.
        Assert.Equal(1, World.G.BuyArray2[0]);

        // The new ghost lands on the same spot as the robot, so it overlaps an existing building.
        Transform ghost = ChooseFirst();
        World.Run(0.1f);
        // While it overlaps, _count is 1 and the ghost is tinted with type color 1.
        Assert.Equal(1, ghost.GetComponent<PlacedBlock>()._count);
        Assert.Equal(1, ghost.GetComponent<SpriteRenderer>().material.GetInt("_TypeColor"));
        // Ok is refused over a building: the stock stays 1 and the ghost stays on the hero.
        World.Click("ConstructOkBt");
        Assert.False(Active("BarricadeItem(Clone)"));
        Assert.Equal(1, World.G.BuyArray2[0]);
        Assert.Same(ghost, Hero.GetChild(0));
        // Cancel removes the ghost without spending stock.
        World.Click("ConstructCancelBt");
        Assert.Equal(0, Hero.childCount);
        Assert.True(Active("ConstructBt"));
        Assert.False(Active("ConstructOkBt") || Active("ConstructCancelBt"));
        World.NoExceptions();
    }

    [Fact]
    public void ZombiesWearAPlacedBuildingDownAndAtHpZeroItIsDestroyed()
    {
        BuyAndChooseBarricade();
        World.Click("ConstructOkBt");
        GameObject item = World.Find("BarricadeItem(Clone)");
        var it = item.GetComponent<ItemScr>();
        // The loop waits up to 40 s for zombies to reach the barricade and stops at the first
        // damage.
        for (int i = 0; i < 40 && it.Hp == it.MaxHp; i++) World.Run(1);
        Assert.InRange(it.Hp, 1, it.MaxHp - 1);
        it.Hp = 0;
        World.Run(0.1f);
        // Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.True(item == null);
        Assert.True(Sound.isSoundPlaying(World.G.Sounds[19]));
        Assert.True(Active("BuildParticle(Clone)"));
        World.NoExceptions();
    }

    [Fact]
    public void ABuildingsSpriteFollowsItsDamageAndTheBoomersBlastFallsOffWithDistance()
    {
        World.Start();
        World.ToGame();
        var hero = Hero.GetComponent<HeroScr>();
        Vector3 at = Hero.position - new Vector3(100, 0);
        // The three fences are 100, 200 and 250 away from the blast point.
        GameObject[] fences = new[] { (0, 100), (-200, 0), (0, -250) }
            .Select(d => UniScrs.CreateObject(hero.ItemsToCreate[1], at + new Vector3(d.Item1, d.Item2), 0, false)).ToArray();
        World.Run(0.1f);
        var first = fences[0].GetComponent<ItemScr>();
        // At 225, 125 and 25 Hp the sprite is damage sprite 0, 1 and 2 in turn.
        foreach (var (hp, sprite) in new[] { (225f, 0), (125f, 1), (25f, 2) })
        {
            first.Hp = hp;
            World.Run(0.05f);
            Assert.Same(first.DamageSprites[sprite], fences[0].GetComponent<SpriteRenderer>().sprite);
        }
        // The first fence is restored to full Hp so that the blast damage can be measured from
        // 250.
        first.Hp = 250;

        // Radius 200: 100 away takes ceil(0.75 * 20) = 15, the edge at least 1, beyond none.
        GameObject boomer = World.Find("SpawnPoint1").GetComponent<SpawnPointScr>().SpawnObjects[4].ObjToSpawn;
        UniScrs.CreateObject(boomer.GetComponent<ZombieScr>().DopObjs[0], at, 0, false);
        float shake = 0;
        // Frames are stepped one at a time to record the camera's largest vertical offset during
        // the shake.
        for (int i = 0; i < 15; i++) { EngineHost.Frame(); shake = Mathf.Max(shake, Mathf.Abs(World.Find("Main Camera").transform.position.y)); }
        // From 250 Hp: 250 − 15 = 235 at 100 away, 249 at the edge and 250 beyond it.
        Assert.Equal(new[] { 235f, 249f, 250f }, fences.Select(o => o.GetComponent<ItemScr>().Hp));
        // The hero is also 100 from the blast and takes the same 15, ending at 985.
        Assert.Equal(985, hero.Hp);
        // The blast pushes the hero away from its centre, past the spot 100 to the right of it.
        Assert.True(hero.DmgPowerGet.x > 0 && Hero.position.x > at.x + 100);
        Assert.True(shake > 0);
        Assert.True(Sound.isSoundPlaying(World.G.Sounds[9]));
        World.NoExceptions();
    }
}
