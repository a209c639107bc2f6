// Co-op over the Play Games stand-in: this copy and a second one (Example.dll run as a child with
// typed commands) through a real room, and one side's messages fed to the other through GeneralScr.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test that starts a second copy gives it its own port, and that copy keeps its prefs in
/// World.Prefs plus the port, so the two copies never share saved progress.
/// </summary>
public class CoopTests
{
    /// <summary>The other copy: Example.dll from the tests' folder, fed typed commands.</summary>
    sealed class Copy : IDisposable
    {
        /// <summary>
        /// The child process. Dispose kills it if it has not already exited, for example after a
        /// "quit" command.
        /// </summary>
        readonly Process p;
        /// <summary>
        /// Lines the child writes to stdout are queued here by the asynchronous reader. Next takes
        /// them one at a time and waits up to 20 s for each.
        /// </summary>
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        /// <summary>
        /// Starts a second copy on the given port with its own prefs file. The file is deleted
        /// first, so the copy starts with no saved progress. The commands are sent as soon as the
        /// process is up.
        /// </summary>
        public Copy(int port, params string[] commands)
        {
            var si = new ProcessStartInfo("dotnet", "\"" + AppContext.BaseDirectory + "Example.dll\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
            si.Environment["PLAYGAMES_PORT"] = port.ToString();
            si.Environment["UNITY_PLAYERPREFS"] = World.Prefs + port;
            File.Delete(World.Prefs + port);
            p = Process.Start(si);
            // The handler is attached before BeginOutputReadLine so that no line is missed. A null
            // Data marks the end of the stream and is not queued.
            p.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            p.BeginOutputReadLine();
            Send(commands);
        }
        /// <summary>
        /// Writes each command on its own line, then flushes once so the child reads them all
        /// without waiting for a buffer to fill.
        /// </summary>
        public void Send(params string[] commands) { foreach (string c in commands) p.StandardInput.WriteLine(c); p.StandardInput.Flush(); }
        /// <summary>Runs this copy in real time until the other's show starts with that scene.</summary>
        public void On(string scene) { Until(() => Show().StartsWith(scene + "\n")); }
        /// <summary>
        /// Wraps "show" between two "inspect" commands for names that do not exist, and reads the
        /// child's "No active object" answers as markers. Lines before the opening marker are
        /// leftovers and are dropped. Lines between the markers are joined with "\n", so On's
        /// StartsWith(scene + "\n") matches only when the first line is exactly the scene name.
        /// </summary>
        public string Show()
        {
            Send("inspect <", "show", "inspect >");
            string s = "";
            while (Next() != "No active object <") { }
            for (string l; (l = Next()) != "No active object >";) s += l + "\n";
            return s;
        }
        /// <summary>
        /// A child that stays silent for 20 s fails the test here rather than hanging it.
        /// </summary>
        string Next() { Assert.True(lines.TryTake(out string l, 20000), "the other copy answers"); return l; }
        public void Dispose() { if (!p.HasExited) p.Kill(); p.Dispose(); }
    }

    /// <summary>
    /// Runs this copy in real time: one engine frame per pass, with about 15 ms of sleep, until
    /// cond holds. The network and the other process run on the wall clock, not on engine frames.
    /// It fails after 20 s, and cond is checked before each frame.
    /// </summary>
    static void Until(Func<bool> cond)
    {
        var clock = Stopwatch.StartNew();
        while (!cond()) { Assert.True(clock.ElapsedMilliseconds < 20000, "timed out"); EngineHost.Frame(); System.Threading.Thread.Sleep(15); }
    }

    static void Click(params string[] names) { foreach (string n in names) World.Click(n); }

    /// <summary>
    /// The port variable is set after World.Start and before the MultiplayerBt click. It is the
    /// same variable the child gets in its start info, so both copies are given the same port.
    /// </summary>
    static void Multipl(int port)
    {
        World.Start();
        Environment.SetEnvironmentVariable("PLAYGAMES_PORT", port.ToString());
        World.Click("MultiplayerBt");
    }

    /// <summary>
    /// True when PlayBt can be pressed. The tests use it to tell whether this copy is the one that
    /// may start a level.
    /// </summary>
    static bool PlayOn { get { return World.Find("PlayBt").GetComponent<Button>().interactable; } }

