/*
 * Spawns objects from weighted SpawnObjects entries in bursts. SetTime re-arms Timer every
 * interval, and while Timer lasts each Update frame makes one spawn attempt. An attempt is limited
 * by a cap on tagged objects, by each entry's remaining count and by a difficulty budget. Each
 * spawned instance is tracked in ObjectsBase with its difficulty, which goes back to the budget
 * once the instance is destroyed. ZombiesNow reports the remaining counts plus the tracked
 * instances.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct SpawnObject
{
    public GameObject ObjToSpawn;
    public int CountToSpawn;
    public int Difficul;
    public float Chance;
    public SpawnObject(GameObject ObjToSpawn, int CountToSpawn, int Difficul = 1, float Chance = 1)
    {
        this.ObjToSpawn = ObjToSpawn;
        this.CountToSpawn = CountToSpawn;
        this.Difficul = Difficul;
        this.Chance = Chance;
    }
    public void ChangeCountToSpawn(int AddCount)
    {
        CountToSpawn += AddCount;
    }
}
public class SpawnPointScr : MonoBehaviour
{
    public int MaxSpawnObjects = 50;

    public int CurrentDifficul = 0;
    public int MaxDifficul = 50;
    public int IntervalFpsToSpawn = 100;
    public int TryingInInterval = 20;

    

    private SpawnObject ObjToSpawnNow;
    int Timer;

    public string TagSpawnObjects;
    public SpawnObject[] SpawnObjects;

    public List<SpawnObject> ObjectsBase = new List<SpawnObject>();

    public int ZombiesOnStart;
    public int ZombiesNow;

    GameObject SpawnedObject;
    int IndexFromStruct;
    SpawnObject[] RandomObjs;
    int[] RealIndexes;
    float[] RealWeights;
    int indexes;
    int index_now;


    void Start()
    {
        Invoke("SetTime", 0);
        ZombiesOnStart = CountSpawnObjects(ref SpawnObjects);
    }
    void SetTime()
    {
        // Integer division: the default 100 / 30 gives a 3-second interval.
        Invoke("SetTime", IntervalFpsToSpawn / 30);
        // Timer is the number of frames in each interval that get a spawn attempt.
        Timer = TryingInInterval;
    }
    // Update is called once per frame
    void Update()
    {
        ZombiesNow = CountSpawnObjects(ref SpawnObjects)+ ObjectsBase.Count;
        if (Timer > 0)
        {
            Timer--;
            if(UniScrs.CountObjectsWithTag(TagSpawnObjects) < MaxSpawnObjects)
            {
                // Reset on every attempt. If no entry has any count left, CountToSpawn stays 0 and
                // the test below rejects the attempt.
                ObjToSpawnNow = new SpawnObject();
                
                GetRandomSpawnObject(SpawnObjects, ref ObjToSpawnNow, ref IndexFromStruct);
                // Budget example: with CurrentDifficul 48, Difficul 3 and MaxDifficul 50, the sum
                // 51 is over 50, so nothing spawns.
                if (ObjToSpawnNow.CountToSpawn != 0 && ObjToSpawnNow.Difficul + CurrentDifficul <= MaxDifficul)
                {
 
                    // SpawnObjects is an array, so this call changes the stored struct itself.
                    // Called on a local copy, the decrement would be lost.
                    SpawnObjects[IndexFromStruct].ChangeCountToSpawn(-1);
                    SpawnedObject = UniScrs.CreateObject(ObjToSpawnNow.ObjToSpawn, transform.position + new Vector3(0, Random.Range(-200, 200)),0,false);
                    CurrentDifficul += ObjToSpawnNow.Difficul;
                    // The struct is reused with count 0 just to hold the instance and the
                    // difficulty it took from the budget.
                    ObjectsBase.Add(new SpawnObject(SpawnedObject, 0, ObjToSpawnNow.Difficul));
                }
            }
        }

        for (int i = 0; i < ObjectsBase.Count; i++)
        {
            // A destroyed Unity object compares equal to null, and this is how spent difficulty is
            // returned.
            if (ObjectsBase[i].ObjToSpawn == null)
            {
                CurrentDifficul -= ObjectsBase[i].Difficul;
                ObjectsBase.RemoveAt(i);
            }
        }
    }
    int CountSpawnObjects(ref SpawnObject[] _spawnobjects)
    {
        int AllCount = 0;
        for (int i = 0; i < _spawnobjects.Length; i++)
        {
            AllCount += _spawnobjects[i].CountToSpawn;
        }
        return AllCount;
    }
    int CountIndexesSpawnObjects(SpawnObject[] _spawnobjects)
    {
        int AllCount = 0;
        for (int i = 0; i < _spawnobjects.Length; i++)
        {
            if (_spawnobjects[i].CountToSpawn > 0)
            {
                AllCount++;
            }
        }
        return AllCount;
    }
    /// <summary>
    /// Picks among entries with CountToSpawn above 0 by Chance weight, then maps the result back to
    /// the original index. Counts [0,5,2] give compact indexes [1,2], so a pick of 1 returns real
    /// index 2. When no entry is left, both outputs stay unchanged.
    /// </summary>
    void GetRandomSpawnObject(SpawnObject[] _spawnobjects, ref SpawnObject GetSpawnObj, ref int _RealIndex)
    {
        indexes = CountIndexesSpawnObjects(_spawnobjects);
        index_now = 0;
        if (indexes > 0)
        {
            RandomObjs = new SpawnObject[indexes];
            RealIndexes = new int[indexes];
            RealWeights = new float[indexes];
            for (int i = 0; i < _spawnobjects.Length; i++)
            {
                if (_spawnobjects[i].CountToSpawn > 0)
                {
                    RandomObjs[index_now] = _spawnobjects[i];
                    RealIndexes[index_now] = i;
                    RealWeights[index_now] = _spawnobjects[i].Chance;
                    index_now++;

                }
            }
            index_now = UniScrs.RandomWeightedChoose(RealWeights);
            _RealIndex = RealIndexes[index_now];
            GetSpawnObj = RandomObjs[index_now];
        }
    }
}
