// The scene builders of the menus and GeneralObj, in build order; Game_level's are in GameScenes.cs.
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Build;

public static class Scenes
{
    public static readonly string[] Names = { "Main_level", "Levels_level", "Hero_level", "Multipl_level", "Game_level", "Game_level2" };

    public static void RegisterAll()
    {
        EngineHost.RegisterScene("Main_level", MainLevel);
        EngineHost.RegisterScene("Levels_level", LevelsLevel);
        EngineHost.RegisterScene("Hero_level", HeroLevel);
        EngineHost.RegisterScene("Multipl_level", MultiplLevel);
        EngineHost.RegisterScene("Game_level", () => GameScenes.GameLevel(1));
        EngineHost.RegisterScene("Game_level2", () => GameScenes.GameLevel(2));
        GameScenes.SetupLayers();
    }

    /// <summary>
    /// Makes a BackBt that only loads the given scene; in this file only HeroLevel uses it, as the
    /// levels and multiplayer screens must also disconnect before leaving.
    /// </summary>
    static void Back(Transform canvas, string scene)
    {
        Btn("BackBt", canvas, () => G().LoadScene(scene));
    }

    /// <summary>GeneralObj: GeneralScr with its clips, sprites, mirror prefabs and windows, and AdmobMediator.</summary>
    static GameObject GeneralObj(GameObject rateUs)
    {
        GameObject go = Obj("GeneralObj");
        var g = go.AddComponent<GeneralScr>();
        go.AddComponent<AdmobMediator>();
        Transform prefabs = Holder("Prefabs", go.transform);
        g.Sounds = new AudioClip[28];
        // Names the 28 clips "Sound0" to "Sound27", passing 1 as the second argument except 0.2
        // for index 25; slots 0, 1, 26 and 27 are then replaced by the named music clips below.
        for (int i = 0; i < g.Sounds.Length; i++) g.Sounds[i] = Clip("Sound" + i, i == 25 ? 0.2f : 1f);
        g.Sounds[0] = Clip("BattleMusic", 60f); g.Sounds[1] = Clip("MenuMusic", 60f);
        g.Sounds[26] = Clip("WinMusic", 5f); g.Sounds[27] = Clip("DefeatMusic", 5f);
        g.WeaponsSprites = Blanks(6);
        g.ZombiesB = GameScenes.MirrorPrefabs(prefabs);
        g.ParticlesObj = new[] { Effect("BuildParticle", prefabs) };
        g.Particle = UIEffect("ParticleOneUp", prefabs);
        g.CenterXY = new Vector2(-5000, -5000);
        g.PauseObj = PauseWindow(prefabs, g);
        // The disconnect window uses multIndex 3 with roomGone set, so it gets no restart button
        // and one Decor image pads it to put MultiplierImg at child 3.
        g.DisconnectWindowObj = ResultWindow("WindowDisconnectObj", prefabs, 3, g, true);
        g.LoaderObj = UI("Loader", prefabs);
        g.LoaderObj.tag = "Loader";
        string[] loaderParts = { "LoaderBg", "LoaderImg", "LoaderTx", "CreateTx", "QuickTx", "ConnectTx" };
        // Each part gets a text object named p whose third argument is p without "Tx" (e.g.
        // "CreateTx" gives "Create"); only LoaderBg, LoaderImg and LoaderTx start active, the
        // other three start hidden.
        foreach (string p in loaderParts) Tmp(p, g.LoaderObj.transform, p.Replace("Tx", "")).gameObject.SetActive(p.StartsWith("Loader"));
        g.ErrorConnectionObj = MessageWindow("ErrorConnectionObj", prefabs, "Connection error");
        g.PlayerLeftObj = MessageWindow("PlayerLeftObj", prefabs, "Player left");
        g.PlayerLeftObj.tag = "Loader"; // GeneralScr makes it while no Loader-tagged object is up: one at a time
        g.RateUsObj = rateUs;
        return go;
    }

    /// <summary>
    /// Builds a window tagged "Windows" with its text and an OkBt wired by method name to
    /// WindowDestroy of the window's own WindowScr.
    /// </summary>
    static GameObject MessageWindow(string name, Transform holder, string text)
    {
        GameObject w = Img(name, holder);
        w.tag = "Windows";
        Tmp("MessageTx", w.transform, text);
        var ws = w.AddComponent<WindowScr>();
        PBtn("OkBt", w.transform, ws, "WindowDestroy");
        return w;
    }