    /// <summary>This copy creates the room, the other connects: both on Levels_level.</summary>
    static Copy Room(int port)
    {
        Multipl(port);
        // The host creates the room, and CreateTx must be on screen before the guest is launched.
        // The guest's commands then open its multiplayer menu and connect.
        World.Click("RunGoogleCreate");
        Assert.NotNull(World.Find("CreateTx"));
        var guest = new Copy(port, "click MultiplayerBt", "click RunGoogleConnect");
        // The host must reach Levels_level with Play usable before the guest's scene is checked.
        Until(() => World.Scene == "Levels_level" && PlayOn);
        guest.On("Levels_level");
        return guest;
    }

    [Fact]
    public void Room_HostCreatesGuestConnectsAndALeaverShowsPlayerLeftOnce()
    {
        using (Copy guest = Room(47952))
        {
            string levels = guest.Show();
            // The guest's scene lists none of these, so only the host picks and starts levels.
            // "Arrow" also matches LeftArrow and RightArrow.
            foreach (string hidden in new[] { "PlayBt", "LevelsBt", "Arrow" }) Assert.DoesNotContain(hidden, levels);
            guest.Send("quit");
            Until(() => World.Find("PlayerLeftObj(Clone)") != null);
            // One more second passes so that a second PlayerLeftObj would show up if the leaving
            // were reported twice.
            World.Run(1);
            Assert.Single(EngineHost.AllObjects(), o => o.name == "PlayerLeftObj(Clone)");
            Assert.False(PlayOn);
        }
        World.NoExceptions();
    }

    [Fact]
    public void LevelStart_HostsPlayRestartAndMenuTakeTheGuestAlong_GuestLeavingMidGameGivesTheHostItsGemsOnce()
    {
        using (Copy guest = Room(47953))
        {
            // The 57 asserted below is these 100, less the 50 that Game_level2 costs in the level
            // picker, plus the 7 gems counted on the disconnect window.
            World.G.Almazes = 100;
            // From level 0, RightArrow moves to level 1. LevelsBt buys it and PlayBt starts
            // Game_level2, which the guest must follow.
            Click("RightArrow", "LevelsBt", "PlayBt");
            guest.On("Game_level2");
            Click("PauseBt", "RestartBt");
            // Without this pause, the guest could still be on Game_level2 from before the restart,
            // and the next On would pass without the restart having reached it.
            System.Threading.Thread.Sleep(1500);
            guest.On("Game_level2");
            Click("PauseBt", "MenuBt");
            guest.On("Levels_level");
            World.Click("PlayBt");
            guest.On("Game_level2");
            var gm = World.Find("GameManager").GetComponent<GameManagerScr>();
            (gm.KilledZombies, gm.CurrentWave, World.G.SpellsArray[10]) = (95, 4, 1);
            // The guest leaves mid-game through its own pause menu.
            guest.Send("click PauseBt", "click MenuBt");
            guest.On("Main_level");
            Until(() => World.Find("WindowDisconnectObj(Clone)") != null);
            // Two seconds let the window's counters finish counting up.
            World.Run(2);
            // The service's own word that the peer is gone comes after the window: nothing more.
            World.G.OnPeersDisconnected(new[] { "peer" });
            World.Run(0.1f);
        }
        // Runs after the guest is disposed. The window's children: c[0] counts up to the kills,
        // 95, and c[1] to the gems, 7. The wave bonus label shows "= 4".
        GameObject[] c = Tagged("Windows").Single(o => o.name == "WindowDisconnectObj(Clone)").GetComponent<GetChilds>().Childs;
        Assert.Equal((95f, 7f, "= 4"), (c[0].GetComponent<CounterScr>().TargetNumber, c[1].GetComponent<CounterScr>().TargetNumber, World.Text("WaveBonusTx")));
        // The saved prefs file holds name, tab, value, so the reward has been written to disk and
        // not only to memory.
        Assert.Contains("Almazes\t57", File.ReadAllText(World.Prefs));
        // No restart into the gone room: the way out leaves it, to single-player levels.
        Assert.Null(World.Find("RestartBt"));
        World.Click("MenuBt");
        // MenuBt from the disconnect window leaves co-op and goes to the single-player level
        // picker, where Play is usable again.
        Assert.Equal(("Levels_level", false), (World.Scene, World.G.isMultiplayer));
        Assert.True(PlayOn);
        World.NoExceptions();
    }

