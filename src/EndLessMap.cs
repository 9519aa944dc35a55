/*
 * Builds an endless vertical map under mapParent that keeps pace with the hero as they climb.
 * Start must run first: it fetches the hero and places the first floors, clouds, monster,
 * princess, gold and the high-score marker. Update then compares the hero's height with the newest
 * floor and cloud to spawn more above. The oldest floor and cloud are dequeued and destroyed once
 * the hero is far enough above them. Monsters, princesses and gold are placed relative to
 * nextPosition_floor, so they always land on the floor spawned in the same frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using iBoxDB.LocalServer;

public class EndLessMap : MonoBehaviour {

    //英雄模型
    private Transform mHero;

    //地图整体父物体
    public Transform mapParent;

    //预制地面数量之一
    public Transform[] floor;
    //定义一个地面队列
    private Queue<Transform> floorQueue;
    //当前高度最低和最高地面
    private Transform lastfloor01;
    private Transform lastfloor02;
    //生成地面位置记录
    public Vector3 nextPosition_floor;
    //每个地面间的距离
    public float generateInterval;

    //云
    public Transform[] clouds;
    //定义一个云队列
    private Queue<Transform> cloudQueue;
    //当前高度最低和最高云
    private Transform LastCloud01;
    private Transform LastCloud02;
    //生成云位置记录
    public Vector3 nextPosition_cloud;
    //云的生成距离
    public float generateDistance;

    //怪物
    public Transform[] monsters;
    //最近生成的怪物
    private Transform LastMonster01;
    //生成怪物位置记录
    public Vector3 nextPosition_monster;

    //公主
    public Transform[] princess;
    private Transform LastPrincess01;
    //生成公主位置记录
    public Vector3 nextPosition_princess;
    //公主生成次数记录
    private int princessTimes;

    //历史高度
    public Transform historyScore;

    //金币
    public Transform[] golds;
    private Transform lastGold01;
    //记录金币的坐标
    public Vector3 nextPositon_gold;

    //销毁地面的距离
    public float destroyDistance;

    // Use this for initialization
    void Start () {
        // Must be assigned before Update runs, since every height check reads mHero.position.
        mHero = MonoSingleton<LevelManager>.Instance.TheHero;
        Initfloor();
        InitMonster();
        InitPrincess();
        InitGold();
        InitCloud();
        InitHistoryScore();
    }

    //初始化地面
    void Initfloor()
    {
        //初始化地面队列
        floorQueue = new Queue<Transform>();

        // Places one floor at the inspector start position, then five more each generateInterval
        // higher. With start y=0 and interval 2, floors sit at 0,2,4,6,8,10. nextPosition_floor is
        // left at 10, and GenerateFloor continues from there.
        lastfloor02 = Instantiate(floor[Random.Range(0, floor.Length)]);
        lastfloor02.parent = mapParent;
        lastfloor02.localPosition = nextPosition_floor;
        floorQueue.Enqueue(lastfloor02);

        for (int i = 1; i <= 5; i++)
        {
            lastfloor01 = Instantiate(floor[Random.Range(0, floor.Length)]);
            lastfloor01.parent = mapParent;
            //设置下一个地面的坐标
            nextPosition_floor.y += this.generateInterval;
            lastfloor01.localPosition = nextPosition_floor;
            lastfloor02 = lastfloor01;

            floorQueue.Enqueue(lastfloor02);
        }
    }

    //云
    void InitCloud()
    {
        cloudQueue = new Queue<Transform>();

        // Clouds are laid out the same way, but each step picks a random x in [-10,10] and raises
        // y by a random 0–15, so two clouds can share a height.
        LastCloud02 = Instantiate(clouds[Random.Range(0, clouds.Length)]);
        LastCloud02.parent = mapParent;
        LastCloud02.localPosition = nextPosition_cloud;
        cloudQueue.Enqueue(LastCloud02);

        for (int i = 1; i <= 5; i++)
        {
            LastCloud01 = Instantiate(clouds[Random.Range(0, clouds.Length)]);
            LastCloud01.parent = mapParent;
            //设置下一个云的坐标
            nextPosition_cloud.x = Random.Range(-10f, 10f);
            nextPosition_cloud.y += Random.Range(0f, 15f);
            LastCloud01.localPosition = nextPosition_cloud;
            LastCloud02 = LastCloud01;

            cloudQueue.Enqueue(LastCloud02);
        }
    }

    void InitMonster()
    {
        LastMonster01 = Instantiate(monsters[Random.Range(0, monsters.Length)]);
        LastMonster01.parent = mapParent;
        LastMonster01.localPosition = nextPosition_monster;
    }

    void InitPrincess()
    {
        LastPrincess01 = Instantiate(princess[Random.Range(0, princess.Length)]);
        LastPrincess01.parent = mapParent;
        LastPrincess01.localPosition = nextPosition_princess;
    }

    void InitGold()
    {
        lastGold01 = Instantiate(golds[Random.Range(0, golds.Length)]);
        lastGold01.transform.parent = mapParent;
        lastGold01.transform.position = nextPositon_gold;
    }

    void InitHistoryScore()
    {
        // Reads the stored high score and places its marker at y = highScore * 3. A score of 20
        // puts the marker at y=60.
        int highScore = DateBase.db.SelectKey<DateBase.Date>("dates", "highScore").Int;

        //设置最高分数生成的位置
        Vector3 worldChord = new Vector3(Screen.width, 0, 10);
        // Takes the world x of the screen's right edge at depth 10 and negates it, mirroring the
        // position across x=0.
        float x_Chord = Camera.main.ScreenToWorldPoint(worldChord).x * -1;

        Transform preObject = Instantiate(historyScore, new Vector3(x_Chord, highScore * 3, historyScore.position.z), Quaternion.identity);
        preObject.parent = mapParent;
    }
	
	// Update is called once per frame
	void Update () {
        //当英雄到最低的那一层地面的时候，生成地图
        if (lastfloor01.localPosition.y - mHero.position.y < destroyDistance)
        {
            // Runs when the newest floor is less than destroyDistance above the hero. With
            // destroyDistance 10, a newest floor at y=10 and the hero at y=1, the gap is 9, so a
            // floor is added at y=12. Only one floor is added per frame.
            GenerateFloor();
            // The count includes every floor spawned after Initfloor. On the 50th, 100th and later
            // multiples, a princess replaces the monster and gold rolls.
            princessTimes++;

            //每隔50次生成公主
            if (princessTimes % 50 == 0)
            {
                GeneratePrincess();
            }
            else
            {
                //随机生成怪物，每次生成一个
                if (Random.Range(0, 3) != 0)
                {
                    // The integer Random.Range excludes its upper bound and returns 0, 1 or 2, so
                    // a monster appears with probability 2/3.
                    GenerateMonster();
                }

                //随机金币
                if (Random.Range(0, 2) == 0)
                {
                    // Returns 0 or 1, so gold appears on about half of the non-princess floors,
                    // independently of the monster roll.
                    GenerateGold();
                }
            }
        }

        //销毁最早生成的地面（英雄上升时，调剂上强制销毁）
        if (floorQueue.Peek().localPosition.y + destroyDistance < mHero.position.y)
        {
            // The queue front is the oldest and lowest floor. It is removed once the hero is more
            // than destroyDistance above it, at most one floor per frame.
            DestroyFloor();
        }

        //当英雄到最上面一层云的时候，生成地图
        if (LastCloud01.localPosition.y - mHero.position.y < destroyDistance)
        {
            GenerateCloud();
        }

        //销毁最早生成的云（英雄上升时，调剂上强制销毁）
        if (cloudQueue.Peek().localPosition.y + destroyDistance + 10 < mHero.position.y)
        {
            // Clouds keep an extra 10 units of margin before removal.
            DestroyCloud();
        }
    }


    private void GenerateFloor()
    {
        // Placed one generateInterval above the previous floor. It also becomes lastfloor01, the
        // reference Update uses for its next spawn check.
        lastfloor01 = Instantiate(floor[Random.Range(0, floor.Length)]);
        

        //设置下一个地面的坐标
        nextPosition_floor.y += this.generateInterval;
        lastfloor01.parent = mapParent;
        lastfloor01.localPosition = nextPosition_floor;
        lastfloor02 = lastfloor01;

        floorQueue.Enqueue(lastfloor01);
    }

    private void GenerateCloud()
    {
        LastCloud01 = Instantiate(clouds[Random.Range(0, clouds.Length)]);
        //设置下一个云的坐标
        nextPosition_cloud.x = Random.Range(-10f, 10f);
        nextPosition_cloud.y += Random.Range(0f, 15f);
        LastCloud01.parent = mapParent;
        LastCloud01.localPosition = nextPosition_cloud;
        lastfloor02 = LastCloud01;

        cloudQueue.Enqueue(LastCloud01);
    }

    private void GenerateMonster()
    {
        LastMonster01 = Instantiate(monsters[Random.Range(0, monsters.Length)]);
        // Sits 0.4 above the floor just placed, because Update calls GenerateFloor before this.
        nextPosition_monster.y = nextPosition_floor.y + 0.4f;
        LastMonster01.parent = mapParent;
        LastMonster01.localPosition = nextPosition_monster;
    }

    private void GeneratePrincess()
    {
        LastPrincess01 = Instantiate(princess[Random.Range(0, princess.Length)]);
        nextPosition_princess.y = nextPosition_floor.y + 0.5f;
        LastPrincess01.parent = mapParent;
        LastPrincess01.localPosition = nextPosition_princess;
    }

    private void GenerateGold()
    {
        lastGold01 = Instantiate(golds[Random.Range(0, golds.Length)]);

        // Random x in [-1.6,1.6] and 1.1 above the newest floor. z is kept from the previous gold
        // position.
        nextPositon_gold = new Vector3(Random.Range(-1.6f, 1.6f), nextPosition_floor.y + 1.1f, nextPositon_gold.z);
        lastGold01.parent = mapParent;
        lastGold01.position = nextPositon_gold;
    }

    //销毁地面
    private void DestroyFloor()
    {
        // Dequeue removes the oldest entry, matching the Peek test in Update.
        Destroy(floorQueue.Dequeue().gameObject);
    }

    //销毁云
    private void DestroyCloud()
    {
        Destroy(cloudQueue.Dequeue().gameObject);
    }
}
