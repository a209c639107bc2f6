// The menus and saved progress: launch, rate-us, level picker, perks, rewarded video, navigation.
using System.Reflection;
using EazyTools.SoundManager;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static bool BannerShown()
    {
        // bannerView is private, so reflection reads it from GeneralScr.
        var f = typeof(GeneralScr).GetField("bannerView", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((BannerView)f.GetValue(World.G)).IsShown;
    }
    static bool Interactable(string name) { return World.Find(name).GetComponent<Button>().interactable; }
    /// <summary>
    /// Whether the child at that index under parent is active.
    /// </summary>
    static bool On(string parent, int child) { return World.Find(parent).transform.GetChild(child).gameObject.activeSelf; }

    [Fact]
    public void LaunchRestoresSavedProgressAndTheThirdStartOpensRateUs()
    {
        World.Start();
        Assert.Equal("en", World.G.lang_os);
        Assert.True(SoundManager.isMusicPlaying(World.G.Sounds[1]));
        Assert.Null(World.Find("RateUsObj"));
        World.Run(1);
        // After one second the menu camera has moved to x 122.
        Assert.Equal(122f, World.Find("Main Camera").transform.position.x, 0);
        PlayerPrefs.SetInt("Almazes", 42);
        UniScrs.PlayerPrefsIntArraySet("SpellsArray", new int[] { 0, 0, 0, 1 });
        UniScrs.PlayerPrefsIntArraySet("LevelsArray", new int[] { 0, 1 });
        // clear: false restarts with the prefs kept. The saved four-entry SpellsArray comes back
        // with 20 entries.
        World.Start(clear: false);
        Assert.Equal(42, World.G.Almazes);
        Assert.Equal(1, World.G.SpellsArray[3]);
        Assert.Equal(20, World.G.SpellsArray.Length);
        Assert.Equal(1, World.G.LevelsArray[1]);
        Assert.Null(World.Find("RateUsObj"));
        World.Start(clear: false);
        // The third start in a row opens RateUsObj, and the second does not.
        Assert.NotNull(World.Find("RateUsObj"));
        Assert.Equal(4, PlayerPrefs.GetInt("CountRuns"));
        World.Click("PlayBt");
        Assert.Equal("Choose a level", World.Text("LevelsTx"));
        World.NoExceptions();
    }

    [Fact]
    public void OneGeneralObjAndItsBannerFollowEachLoadAndButtonsShrinkOnlyWhileUsable()
    {
        World.Start();
        GeneralScr g = World.G;
        Assert.False(BannerShown());
        // Each submenu shows the banner, and BackBt to the main menu hides it.
        foreach (string bt in new[] { "PlayBt", "HeroBt", "MultiplayerBt", "PlayBt" })
        {
            World.Click(bt);
            Assert.True(BannerShown(), bt);
            World.Click("BackBt");
            Assert.False(BannerShown());
        }
        // Coming back to the menu is no new start: no count, no rate-us window.
        Assert.Equal(2, PlayerPrefs.GetInt("CountRuns"));
        Assert.Null(World.Find("RateUsObj"));
        World.ToGame();
        Assert.False(BannerShown());
        // Entering a level keeps the same single GeneralScr.
        Assert.Same(g, World.G);
        Assert.Single(Object.FindObjectsOfType(typeof(GeneralScr)));

        g.LoadScene("Levels_level");
        World.Run(0.1f);
        GameObject play = World.Find("PlayBt");
        EventTrigger.Send(play, EventTriggerType.PointerDown);
        // Pressing a usable button scales it to 0.9, and releasing it restores 1.
        Assert.Equal(0.9f, play.transform.localScale.x, 3);
        EventTrigger.Send(play, EventTriggerType.PointerUp);
        Assert.Equal(1f, play.transform.localScale.x);
        World.Click("RightArrow");
        // After RightArrow moves to a locked level, PlayBt is not interactable and does not
        // shrink.
        EventTrigger.Send(play, EventTriggerType.PointerDown);
        Assert.Equal(1f, play.transform.localScale.x);
        World.NoExceptions();
    }

    [Fact]
    public void MenuCameraTurnsBackPastItsRightBorder()
    {
        World.Start();
        Transform cam = World.Find("Main Camera").transform;
        World.Run(18);
        float x = cam.position.x;
        World.Run(1);
        // Somewhere in the 18th second the camera turns: one second later it is further left, and
        // it never went past 2102.
        Assert.True(x > cam.position.x && x <= 2102, x.ToString());
        World.NoExceptions();
    }

    [Fact]
    public void RateUsFillsStarsToTheClickedOneAndOnlyFiveStarsOpenTheStore()
    {
        // Three starts, clearing prefs only on the first, open RateUsObj.
        for (int i = 0; i < 3; i++) World.Start(clear: i == 0);
        var rate = World.Find("RateUsObj").GetComponent<RateUsScr>();
        foreach (int n in new[] { 4, 2 })
        {
            Assert.True(Program.Click("Star" + n)); // as the host takes input: right after the frame that opened it
            // Stars below n use the filled sprite StarImgs[1]. The others use StarImgs[0].
            for (int i = 0; i < 5; i++) Assert.Same(rate.StarImgs[i < n ? 1 : 0], rate.Stars[i].GetComponent<Image>().sprite);
        }
        World.NoExceptions();
        World.Click("RateOkBt");
        Assert.Null(World.Find("RateUsObj"));
        // Fewer than five stars close the window without opening any link.
        Assert.Null(Application.LastOpenedURL);
        // Setting CountRuns to 3 makes the next start open RateUsObj again.
        PlayerPrefs.SetInt("CountRuns", 3);
        World.Start(clear: false);
        World.Click("Star5");
        World.Click("RateOkBt");
        Assert.Null(World.Find("RateUsObj"));
        Assert.Equal("market://details?id=game", Application.LastOpenedURL);
        World.NoExceptions();
    }

    [Fact]
    public void LevelPickerWrapsShowsLockedPricesAndBuysWithGems()
    {
        World.Start();
        World.Click("PlayBt");
        World.Run(0.1f);
        Assert.Equal("Street", World.Text("LevelsTitle1Tx"));
        Assert.True(Interactable("PlayBt"));
        Assert.False(On("LevelsBt", 1));
        World.Click("LeftArrow");
        // LeftArrow from level 0 wraps to level 1.
        Assert.Equal(1, World.G.LevelIndex);
        Assert.Equal("Outskirts", World.Text("LevelsTitle1Tx"));
        var price = World.Find("PriceTx").GetComponent<TextMeshProUGUI>();
        Assert.Equal("50", price.text);
        // The price is red while Almazes, 0, is below it.
        Assert.Equal(Color.red, price.color);
        Assert.False(Interactable("PlayBt") || Interactable("LevelsBt"));
        World.Click("PlayBt");
        World.Click("LevelsBt");
        // Clicking the disabled buttons changes neither the scene nor the purchase.
        Assert.Equal("Levels_level", World.Scene);
        Assert.Equal(0, World.G.LevelsArray[1]);
        World.G.Almazes = 60;
        World.Click("RightArrow");
        Assert.Equal(0, World.G.LevelIndex);
        World.Click("RightArrow");
        // With 60 gems the price turns green.
        Assert.Equal(Color.green, price.color);
        World.Click("LevelsBt");
        Assert.Equal(10, World.G.Almazes);
        Assert.Equal(10, PlayerPrefs.GetInt("Almazes"));
        // The purchase spends 50, saves the balance and the unlocked level, and hides both lock
        // children of LevelsBt.
        Assert.Equal(1, UniScrs.PlayerPrefsIntArrayGet("LevelsArray")[1]);
        Assert.False(On("LevelsBt", 0) || On("LevelsBt", 1));
        Assert.True(Interactable("PlayBt"));
        World.Click("PlayBt");
        Assert.Equal("Game_level2", World.Scene);
        World.NoExceptions();
    }

    [Fact]
    public void PerkIsBoughtOnceWithEnoughGemsAndSpeedsTheHeroNextLevel()
    {
        World.Start();
        World.G.Almazes = 20;
        World.Click("HeroBt");
        World.Run(0.1f);
        World.Click("Spell5");
        // Spell5 costs more than the 20 gems, so OkSpellBt stays disabled.
        Assert.False(Interactable("OkSpellBt"));
        World.Click("Spell4");
        Assert.True(On("Spell4", 2) && !On("Spell5", 2));
        Assert.Equal("<color=yellow>Fast legs. </color>You walk 70% faster.", World.Text("DescrTx"));
        World.Click("OkSpellBt");
        Assert.Equal(0, World.G.Almazes);
        // After the purchase, child 3 of Spell4 is on and child 0 is off. Selecting it again keeps
        // OkSpellBt disabled, so no second charge.
        Assert.True(On("Spell4", 3) && !On("Spell4", 0));
        World.Click("Spell4");
        Assert.False(Interactable("OkSpellBt"));
        World.Click("OkSpellBt");
        Assert.Equal(0, World.G.Almazes);
        // A restart keeps the perk and the spent gems.
        World.Start(clear: false);
        Assert.Equal(0, World.G.Almazes);
        Assert.Equal(1, World.G.SpellsArray[4]);
        World.ToGame();
        Assert.Equal(4 * 1.7f, World.Find("Hero1Obj").GetComponent<HeroScr>().WalkSpeed, 3);
        World.NoExceptions();
    }

    [Fact]
    public void RewardedVideoPaysFiveGemsOncePerVideoAndSavesThem()
    {
        World.Start();
        World.Click("PlayBt");
        for (int i = 1; i <= 2; i++)
        {
            Assert.NotNull(World.Find("VideoAdsBt"));
            World.Click("VideoAdsBt");
            World.Run(1);
            // Each video pays 5 gems, and the balance is saved at once.
            Assert.Equal(5 * i, World.G.Almazes);
            Assert.Equal(5 * i, PlayerPrefs.GetInt("Almazes"));
        }
        World.NoExceptions();
    }

    [Fact]
    public void BackFromLevelsLeavesCoopAndExitEndsTheProgram()
    {
        World.Start();
        World.Click("PlayBt");
        World.G.isMultiplayer = World.G.isServer = true;
        // Program.Click takes the input as the host does, and one frame then runs the result.
        Program.Click("BackBt");
        EngineHost.Frame();
        Assert.Equal("Main_level", World.Scene);
        // BackBt from the picker ends co-op and plays Sounds[25].
        Assert.False(World.G.isMultiplayer || World.G.isServer);
        Assert.True(SoundManager.isSoundPlaying(World.G.Sounds[25]));
        World.Click("ExitBt");
        // ExitBt asks the engine host to quit.
        Assert.True(EngineHost.QuitRequested);
        World.NoExceptions();
    }
}