    /// <summary>
    /// The messages sent by the current Side. Each Side replaces the list, so a list kept in a
    /// local, like fromGuest, survives the next side.
    /// </summary>
    static List<byte[]> sent;

    /// <summary>A fresh world in Game_level as host or guest, keeping each message it sends.</summary>
    static void Side(bool host)
    {
        // Each side starts from a fresh world, so host and guest are played in turn by this one
        // process.
        World.Start();
        sent = new List<byte[]>();
        // Every outgoing message is captured in sent instead of going over the network.
        PlayGamesPlatform.Sent = sent.Add;
        World.G.isMultiplayer = true;
        World.G.isServer = host;
        World.G.LoadScene("Game_level");
        // One second lets Game_level finish loading before any input or message.
        World.Run(1);
    }

    /// <summary>
    /// A message enters through GeneralScr's receive handler, the same path a real peer's message
    /// takes, from a sender named "peer".
    /// </summary>
    static void Feed(byte[] m) { World.G.OnRealTimeMessageReceived(true, "peer", m); }
    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
    /// <summary>
    /// The object's name is the failure message, so a failing check says which object was too far
    /// away.
    /// </summary>
    static void Near(Vector3 a, GameObject o) { Assert.True((a - o.transform.position).magnitude < 1.5f, o.name); }

