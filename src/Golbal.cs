/*
 * Holds game-wide state as static fields that every script reads and writes across scenes, plus
 * two lookup helpers for transforms and sprites. The fields start at their opening values (state
 * "start", counters zero) until other code changes them.
 */
using UnityEngine;


public class Golbal  {

    public static string GameState = "start";



    public static bool IsGameStart =false;
    public static bool IsGameOver = false;
    public static int Score = 0;
    public static int  RewardGold = 0;
    public static int RewardFlower = 0;
    public static int KillsMonster = 0;


    [Header("分发的渠道:")]
    public static ChannelID theChannel = ChannelID.Android_Tencent;



    public static bool IsShowMoreGame = false;
    public static string YiJiePayID;


    //通过一个物体名字寻找游戏对象
    public static Transform FindChildren(Transform _parent, string _name)
    {
        // Passing true also searches inactive objects, and the list includes _parent itself. The
        // first name match in hierarchy order wins, and null comes back when nothing matches.
        foreach (Transform t in _parent.GetComponentsInChildren<Transform>(true))
        {
            if (t.name == _name)
            {
                return t;
            }
        }
        return null;
    }

    //通过路径获取内存中的图片
    public static Sprite GetSprite(string path)
    {
        // The path is relative to a Resources folder and must name a prefab carrying a
        // SpriteRenderer, whose sprite is returned.
        GameObject g = Resources.Load(path) as GameObject;
        return g.GetComponent<SpriteRenderer>().sprite;
    }


    public enum ChannelID
    {
        Test=0,
        AppStore=1,
        Android_360=2,
        Android_xiaomi=3,
        Android_Tencent=4,
        Android_CM=5,
        Android_MM=6
    }
}