    /// <summary>WindowPauseObj: kill counter, close, restart and back.</summary>
    static GameObject PauseWindow(Transform holder, GeneralScr g)
    {
        GameObject w = Img("WindowPauseObj", holder);
        w.tag = "Windows";
        var ws = w.AddComponent<WindowScr>();
        var kills = Counter("KillsTx", w.transform);
        // The kill counter is Childs[0] here too, so scripts reach it at the same index as in the
        // result windows.
        w.AddComponent<GetChilds>().Childs = new[] { kills };
        PBtn("CloseBt", w.transform, ws, "WindowDestroy");
        PBtn("RestartBt", w.transform, g, "RestartLevelClient");
        PBtn("MenuBt", w.transform, g, "LoadSceneClientServer");
        return w;
    }

    /// <summary>
    /// Returns the text's GameObject so it can go into a GetChilds list or be a parent, as the gems
    /// counter is for the wave bonus mark.
    /// </summary>
    public static GameObject Counter(string name, Transform parent, string text = "%N%N")
    {
        TextMeshProUGUI t = Tmp(name, parent);
        t.gameObject.AddComponent<CounterScr>().Text = text;
        return t.gameObject;
    }

    /// <summary>
    /// The win, defeat and disconnect windows: Childs[0] kills and [1] gems (CounterScr), [2] the
    /// wave bonus text; child 1's child 0 the wave bonus mark; child multIndex's child 1 "= N".
    /// Once the room is gone (roomGone) there is no restart, and MenuBt leaves the room first.
    /// </summary>
    public static GameObject ResultWindow(string name, Transform holder, int multIndex, GeneralScr g, bool roomGone = false)
    {
        GameObject w = Img(name, holder);
        w.tag = "Windows";
        GameObject kills = Counter("KillsTx", w.transform);
        GameObject gems = Counter("GemsTx", w.transform);
        GameObject bonusMark = Img("WaveBonusImg", gems.transform);
        bonusMark.SetActive(false);
        TextMeshProUGUI bonus = Tmp("WaveBonusTx", bonusMark.transform);
        // When present, the restart button is child 2 and counts toward the padding below.
        if (!roomGone) PBtn("RestartBt", w.transform, g, "RestartLevelClient");
        while (w.transform.childCount < multIndex) Img("Decor" + w.transform.childCount, w.transform);
        GameObject mult = Img("MultiplierImg", w.transform);
        Img("GemImg", mult.transform);
        Tmp("MultiplierTx", mult.transform);
        GameObject menu = PBtn("MenuBt", w.transform, g, roomGone ? "FullDisconnect" : "LoadSceneClientServer");
        if (roomGone) menu.GetComponent<Button>().onClick.AddPersistentListener(g, "LoadSceneClientServer");
        w.AddComponent<GetChilds>().Childs = new[] { kills, gems, bonus.gameObject };
        return w;
    }

    /// <summary>
    /// Builds the main menu, the hidden rate window, the camera and the FPS text, and creates
    /// GeneralObj last with the rate window handed over.
    /// </summary>
    static void MainLevel()
    {
        GameObject canvas = Canvas();
        Btn("PlayBt", canvas.transform, () => G().LoadScene("Levels_level"));
        Btn("MultiplayerBt", canvas.transform, () => G().LoadScene("Multipl_level"));
        Btn("HeroBt", canvas.transform, () => G().LoadScene("Hero_level"));
        Btn("ExitBt", canvas.transform, () => G().GameExit());
        GameObject rate = Img("RateUsObj", canvas.transform);
        var rs = rate.AddComponent<RateUsScr>();
        rs.UrlToOpen = "market://details?id=game";
        rs.StarImgs = Blanks(2);
        rs.Stars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The number is copied into n inside the loop because a lambda capturing i would see
            // the loop's final value for every star.
            string n = (i + 1).ToString();
            rs.Stars[i] = Btn("Star" + n, rate.transform, () => rs.ClickStar(n));
        }
        Btn("RateOkBt", rate.transform, () => rs.ClickOk());
        // Built hidden; GeneralScr gets it as RateUsObj through GeneralObj below.
        rate.SetActive(false);
        GameObject cam = Obj("Main Camera", null, 0, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraMove2>();
        UI("FpsTx", canvas.transform).AddComponent<Text>();
        // FpsTx is the canvas's last child at this point, so GetChild(childCount - 1) puts ShowFps
        // on the object holding its Text; adding a canvas child between these two lines would move
        // ShowFps elsewhere.
        canvas.transform.GetChild(canvas.transform.childCount - 1).gameObject.AddComponent<ShowFps>();
        GeneralObj(rate);
    }

