/*
 * Runs a wave-based zombie round. The single-player or server instance reads per-wave spawn
 * settings from an INI-style file, then drives the round with Invoke timers: a countdown, then
 * StartWave configuring spawn points, then CheckWave polling the zombie count until the wave is
 * cleared. Clearing a wave starts the next countdown, or after the last wave, the win. CheckHeroes
 * polls every second and ends the round in defeat when no hero is alive. Both outcomes show a
 * result panel and add diamonds to GeneralScr.Almazes, saved to PlayerPrefs. SendToClient runs
 * every second on every instance: the server broadcasts the round state, while a client redraws
 * its labels from these fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Linq;
using System;
using EazyTools.SoundManager;
using System.Runtime.InteropServices;

public class GameManagerScr : MonoBehaviour
{


    private GameObject CurrentWaveObject;
    private GameObject CurrentZombiesCountObject;

    /// <summary>
    /// Zombies alive across the active spawn points, recomputed by StartWave and CheckWave;
    /// MaxSumZombies is the count the wave started with, shown as the second number of the
    /// "alive/max" label.
    /// </summary>
    public int SumZombies;
    public int MaxSumZombies;

    public GameObject[] SpawnPoints;

    public SpawnPointScr[] SpawnPointsScr;

    /// <summary>
    /// Parser for the waves file; WavesFileName is handed straight to IniParser2.
    /// </summary>
    private IniParser2 Arrays;
    public string WavesFileName = "WavesArray";

    /// <summary>
    /// Number of waves, read from the first section's name; every per-wave array below has this
    /// length and is indexed by CurrentWave - 1.
    /// </summary>
    public int MaxWaves;
    public int[] MaxObjects;
    public int[] MaxDifficul;
    public int[] CountSpawnPoints;
    public int[] Zomb1ToSpawn;
    public int[] Zomb2ToSpawn;
    public int[] Zomb3ToSpawn;
    public int[] Zomb4ToSpawn;
    public int[] Zomb5ToSpawn;


    /// <summary>
    /// 1-based wave number; TimeToWave is the countdown in seconds before that wave, and 0 once it
    /// has started.
    /// </summary>
    public int CurrentWave = 1;
    public int TimeToWave =1;


    public GameObject FailedObj;
    public GameObject WinObj;
    public int KilledZombies;
    /// <summary>
    /// Flags for a finished round; isWin keeps the win reward from being granted twice.
    /// </summary>
    public bool isWin;
    public bool isDef;

    // Серверная часть
    private GameObject General;
    private GeneralScr _GeneralScr;

    /// <summary>
    /// Buffer reused for the state packet the server sends each second.
    /// </summary>
    BluetoothWritePackage WritePackage;

    private GameObject FailedCreatedObj;
    private GameObject WinCreatedObj;

    private GameObject[] Heroes;
    /// <summary>
    /// Ends each CheckHeroes pass true when at least one hero is not dead.
    /// </summary>
    private bool isHeroDied;

    /// <summary>
    /// Diamonds from kills, one per 30 kills, before the level multiplier is applied.
    /// </summary>
    public float AlmazesCollected;

    // Use this for initialization
    void Start()
    {
        WritePackage = new BluetoothWritePackage(9);

        General = GameObject.Find("GeneralObj");
        _GeneralScr = General.GetComponent<GeneralScr>();

        // Defeat polling starts one second in and then reschedules itself; it runs on every
        // instance, not only the server.
        Invoke("CheckHeroes", 1f);

        CurrentWaveObject = GameObject.Find("WaveTx");
        CurrentZombiesCountObject = GameObject.Find("ZombiesTx");

        // Only single player or the server loads waves and sets spawns; a client skips this block
        // and only shows whatever values its fields hold through SendToClient.
        if (!General.GetComponent<GeneralScr>().isMultiplayer || General.GetComponent<GeneralScr>().isServer)
        {
            // Caches each spawn point's SpawnPointScr in the same order, so index i in the
            // per-wave loops refers to SpawnPoints[i].
            SpawnPointsScr = new SpawnPointScr[SpawnPoints.Length];
            for (int i = 0; i < SpawnPoints.Length; i++)
            {
                SpawnPointsScr[i] = SpawnPoints[i].GetComponent<SpawnPointScr>();
            }

            Arrays = new IniParser2(WavesFileName);

            // The wave count is the second '_'-separated part of the first section name, e.g. a
            // section "MaxObjects_10" gives 10; int.Parse throws if that part is not a number.
            MaxWaves = int.Parse(Arrays.EnumSections()[0].Split('_')[1]);
            MaxObjects = new int[MaxWaves];
            MaxDifficul = new int[MaxWaves];
            CountSpawnPoints = new int[MaxWaves];
            Zomb1ToSpawn = new int[MaxWaves];
            Zomb2ToSpawn = new int[MaxWaves];
            Zomb3ToSpawn = new int[MaxWaves];
            Zomb4ToSpawn = new int[MaxWaves];
            Zomb5ToSpawn = new int[MaxWaves];

            // Each section is looked up as its base name plus "_" plus MaxWaves, with keys y1 to
            // yMaxWaves, and wave i lands at index i - 1; with MaxWaves 3, wave 2 of Zomb1ToSpawn
            // comes from section "Zomb1ToSpawn_3", key "y2".
            for (int i = 1; i <= MaxWaves; i++)
            {
                MaxObjects[i - 1] = int.Parse(Arrays.GetSetting("MaxObjects_" + MaxWaves.ToString(), "y" + i.ToString()));
                MaxDifficul[i - 1] = int.Parse(Arrays.GetSetting("MaxDifficul_" + MaxWaves.ToString(), "y" + i.ToString()));
                CountSpawnPoints[i - 1] = int.Parse(Arrays.GetSetting("CountSpawnPoints_" + MaxWaves.ToString(), "y" + i.ToString()));
                Zomb1ToSpawn[i - 1] = int.Parse(Arrays.GetSetting("Zomb1ToSpawn_" + MaxWaves.ToString(), "y" + i.ToString()));
                Zomb2ToSpawn[i - 1] = int.Parse(Arrays.GetSetting("Zomb2ToSpawn_" + MaxWaves.ToString(), "y" + i.ToString()));
                Zomb3ToSpawn[i - 1] = int.Parse(Arrays.GetSetting("Zomb3ToSpawn_" + MaxWaves.ToString(), "y" + i.ToString()));
                Zomb4ToSpawn[i - 1] = int.Parse(Arrays.GetSetting("Zomb4ToSpawn_" + MaxWaves.ToString(), "y" + i.ToString()));
                Zomb5ToSpawn[i - 1] = int.Parse(Arrays.GetSetting("Zomb5ToSpawn_" + MaxWaves.ToString(), "y" + i.ToString()));

            }

            // The first wave starts after TimeToWave seconds, 1 by default, while CheckTimeToWave
            // counts the label down each second.
            Invoke("StartWave", TimeToWave);
            Invoke("CheckTimeToWave", 1f);
            CurrentWaveObject.GetComponent<TextMeshProUGUI>().text = TimeToWave.ToString();
            CurrentZombiesCountObject.GetComponent<TextMeshProUGUI>().text = string.Empty;
        }

        // Scheduled on every instance; SendToClient keeps rescheduling itself for the life of this
        // object.
        Invoke("SendToClient", 1f);
    }

    /// <summary>
    /// Shows the win panel and grants the reward once, using the same formula as the server's win
    /// in CheckWave: kill diamonds times (LevelIndex + 1) plus 100.
    /// </summary>
    public void ClientWin()    // Общий метод
    {
        if (!isWin)
        {

            if (_GeneralScr.isSound)
            {
                SoundManager.StopAllMusic();
                SoundManager.PlayMusic(_GeneralScr.Sounds[26], 1f, false, true);
            }

            isWin = true;
            WinCreatedObj = UniScrs.CreateUIObject(WinObj, Vector3.zero, 0f, Vector3.zero);
            WinCreatedObj.GetComponent<GetChilds>().Childs[0].GetComponent<CounterScr>().TargetNumber = KilledZombies;

            // KilledZombies / 30 is already integer division, so Floor changes nothing: 59 kills
            // give 1.
            AlmazesCollected = Mathf.Floor(KilledZombies / 30);
            WinCreatedObj.GetComponent<GetChilds>().Childs[1].GetComponent<CounterScr>().TargetNumber = AlmazesCollected * (_GeneralScr.LevelIndex + 1) + 100;
            General.GetComponent<GeneralScr>().Almazes += (int)AlmazesCollected * (_GeneralScr.LevelIndex + 1) + 100;
            PlayerPrefs.SetInt("Almazes", General.GetComponent<GeneralScr>().Almazes);
            PlayerPrefs.Save();
        }



    }

    private void SendToClient()   // отправка данных для клиента
    {
        // On a client the label shows the countdown before the wave; once TimeToWave reaches 0 it
        // shows the localized wave label and the alive/max counts.
        if (_GeneralScr.isMultiplayer && !_GeneralScr.isServer)
        {
            if (TimeToWave > 0)
            {
                CurrentWaveObject.GetComponent<TextMeshProUGUI>().text = TimeToWave.ToString();
                CurrentZombiesCountObject.GetComponent<TextMeshProUGUI>().text = string.Empty;
            }
            else
            {
                CurrentWaveObject.GetComponent<TextMeshProUGUI>().text = _GeneralScr.language.GetSetting(_GeneralScr.lang_os, "val60") + " " + CurrentWave.ToString();
                CurrentZombiesCountObject.GetComponent<TextMeshProUGUI>().text = SumZombies.ToString() + "/" + MaxSumZombies.ToString();
            }
        }


        // Rescheduled before sending, so the one-second loop continues on every instance whichever
        // branch runs below.
        Invoke("SendToClient", 1f);

        // отправка данных для клиента
        if (_GeneralScr.isMultiplayer && _GeneralScr.isServer)
        {

            // The packet holds type byte 5, then the countdown clamped at 0, alive, max and wave
            // as single bytes, then the kill count as a ushort passed through
            // UShortIncreaseConflict with EndByte, then a win flag. The (byte) casts wrap values
            // above 255, e.g. 300 alive zombies is sent as 44.
            WritePackage.StartPackage();
            WritePackage.AddBytes((byte)5);
            WritePackage.AddBytes((byte)Mathf.Max(TimeToWave, 0));
            WritePackage.AddBytes((byte)SumZombies);
            WritePackage.AddBytes((byte)MaxSumZombies);
            WritePackage.AddBytes((byte)CurrentWave);
            WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)KilledZombies, BluetoothWritePackage.EndByte));
            WritePackage.AddBytes(isWin?(byte)1:(byte)0);
            WritePackage.EndPackage();
            _GeneralScr.GoogleSendMess(WritePackage.Array,true);
        }
    }


    void CheckHeroes()
    {
        // Heroes are found by tag on each pass, so heroes added or removed later are counted.
        Heroes = GameObject.FindGameObjectsWithTag("Heroes");
        isHeroDied = false;
        // A hero may carry HeroScr, HeroBScr or both; any one component not dead is enough to keep
        // the round going.
        for (int i = 0; i < Heroes.Length; i++)
        {
            if (Heroes[i].GetComponent<HeroScr>() != null)
            {
                isHeroDied = isHeroDied || !Heroes[i].GetComponent<HeroScr>().isDie;

            }
            if (Heroes[i].GetComponent<HeroBScr>() != null)
            {
                isHeroDied = isHeroDied || !Heroes[i].GetComponent<HeroBScr>().isDie;
            }
        }
        // No living hero, including the case where no hero is found at all, ends the round in
        // defeat; no further check is scheduled.
        if (!isHeroDied)
        {

            // Неудача !!!
            if (_GeneralScr.isSound)
            {
                SoundManager.StopAllMusic();
                SoundManager.PlayMusic(_GeneralScr.Sounds[27], 1f, false, true);
            }

            isDef = true;

            FailedCreatedObj = UniScrs.CreateUIObject(FailedObj, Vector3.zero, 0f, Vector3.zero);
            FailedCreatedObj.GetComponent<GetChilds>().Childs[0].GetComponent<CounterScr>().TargetNumber = KilledZombies;

            // The defeat reward is kill diamonds times (LevelIndex + 1), plus the wave number when
            // SpellsArray[10] is 1; e.g. 65 kills at LevelIndex 2 on wave 4 give 2*3+4 = 10.
            AlmazesCollected = Mathf.Floor(KilledZombies / 30);
            FailedCreatedObj.GetComponent<GetChilds>().Childs[1].GetComponent<CounterScr>().TargetNumber = AlmazesCollected * (_GeneralScr.LevelIndex + 1) + (General.GetComponent<GeneralScr>().SpellsArray[10]==1?CurrentWave:0);
            FailedCreatedObj.transform.GetChild(4).GetChild(1).GetComponent<TextMeshProUGUI>().text = "= " + (_GeneralScr.LevelIndex + 1).ToString();
            General.GetComponent<GeneralScr>().Almazes += (int)AlmazesCollected * (_GeneralScr.LevelIndex + 1) + (General.GetComponent<GeneralScr>().SpellsArray[10] == 1?CurrentWave:0);
            // The wave-bonus row is shown only when that spell entry is 1.
            if (General.GetComponent<GeneralScr>().SpellsArray[10]==1)
            {
                FailedCreatedObj.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                FailedCreatedObj.GetComponent<GetChilds>().Childs[2].GetComponent<TextMeshProUGUI>().text = "= " + CurrentWave;
            }


            PlayerPrefs.SetInt("Almazes", General.GetComponent<GeneralScr>().Almazes);
            PlayerPrefs.Save();
        }
        else
        {
            // Keeps polling every second while any hero lives.
            Invoke("CheckHeroes", 1f);
        }

    }


    /// <summary>
    /// Counts down one second per call and stops rescheduling at 0; the label is not set to 0
    /// because StartWave, due at about the same moment, replaces it with the wave label.
    /// </summary>
    void CheckTimeToWave()
    {
        TimeToWave--;
        if (TimeToWave > 0)
        {
            Invoke("CheckTimeToWave", 1f);
            CurrentWaveObject.GetComponent<TextMeshProUGUI>().text = TimeToWave.ToString();
        }
    } 

    /// <summary>
    /// Configures only the first CountSpawnPoints[CurrentWave - 1] spawn points, so that value must
    /// not exceed SpawnPoints.Length, and each of them needs at least five SpawnObjects, one per
    /// zombie type.
    /// </summary>
    void SetSpawns()
    {
        for(int i = 0; i < CountSpawnPoints[CurrentWave - 1];i++)
        {
            SpawnPointsScr[i].MaxSpawnObjects = MaxObjects[CurrentWave - 1];
            SpawnPointsScr[i].MaxDifficul = MaxDifficul[CurrentWave - 1];
            SpawnPointsScr[i].SpawnObjects[0].ChangeCountToSpawn(Zomb1ToSpawn[CurrentWave - 1]);
            SpawnPointsScr[i].SpawnObjects[1].ChangeCountToSpawn(Zomb2ToSpawn[CurrentWave - 1]);
            SpawnPointsScr[i].SpawnObjects[2].ChangeCountToSpawn(Zomb3ToSpawn[CurrentWave - 1]);
            SpawnPointsScr[i].SpawnObjects[3].ChangeCountToSpawn(Zomb4ToSpawn[CurrentWave - 1]);
            SpawnPointsScr[i].SpawnObjects[4].ChangeCountToSpawn(Zomb5ToSpawn[CurrentWave - 1]);
        }

        // CheckWave first runs 3 seconds after the spawns are set.
        Invoke("CheckWave", 3f);
    }

    void CheckWave()
    {
        // Sums over the same active spawn points that SetSpawns configured.
        SumZombies = 0;
        for (int i = 0; i < CountSpawnPoints[CurrentWave - 1]; i++)
        {
            SumZombies += SpawnPointsScr[i].ZombiesNow;
        }

        // While any zombie lives, polling repeats each second; a count of 0 at any check, even the
        // first, ends the wave.
        if (SumZombies > 0)
        {
            Invoke("CheckWave", 1f);
            // If StartWave saw no zombies yet, the first non-zero count becomes the wave maximum.
            if (MaxSumZombies == 0)
                MaxSumZombies = SumZombies;
            CurrentZombiesCountObject.GetComponent<TextMeshProUGUI>().text = SumZombies.ToString()+"/"+ MaxSumZombies.ToString();
        }
        else
        {
            // Between waves the countdown is fixed at 30 seconds, unlike the first wave, which
            // uses TimeToWave.
            if (CurrentWave < MaxWaves)
            {
                CurrentWave++;
                TimeToWave = 30;
                Invoke("StartWave", TimeToWave);
                Invoke("CheckTimeToWave", 1f);
                CurrentWaveObject.GetComponent<TextMeshProUGUI>().text = TimeToWave.ToString();
                CurrentZombiesCountObject.GetComponent<TextMeshProUGUI>().text = string.Empty;
                // Reset so the next wave's maximum is captured anew.
                MaxSumZombies = 0;
            }
            else
            {
                // Win comes only after the last wave; isWin keeps the reward from being added
                // again.
                if (!isWin)
                {
                    // Победа !!!

                    if (_GeneralScr.isSound)
                    {
                        SoundManager.StopAllMusic();
                        SoundManager.PlayMusic(_GeneralScr.Sounds[26], 1f, false, true);
                    }
                    
                    isWin = true;
                    WinCreatedObj = UniScrs.CreateUIObject(WinObj, Vector3.zero, 0f, Vector3.zero);
                    WinCreatedObj.GetComponent<GetChilds>().Childs[0].GetComponent<CounterScr>().TargetNumber = KilledZombies;

                    AlmazesCollected = Mathf.Floor(KilledZombies / 30);
                    // Level multiplier plus 100, as in ClientWin, e.g. 95 kills at LevelIndex 1
                    // gives 3*2+100 = 106.
                    WinCreatedObj.GetComponent<GetChilds>().Childs[1].GetComponent<CounterScr>().TargetNumber = AlmazesCollected * (_GeneralScr.LevelIndex + 1) + 100;
                    // This label shows the level multiplier used in the reward.
                    WinCreatedObj.transform.GetChild(5).GetChild(1).GetComponent<TextMeshProUGUI>().text = "= " + (_GeneralScr.LevelIndex + 1).ToString();
                    General.GetComponent<GeneralScr>().Almazes += (int)AlmazesCollected * (_GeneralScr.LevelIndex + 1) + 100;

                    PlayerPrefs.SetInt("Almazes", General.GetComponent<GeneralScr>().Almazes);
                    PlayerPrefs.Save();
                }
            }
        }
    }

    /// <summary>
    /// Runs when the countdown ends. It sets spawns first, then zeroes TimeToWave, which switches
    /// the client's display from the countdown to the wave label.
    /// </summary>
    void StartWave()
    {
        SetSpawns();
        TimeToWave = 0;
        CurrentWaveObject.GetComponent<TextMeshProUGUI>().text = _GeneralScr.language.GetSetting(_GeneralScr.lang_os, "val60") + " " + CurrentWave.ToString();
        SumZombies = 0;
        for (int i = 0; i < CountSpawnPoints[CurrentWave - 1]; i++)
        {
            SumZombies += SpawnPointsScr[i].ZombiesNow;
        }
        // The alive count right after SetSpawns becomes the wave maximum; if it is 0, CheckWave
        // sets it later.
        MaxSumZombies = SumZombies;
        CurrentZombiesCountObject.GetComponent<TextMeshProUGUI>().text = SumZombies.ToString() + "/" + MaxSumZombies.ToString();
    }
}