    [Fact]
    public void PlayInSync_EachSideMirrorsWhatTheOtherSends()
    {
        // The guest asks for a barricade, fires once and sends its hero (packages 4, 2, 3).
        Side(false);
        World.G.Money = 15;
        // Fifteen money is enough for the barricade. The clicks buy it, open the construct list
        // and place it with ConstructOkBt.
        Click("ConstructBt", "BuildingsTab", "BuyBarricadeBt", "ConstructBt", "ConstructBt", "ConstructTab", "ConstructItemBt(Clone)", "ConstructOkBt");
        Input.SetAxis("Horizontal2", 1);
        // Two tenths of a second of fire gives the single shot the host must mirror.
        World.Run(0.2f);
        Input.SetAxis("Horizontal2", 0);
        // Sends the guest's hero package, which ends up last in sent.
        World.G.SendMessFromClient();
        Vector3 guestHero = World.Find("Hero1Obj").transform.position;
        // Kept in a local because the host's Side replaces sent.
        List<byte[]> fromGuest = sent;

        // The host: the guest's hero is the partner, its shot and building happen here; wave 1 comes.
        Side(true);
        // The hero package, the last one sent, is also fed first, so the partner's package comes
        // before the shot and the building. It is fed again at the end.
        fromGuest.Insert(0, fromGuest.Last());
        fromGuest.ForEach(Feed);
        Near(guestHero, World.Find("Hero2Obj(Clone)"));
        Assert.NotNull(World.Find("Bullet(Clone)"));
        // The partner eases 30 units, fires and then stands: what easing leaves of the gap is no walk.
        foreach (byte[] m in new[] { new byte[] { 3, 0x88, 0x13, 0x8F, 0x12, 1, 0, 255 }, new byte[] { 3, 0xA6, 0x13, 0x8F, 0x12, 1, 0, 255 }, new byte[] { 3, 0xA6, 0x13, 0x8F, 0x12, 1, 2, 255 } })
        { Feed(m); World.Run(1); }
        // After the last package the partner plays Stand, although easing has not closed the whole
        // gap.
        Assert.Equal("Stand", UniScrs.GetAnimName(World.Find("Hero2Obj(Clone)")));
        // 25 more seconds bring wave 1's zombies in.
        World.Run(25);
        var zombies = Tagged("Zombies").Select(z => z.GetComponent<ZombieScr>()).ToList();
        var item = World.Find("BarricadeItem(Clone)").GetComponent<ItemScr>();
        var ids = zombies.Append<Component>(item).Select(z => (int)z.GetComponent<IDScr>().ID).ToList();
        // The IDs of the zombies and of the building, sorted, are exactly 1 to World.G.ID. Each ID
        // is handed out once, with no gaps, and G.ID is the last one given.
        Assert.Equal(Enumerable.Range(1, World.G.ID), ids.OrderBy(i => i));
        var gm = World.Find("GameManager").GetComponent<GameManagerScr>();
        Vector3 hostHero = World.Find("Hero1Obj").transform.position;
        var want = zombies.Select(z => (z.GetComponent<IDScr>().ID, z.TypeZombie, z.ScinIndex, z.Cost, z.transform.position)).ToList();
        (int, float) built = (ids.Last(), item.Hp);
        World.G.SendMess();
        // After SendMess, the last package starting with 1 is the full snapshot and the last
        // starting with 5 is the wave package.
        byte[] snap = sent.Last(m => m[0] == 1), wave = sent.Last(m => m[0] == 5);

        // The guest: the same zombies, building and partner; the wave labels; its blood; deaths; the win.
        Side(false);
        // First the last zombie and the building alone, then all zombies and a new item ahead of
        // the building: the known ones, now further down the lists, are not made twice.
        int n = snap[7], items = 8 + 13 * n;
        // x holds the 8 bytes of the first item after the item count. y is x with its first two
        // bytes replaced by 200 and 0.
        byte[] x = snap.Skip(items + 1).Take(8).ToArray(), y = new byte[] { 200, 0 }.Concat(x.Skip(2)).ToArray();
        // Builds a snapshot with the header, the count n - from, the zombie records from index
        // from onward, the given items behind their count, and the closing 255. Snap(n - 1, x)
        // keeps only the last zombie.
        byte[] Snap(int from, params byte[][] its) => snap.Take(7).Append((byte)(n - from)).Concat(snap.Skip(8 + 13 * from).Take(13 * (n - from))).Append((byte)its.Length).Concat(its.SelectMany(i => i)).Append((byte)255).ToArray();
        // The full snapshot is fed twice more, so any duplicate creation would show up in the
        // counts below.
        foreach (byte[] m in new[] { Snap(n - 1, x), Snap(0, y, x), snap, snap }) { Feed(m); World.Run(0.1f); }
        var mirrors = Tagged("Zombies").Select(o => o.GetComponent<ZombieBScr>()).ToList();
        Assert.Equal(want.Count, mirrors.Count);
        foreach (var w in want)
        {
            ZombieBScr z = mirrors.Single(o => o.GetComponent<IDScr>().ID == w.Item1);
            Assert.Equal((w.TypeZombie, w.ScinIndex, w.Cost), (z.TypeZombie, z.ScinIndex, z.Cost));
            // The mirror wears the skin picked by the host's skin index, and its IDTx label shows
            // its ID.
            Assert.Equal(z.RandomScins[w.ScinIndex], UniScrs.GetSkin(z.gameObject));
            Assert.Equal(w.Item1.ToString(), z.transform.Cast<Transform>().Single(t => t.name == "IDTx").GetComponent<TMPro.TMP_Text>().text);
            Near(w.position, z.gameObject);
        }
        GameObject mirror = Tagged("Items").Single();
        Assert.Equal(built, ((int)mirror.GetComponent<IDScr>().ID, mirror.GetComponent<ItemScr>().Hp));
        Near(hostHero, World.Find("Hero2Obj(Clone)"));
        // The first zombie eases 16 units, attacks and then idles: what easing leaves is no walk.
        byte[] moved = (byte[])snap.Clone();
        // The edits in moved and attack stay inside the first zombie record, bytes 8 to 20.
        moved[12] ^= 16;
        byte[] attack = (byte[])moved.Clone();
        attack[14] |= 2;
        // 1.5 s after each package is enough for the ease and the attack to play out.
        foreach (byte[] m in new[] { snap, moved, attack }) { Feed(m); World.Run(1.5f); }
        // The first record's ID is read little-endian from bytes 8 and 9.
        ZombieBScr first = mirrors.Single(o => o.GetComponent<IDScr>().ID == snap[8] + snap[9] * 256);
        Assert.Equal(first.IdleAnim, UniScrs.GetAnimName(first.gameObject));
        Feed(wave);
        World.Run(1.1f);
        // The guest's labels take the wave and the zombie counts from the wave package.
        Assert.Equal(("Wave 1", gm.SumZombies + "/" + gm.MaxSumZombies), (World.Text("WaveTx"), World.Text("ZombiesTx")));
        // The guest fires toward the side where the first zombie is.
        Input.SetAxis("Horizontal2", want[0].position.x > 0 ? 1 : -1);
        bool dropped = false;
        // The drop is checked on every frame, so a drop that appears and goes between two checks
        // still counts.
        for (int i = 0; i < 120; i++) { EngineHost.Frame(); dropped |= World.Find("BloodDrop(Clone)") != null; }
        Input.SetAxis("Horizontal2", 0);
        Assert.True(dropped);
        // A snapshot with no zombies and no items: each mirror that is no longer listed dies.
        Feed(snap.Take(7).Concat(new byte[] { 0, 0, 255 }).ToArray());
        // The wave package is changed at index 7 and fed twice. The single win window asserted
        // below shows that the second one is ignored.
        wave[7] = 1;
        Feed(wave);
        Feed(wave);
        World.Run(0.5f);
        Assert.Empty(Tagged("Zombies").Concat(Tagged("Items")));
        // Each zombie leaves one death object, and its cost is paid to the guest's money.
        Assert.Equal(want.Count, EngineHost.AllObjects().Count(o => o.name.EndsWith("Die(Clone)")));
        Assert.Equal(want.Sum(w => w.Cost), World.G.Money);
        Assert.Single(Tagged("Windows"), o => o.name == "WindowWinObj(Clone)");
        Assert.Equal(100, World.G.Almazes);
        World.NoExceptions();
    }