    static void LevelsLevel()
    {
        GameObject canvas = Canvas();
        Tmp("LevelsTx", canvas.transform);
        // The picker and its arrows are the host's: CheckBtIsClient hides them on a guest.
        GameObject levels = Img("LevelsBt", canvas.transform);
        levels.AddComponent<CheckBtIsClient>();
        levels.AddComponent<Button>();
        levels.AddComponent<ButtonScr>();
        var ls = levels.AddComponent<LevelsBtScr>();
        levels.GetComponent<Button>().onClick.AddListener(() => ls.Buy());
        Img("LockImg", levels.transform);
        Tmp("PriceTx", levels.transform);
        Img("GemImg", levels.transform);
        // LevelName must match a scene name registered in RegisterAll; the first level costs 0 and
        // the second 50.
        ls.LevelList = new[]
        {
            new LevelStruct { LevelName = "Game_level", LevelSprite = Blank(), LangTextIndex = 40, Cost = 0 },
            new LevelStruct { LevelName = "Game_level2", LevelSprite = Blank(), LangTextIndex = 41, Cost = 50 },
        };
        ls.Particle = UIEffect("ParticleOneUp", Holder("Prefabs"));
        TextMeshProUGUI title = Tmp("LevelsTitle1Tx", canvas.transform);
        // "40" matches the first level's LangTextIndex.
        title.gameObject.AddComponent<ini_get>().number_val = "40";
        Btn("LeftArrow", canvas.transform, () => ls.LeftArrow()).AddComponent<CheckBtIsClient>();
        Btn("RightArrow", canvas.transform, () => ls.RightArrow()).AddComponent<CheckBtIsClient>();
        // The level is sent to the client before the host loads it.
        Btn("PlayBt", canvas.transform, () => { G().SendGameLevelToClient(); G().LoadGameLevelScene(); });
        Btn("VideoAdsBt", canvas.transform, () => G().WatchVideoAd());
        Img("AlmazImg", canvas.transform);
        // Disconnects before returning to the main menu, which is why Back is not used here.
        Btn("BackBt", canvas.transform, () => { G().FullDisconnect(); G().LoadScene("Main_level"); });
    }

    static void HeroLevel()
    {
        GameObject canvas = Canvas();
        // Made with an empty handler because OkSpellBtScr does not exist yet; Buy is attached once
        // it does, and the button starts non-interactable.
        GameObject ok = Btn("OkSpellBt", canvas.transform, () => { });
        var oks = ok.AddComponent<OkSpellBtScr>();
        ok.GetComponent<Button>().onClick.AddListener(() => oks.Buy());
        ok.GetComponent<Button>().interactable = false;
        oks.Particle = UIEffect("ParticleOneUp", Holder("Prefabs"));
        oks.BuySo = Clip("BuySound");
        // One spell button per cost, 15 in all: Spell0 costs 10, Spell3 costs 20 and Spell14 costs
        // 50.
        int[] costs = { 10, 15, 15, 20, 20, 25, 25, 30, 30, 35, 40, 40, 45, 50, 50 };
        for (int i = 0; i < costs.Length; i++)
        {
            GameObject sp = Btn("Spell" + i, canvas.transform, () => { });
            sp.tag = "Spells";
            var ss = sp.AddComponent<SpellScr>();
            // Every spell shares the one OkSpell button.
            ss.Index = i; ss.Cost = costs[i]; ss.OkSpellObj = ok;
            sp.GetComponent<Button>().onClick.AddListener(() => ss.SelectSpell());
            Tmp("PriceTx", sp.transform);
            Img("GemImg", sp.transform);
            // The selected and bought marks start hidden.
            Img("SelectedImg", sp.transform).SetActive(false);
            Img("BoughtImg", sp.transform).SetActive(false);
        }
        GameObject descr = Img("DescrImg", canvas.transform);
        Tmp("DescrTx", descr.transform);
        Back(canvas.transform, "Main_level");
    }

    static void MultiplLevel()
    {
        GameObject canvas = Canvas();
        Btn("RunGoogleCreate", canvas.transform, () => G().RunGoogleCreate());
        Btn("RunGoogleConnect", canvas.transform, () => G().RunGoogleConnect());
        Btn("RunGoogleRandomConnect", canvas.transform, () => G().RunGoogleRandomConnect());
        // Like LevelsLevel's BackBt, disconnects first and then loads the main menu.
        Btn("BackBt", canvas.transform, () => { G().FullDisconnect(); G().LoadScene("Main_level"); });
    }
}
