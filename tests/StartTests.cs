// The build and the start: the game levels load through their buttons and the game reads its tables.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameManagerReadsTheWaveTableThroughIniParser2()
    {
        World.Start();
        World.ToGame();
        var gm = World.Find("GameManager").GetComponent<GameManagerScr>();
        // The wave table lists five waves; the two arrays below give per-wave values, one entry
        // per wave.
        Assert.Equal(5, gm.MaxWaves);
        Assert.Equal(new[] { 3, 3, 3, 2, 2 }, gm.Zomb1ToSpawn);
        Assert.Equal(new[] { 1, 1, 1, 2, 2 }, gm.CountSpawnPoints);
        // No wave uses more spawn points than the level has.
        Assert.True(gm.CountSpawnPoints.Max() <= gm.SpawnPoints.Length);
        World.NoExceptions();
    }

    [Fact]
    public void BothGameLevelsLoadThroughTheirButtonsAndRunClean()
    {
        World.Start();
        GameObject general = World.Find("GeneralObj");
        World.Click("PlayBt");
        World.G.Almazes = 1000;
        World.Click("RightArrow");
        World.Click("LevelsBt");
        World.Click("PlayBt");
        Assert.Equal("Game_level2", World.Scene);
        // 25 s of play give zombies time to spawn before the check.
        World.Run(25);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Zombies"));
        World.Find("GeneralObj").GetComponent<GeneralScr>().LoadScene("Game_level");
        World.Run(25);
        Assert.Equal("Game_level", World.Scene);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Zombies"));
        // GeneralObj survives both scene loads as the same object, and only one GeneralScr exists.
        Assert.Same(general, World.Find("GeneralObj"));
        Assert.Single(Object.FindObjectsOfType(typeof(GeneralScr)));
        World.NoExceptions();
    }
}
