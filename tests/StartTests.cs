// The build and the start: the scenes load through their buttons and the game reads its tables.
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
        var waves = new IniParser2("WavesArray");
        Assert.Equal(int.Parse(waves.EnumSections()[0].Split('_')[1]), gm.MaxWaves);
        for (int i = 1; i <= gm.MaxWaves; i++)
        {
            Assert.Equal(int.Parse(waves.GetSetting("Zomb1ToSpawn_" + gm.MaxWaves, "y" + i)), gm.Zomb1ToSpawn[i - 1]);
            Assert.Equal(int.Parse(waves.GetSetting("CountSpawnPoints_" + gm.MaxWaves, "y" + i)), gm.CountSpawnPoints[i - 1]);
        }
        Assert.True(gm.CountSpawnPoints.Max() <= gm.SpawnPoints.Length);
        World.NoExceptions();
    }

    [Fact]
    public void EachSceneLoadsThroughItsMenuButtonsAndRunsClean()
    {
        World.Start();
        GameObject general = World.Find("GeneralObj");
        foreach (var (button, scene) in new[] { ("HeroBt", "Hero_level"), ("MultiplayerBt", "Multipl_level"), ("PlayBt", "Levels_level") })
        {
            World.Click(button);
            Assert.Equal(scene, World.Scene);
            World.Run(3);
            World.Click("BackBt");
            Assert.Equal("Main_level", World.Scene);
        }
        World.Click("PlayBt");
        World.G.Almazes = 1000;
        World.Click("RightArrow");
        World.Click("LevelsBt");
        World.Click("PlayBt");
        Assert.Equal("Game_level2", World.Scene);
        World.Run(25);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Zombies"));
        World.Find("GeneralObj").GetComponent<GeneralScr>().LoadScene("Game_level");
        World.Run(25);
        Assert.Equal("Game_level", World.Scene);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Zombies"));
        Assert.Same(general, World.Find("GeneralObj"));
        Assert.Single(Object.FindObjectsOfType(typeof(GeneralScr)));
        World.NoExceptions();
    }
}
