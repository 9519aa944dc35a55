/*
 * Drives the player's hero. Update moves it along its local x axis at a fixed speed. Once life
 * reaches zero, it asks LevelManager either to offer a life purchase or, if one was already
 * bought, to end the game. Trigger contacts are dispatched by tag: the hero stomps or is hit by
 * monsters, takes projectile damage, collects gold and flowers, and picks up princesses that start
 * one of three skills. Skill values are loaded from the DateBase store in Start, so Start has to
 * run before any pickup. Skill state lives in bool flags shared by the trigger handler,
 * FixedUpdate and the coroutines, and each skill reports its state to LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 玩家类
/// </summary>
public class PlayerController : MonoBehaviour

{
    /// <summary>
    /// Hero kinds; only horseWoman changes behaviour here, giving a close-range kill on side
    /// contact with a monster.
    /// </summary>
    public enum HeroType
    {
        frog,
        flappy,
        fatPrince,
        horseWoman,
        magician
    }

    //当前英雄类型
    public HeroType heroType;


    //玩家变化
    private Transform theHero;
    /// <summary>
    /// Each read reassigns the backing field to this object's own transform, so a value given
    /// through the setter is replaced on the next get.
    /// </summary>
    public Transform TheHero { get { theHero = this.transform; return theHero; } set { theHero = value; } }
    private Transform v_foot;
    /// <summary>
    /// Each read looks up the direct child named v_foot and stores it in the backing field;
    /// Transform.Find returns null when no such child exists.
    /// </summary>
    public Transform V_foot { get { v_foot = this.transform.Find("v_foot"); return v_foot; } set { v_foot = value; } }

    //存储初始比例
    Vector2 heroScale;

    //英雄移动速度
    private float Speed;
    /// <summary>
    /// Hit points: each ordinary hit subtracts 1 through HealthCalculation, and a lovely pickup
    /// adds its whole count. Update reacts once this is zero or below.
    /// </summary>
    [HideInInspector] public int Life = 10;  //血量

    //计时器
    private int timeLovelySkill;
    /// <summary>
    /// Seconds the seductive skill lasts; WaitSeductive waits this minus 2 before the lift ends,
    /// then 2 more before protection ends.
    /// </summary>
    private int timeSeductiveSkill;
    /// <summary>
    /// Seconds the fat skill lasts, passed to WaitForSeconds in WaitFatSkill.
    /// </summary>
    private int timeFatSkill;
    /// <summary>
    /// Hits left in the current lovely activation. It is reset from timeLovelySkill on each pickup
    /// and sent to LevelManager after each absorbed hit.
    /// </summary>
    private int lovelySkillTimes;

    //技能
    private bool IsLovelySkill;
    /// <summary>
    /// While true, monster contact kills the monster instead of hurting the hero, and projectiles
    /// do no damage; both WaitSeductive and WaitBuyLife set it.
    /// </summary>
    private bool IsSeductiveSkill;
    /// <summary>
    /// True during the first part of a seductive period; while it is set, FixedUpdate forces the
    /// velocity straight up.
    /// </summary>
    private bool IsSeductiveSkillTime;
    /// <summary>
    /// While true, gold and flower pickups count 3 and stomps also show the x3 effect.
    /// </summary>
    [HideInInspector] public bool IsFatSkill;

    /// <summary>
    /// Lets the life-zero response in Update run once only; BuyLife sets it back to true.
    /// </summary>
    [HideInInspector] public bool IsOnce01 = true;
    /// <summary>
    /// Set by BuyLife. Once it is true, the next time life reaches zero ends the game instead of
    /// offering another purchase.
    /// </summary>
    private bool IsBuyLife = false;
    /// <summary>
    /// 粒子
    /// </summary>
    private GameObject effect_eatGold;
    private GameObject effect_getGold01;
    private GameObject effect_hit01;
    private GameObject effect_lovelySKill;
    private GameObject effect_seductiveSkill;
    private GameObject effect_fatSKill;
    private GameObject effect_x3;

    /// <summary>
    /// Live instances of the looping skill effects, parented to the hero so they follow it, and
    /// destroyed when the skill ends or restarts.
    /// </summary>
    private GameObject effectLovelySkill;
    private GameObject effectSeductiveSKill;
    private GameObject effectFatSkill;
    private GameObject effect_explode;

    void Start()
    {

        // Units per second along the hero's local x axis.
        Speed = 3;
        heroScale = TheHero.localScale;

        // Skill values are read once here, so upgrades written by PrincessUI are picked up only
        // when Start runs again.
        timeLovelySkill = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_lovely").Int;
        timeFatSkill = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_fat").Int;
        timeSeductiveSkill = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_seductive").Int;

        // Prefabs loaded by path from a Resources folder; if a path does not exist, Resources.Load
        // returns null and the field stays null.
        effect_eatGold = Resources.Load("effect/effect_eatGold") as GameObject;
        effect_getGold01 = Resources.Load("effect/effect_getGold01") as GameObject;
        effect_hit01 = Resources.Load("effect/effect_hit01") as GameObject;
        effect_lovelySKill = Resources.Load("effect/effect_lovelySkill") as GameObject;
        effect_seductiveSkill = Resources.Load("effect/effect_seductiveSKill") as GameObject;
        effect_fatSKill = Resources.Load("effect/effect_fatSKill") as GameObject;
        effect_x3 = Resources.Load("effect/effect_x3") as GameObject;
        effect_explode = Resources.Load("effect/effect_explode") as GameObject;

    }


    void Update()
    {
        // Translate works in local space by default, so after a corner turns the hero 180 degrees
        // about y, the same negative-x step moves it the other way in the world. At Speed 3 and 60
        // frames per second, each frame moves 0.05 units.
        TheHero.Translate(-1 * Speed * Time.deltaTime, 0, 0);
        // If no life has been bought, this opens the buy-life offer; after BuyLife, it ends the
        // game. Clearing IsOnce01 keeps either call from repeating every frame.
        if(Life<=0 && IsOnce01)
        {
            if (IsBuyLife)
            {
                MonoSingleton<LevelManager>.Instance.GameOver();
            }
            else
            {
                MonoSingleton<LevelManager>.Instance.OpenBuyLife();
            }
            IsOnce01 = false;
        }
    }
    //定时调用物理
    private void FixedUpdate()
    {
        if (IsSeductiveSkillTime)
        {
            // Velocity is overwritten on every physics step, which cancels gravity, so the hero
            // rises at 25 units per second until the flag is cleared.
            TheHero.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 25);
        }
    }
    #region 碰撞
    void OnCollisionEnter2D(Collision2D col)
    {
        switch (col.transform.tag)
        {
            case "monster":
                break;
            case "floor":
                if (v_foot.position.y >= col.transform.position.y && IsFatSkill) //在预制道路上方
                {
                }
                break;
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        switch (col.tag)
        {
            case "corner":
                TheHero.Rotate(0, 180, 0);           //拐角进行变化
                break;

            case "monster":
                // A stomp: if the foot point is at or above the monster's child named v_head, the
                // monster dies whatever skill is active. That is why this test comes before the
                // skill branches.
                if (v_foot.position.y >= col.transform.Find("v_head").position.y) //在头顶上方
                {
                    MonoSingleton<LevelManager>.Instance.MonsterDead(col.gameObject);
                    Instantiate(effect_getGold01, TheHero.position, Quaternion.Euler(270, 0, 0));
                    if (IsFatSkill)
                    {
                        Instantiate(effect_x3, TheHero.position, Quaternion.identity);
                    }
                }
                else if (IsSeductiveSkill) //如果是妖媚技能
                {
                    // With the seductive skill, side contact also kills the monster and costs no
                    // life.
                    MonoSingleton<LevelManager>.Instance.MonsterDead(col.gameObject);
                    Instantiate(effect_getGold01, TheHero.position, Quaternion.Euler(270, 0, 0));
                }
                else if (IsLovelySkill)
                {
                    // With the lovely skill, a hit still costs 1 life, but the pickup added the
                    // skill count to life beforehand. The skill ends only when a hit leaves Life
                    // at 1 or below; for example, Life 2 drops to 1 and the skill and its effect
                    // are removed. In every case the monster dies.
                    HealthCalculation(-1);
                    if(Life <= 1)
                    {
                        IsLovelySkill = false;
                        MonoSingleton<LevelManager>.Instance.SkillStateLovelyDisable();
                        Destroy(effectLovelySkill);
                    }
                    else
                    {
                        // Each absorbed hit also lowers the remaining skill count shown by
                        // LevelManager. This is this activation's count only; timeLovelySkill and
                        // the stored value are not changed.
                        lovelySkillTimes -= 1;
                        MonoSingleton<LevelManager>.Instance.SkillStateLovelyUpdate(lovelySkillTimes);
                    }

                    MonoSingleton<LevelManager>.Instance.MonsterDead(col.gameObject);
                    Instantiate(effect_getGold01, TheHero.position, Quaternion.Euler(270, 0, 0));
                    
                }
                else if (heroType == HeroType.horseWoman) 
                {
                    //计算距离
                    float _dis = 0;
                    // Absolute horizontal distance. Hero at x 5.0 and monster at 5.4 gives 0.4,
                    // which is within 0.6, so the monster dies; a monster at 5.8 gives 0.8 and
                    // costs a life.
                    if (transform.position.x >= col.transform.position.x)
                    {
                        _dis = transform.position.x - col.transform.position.x;
                    }
                    else
                    {
                        _dis = col.transform.position.x - transform.position.x;
                    }
                    Debug.Log(_dis);

                    if (_dis <= 0.6f)
                    {
                        MonoSingleton<LevelManager>.Instance.MonsterDead(col.gameObject);
                        Instantiate(effect_getGold01, TheHero.position, Quaternion.Euler(270, 0, 0));
                    }
                    else
                    {
                        HealthCalculation(-1);
                        Instantiate(effect_hit01, TheHero.position, Quaternion.identity);
                    }
                }
                else
                {
                    // Any other side contact costs 1 life and plays the hit effect; the monster is
                    // left in place.
                    HealthCalculation(-1);
                    Instantiate(effect_hit01, TheHero.position, Quaternion.identity);
                }
                break;
            case "monsterAttack":
                // A projectile with this clone name shakes the camera, is removed and leaves an
                // explosion at its position. The damage handling below runs for every
                // monsterAttack, whatever its name.
                switch (col.name)
                {
                    case "effect_throwSoldierAttack(Clone)":
                        Camera.main.DOShakeRotation(0.2f, 10, 10, 90);
                        Destroy(col.gameObject);
                        Instantiate(effect_explode, col.transform.position, Quaternion.identity);
                        break;
                }
                // The seductive skill makes projectiles harmless, and the lovely skill absorbs
                // them in the same way as monster hits.
                if(IsSeductiveSkill)
                {

                }
                else if(IsLovelySkill)
                {
                    HealthCalculation(-1);

                    if (Life <= 1)
                    {
                        IsLovelySkill = false;
                        MonoSingleton<LevelManager>.Instance.SkillStateLovelyDisable();
                        Destroy(effectLovelySkill);
                    }
                    else
                    {
                        lovelySkillTimes -= 1;
                        MonoSingleton<LevelManager>.Instance.SkillStateLovelyUpdate(lovelySkillTimes);
                    }

                }
                else
                {
                    HealthCalculation(-1);
                    Instantiate(effect_hit01, TheHero.position, Quaternion.identity);
                }
                

                break;
            case "gold":
                // The fat skill triples the pickup; run totals are kept in the Golbal counters.
                if (IsFatSkill)
                {
                    Golbal.RewardGold += 3;
                    Instantiate(effect_x3, TheHero.position, Quaternion.identity);
                }
                else
                {
                    Golbal.RewardGold++;
                }

                Destroy(col.gameObject);
                Instantiate(effect_eatGold, TheHero.position, Quaternion.identity);
                break;

            case "flower":
                if (IsFatSkill)
                {
                    Golbal.RewardFlower += 3;
                    Instantiate(effect_x3, TheHero.position, Quaternion.identity);
                }
                else
                {
                    Golbal.RewardFlower ++;
                }
                Destroy(col.gameObject);
                Instantiate(effect_eatGold, TheHero.position, Quaternion.identity);
                break;

            case "princess":
                // Princess pickups are told apart by the clone name of the spawned prefab.
                switch (col.name)
                {
                    case "princess_lovely(Clone)":
                        AudioController.Play("touchLovely");
                        // A second lovely pickup while the skill is on only plays the sound; the
                        // princess is still destroyed below.
                        if (!IsLovelySkill)
                        {
                            IsLovelySkill = true;
                            lovelySkillTimes = timeLovelySkill;
                            MonoSingleton<LevelManager>.Instance.SkillStateLovelyEnable(timeLovelySkill);
                            HealthCalculation(timeLovelySkill);
                            effectLovelySkill = Instantiate(effect_lovelySKill, TheHero.position, Quaternion.identity);
                            effectLovelySkill.transform.parent = TheHero;
                        }
                        break;
                    case "princess_seductive(Clone)":
                        AudioController.Play("touchSeductive");
                        // A repeat pickup restarts the timer. The running coroutine and any
                        // WaitBuyLife are stopped by name, which stops only coroutines started by
                        // name. Then the old effect is removed and a full period begins.
                        if (IsSeductiveSkill)
                        {
                            StopCoroutine("WaitSeductive");
                            StopCoroutine("WaitBuyLife");
                            Destroy(effectSeductiveSKill);
                            StartCoroutine("WaitSeductive");
                        }
                        else
                        {
                            StartCoroutine("WaitSeductive");
                        }

                        break;
                    case "princess_fat(Clone)":
                        // Same restart pattern, so the fat skill's duration counts from the latest
                        // pickup.
                        if (IsFatSkill)
                        {
                            StopCoroutine("WaitFatSkill");
                            Destroy(effectFatSkill);
                            StartCoroutine("WaitFatSkill");
                        }
                        else
                        {
                            StartCoroutine("WaitFatSkill");
                        }

                        break;
                }

                // Every object with the princess tag is destroyed, including one whose name
                // matches no case.
                Destroy(col.gameObject);
                break;
            case "deadLine":
                // Reaching the death line ends the game at once, without the buy-life offer.
                MonoSingleton<LevelManager>.Instance.GameOver();
                break;
        }
    }
    #endregion

    /// <summary>
    /// 购买生命
    /// </summary>
    public void BuyLife()
    {
        // Revives with 1 life and re-arms the check in Update; because the purchase is recorded,
        // the next death ends the game. WaitBuyLife then gives 3 seconds of seductive protection,
        // the first second with the upward push.
        Life = 1;
        IsOnce01 = true;
        IsBuyLife = true;
        StartCoroutine("WaitBuyLife");
    }
    private IEnumerator WaitBuyLife() //等待
    {
        IsSeductiveSkill = true;
        IsSeductiveSkillTime = true;        
        effectSeductiveSKill = Instantiate(effect_seductiveSkill, TheHero.position, Quaternion.Euler(90, 0, 0));
        effectSeductiveSKill.transform.parent = TheHero;

        // One second of upward push, then 2 more seconds of protection without it.
        yield return new WaitForSeconds(1f);
        IsSeductiveSkillTime = false;

        yield return new WaitForSeconds(2);
        IsSeductiveSkill = false;
        
        Destroy(effectSeductiveSKill);
    }
    //妖媚技能时间计算
    IEnumerator WaitSeductive() //等待
    {
        IsSeductiveSkill = true;
        IsSeductiveSkillTime = true;
        // The shake always lasts 5 seconds, whatever timeSeductiveSkill is.
        Camera.main.DOShakeRotation(5f, 1, 10, 90);

        //持续时间
        MonoSingleton<LevelManager>.Instance.SkillStateSeductiveEnable(timeSeductiveSkill);
        effectSeductiveSKill = Instantiate(effect_seductiveSkill, TheHero.position, Quaternion.Euler(90, 0, 0));
        effectSeductiveSKill.transform.parent = TheHero;

        // A stored value of 6 gives 4 seconds of lift, followed by 2 seconds of protection only.
        yield return new WaitForSeconds(timeSeductiveSkill-2);
        IsSeductiveSkillTime = false;

        yield return new WaitForSeconds(2);
        IsSeductiveSkill = false;

        Destroy(effectSeductiveSKill);
    }

    //胖公主技能时间计算
    IEnumerator WaitFatSkill() //等待

    {
        IsFatSkill = true;
        // LevelManager receives the duration for display. The flag and effect are undone after
        // that many seconds unless a new pickup restarts this coroutine.
        MonoSingleton<LevelManager>.Instance.SkillStateFateEnable(timeFatSkill);
        effectFatSkill = Instantiate(effect_fatSKill, TheHero.position, Quaternion.Euler(270, 0, 0));
        effectFatSkill.transform.parent = TheHero;
        yield return new WaitForSeconds(timeFatSkill);
        IsFatSkill = false;
        Destroy(effectFatSkill);
    }
    //回血或者扣血
    void HealthCalculation(int i)
    {
        // Adds with no upper limit, and negative values deal damage; Life can fall below zero,
        // which Update treats the same as zero.
        Life += i;
    }
}