    [Fact]
    public void QuickMatchMakesExactlyOneHost()
    {
        // Both copies ask for a quick match on the same port, and neither creates a room first.
        Multipl(47955);
        World.Click("RunGoogleRandomConnect");
        using (var other = new Copy(47955, "click MultiplayerBt", "click RunGoogleRandomConnect"))
        {
            Until(() => World.Scene == "Levels_level");
            other.On("Levels_level");
            // Only the host's scene shows PlayBt, so exactly one of the two copies is server.
            Assert.NotEqual(World.G.isServer, other.Show().Contains("PlayBt"));
        }
        World.NoExceptions();
    }

    [Fact]
    public void ConnectingWithNobodyThereShowsTheErrorAndCreateServerOrClientReachTheRoomJobs()
    {
        Multipl(47956);
        // No room exists on this port, so connecting fails.
        World.G.CreateClient();
        Until(() => World.Find("ErrorConnectionObj(Clone)") != null);
        // The failure shows an error and no loader, and leaves the scene where it was.
        Assert.Empty(Tagged("Loader"));
        Assert.Equal("Multipl_level", World.Scene);
        // OkBt closes the error, BackBt returns to the menu, and PlayBt opens the single-player
        // picker, where co-op is off.
        Click("OkBt", "BackBt", "PlayBt");
        Assert.True(PlayOn && !World.G.isMultiplayer);
        Click("BackBt", "MultiplayerBt");
        World.G.CreateServer();
        World.Run(0.1f);
        // CreateServer marks this side as host and shows a loader.
        Assert.True(World.G.isServer && World.Find("Loader(Clone)") != null);
        World.NoExceptions();
    }

    [Fact]
    public void GuardsDropPackagesWithAnUnknownWeaponItemKindOrLevel()
    {
        Side(true);
        // The hero package is fed twice so that a partner exists before the packages under test.
        byte[] hero = { 3, 0x88, 0x13, 0x8F, 0x12, 1, 0, 255 };
        // Package 2 with 0 or 7, package 4 with 5 and package 6 with 3 must all be dropped without
        // an exception.
        foreach (byte[] m in new[] { hero, hero, new byte[] { 2, 0, 0, 0, 255 }, new byte[] { 2, 7, 0, 0, 255 }, new byte[] { 4, 5, 0x88, 0x13, 0x8F, 0x12, 255 }, new byte[] { 6, 3, 255 } })
            Feed(m);
        World.Run(0.5f);
        Assert.Null(World.Find("Bullet(Clone)"));
        Assert.Empty(Tagged("Items"));
        Assert.Equal("Game_level", World.Scene);
        // Only after these does package 2 with 1 fire. This shows the partner was able to shoot,
        // so the earlier silence came from the guards.
        Feed(new byte[] { 2, 1, 0, 0, 255 });
        Assert.NotNull(World.Find("Bullet(Clone)"));
        World.NoExceptions();
    }
}
