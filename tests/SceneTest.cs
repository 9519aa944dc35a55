using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches the player's Level scene afresh, with its saved data in a new temporary folder.
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "climb-test-" + Guid.NewGuid().ToString("N"));
        Launch();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Engine.PersistentDataPath, true);
    }

    // A new start of the program on the same saved data.
    protected static void Launch()
    {
        Engine.Reset();
        Golbal.GameState = "start";
        Golbal.IsGameStart = Golbal.IsGameOver = false;
        Golbal.Score = Golbal.RewardGold = Golbal.RewardFlower = Golbal.KillsMonster = 0;
        UnityEngine.Random.InitState(1);
        Level.Register();
        Engine.LoadScene("Level");
        Engine.RunFrames(1);
    }

    // The player's typed commands; returns what they print.
    protected static string Run(params string[] lines)
    {
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string line in lines) Program.Run(line);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static PlayerController Hero { get { return Find<PlayerController>(); } }
    protected static Transform At(string path) { return GameObject.Find(path).transform; }
    protected static string TextAt(string path) { return At(path).GetComponent<Text>().text; }
    protected static DateBase.Date Saved(string key) { return DateBase.db.SelectKey<DateBase.Date>("dates", key); }
    protected static void Save(string key, int value) { DateBase.db.Update("dates", new DateBase.Date { Name = key, Int = value }); }

    // An object of the map's kind (by tag) put at a place, as EndLessMap would.
    protected static GameObject Put(string prefabName, float x, float y)
    {
        EndLessMap map = Find<EndLessMap>();
        foreach (Transform[] kind in new[] { map.monsters, map.princess, map.golds })
        {
            foreach (Transform prefab in kind)
            {
                if (prefab.name == prefabName) return UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity).gameObject;
            }
        }
        return UnityEngine.Object.Instantiate(Resources.Load(prefabName) as GameObject, new Vector3(x, y, 0), Quaternion.identity);
    }
}
