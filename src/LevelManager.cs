/*
 * Spawns the chosen hero, finds the scene's player controller, UI, money and Game Center objects,
 * and drives the round state. LevelUI buttons call GameStart, GameReStart or GameReturn, which
 * reset the shared Golbal counters and send an analytics event. During play, Score follows the
 * hero's height. OpenBuyLife hands control to LevelUI, which leads either to BuyLife or to
 * GameOver, and GameOver adds the round's gold and flower rewards to the stored totals. The score
 * and skill methods only forward to LevelUI, so callers need no UI reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;


public class LevelManager : MonoSingleton<LevelManager>
{


  [HideInInspector]
  public PlayerController thePlayerController;
  [HideInInspector]
  public Money theMOney;
  [HideInInspector]
  public ShopUI theShopUI;
  [HideInInspector]
  public LevelUI theLevelUI;
  [HideInInspector]
  public IOS_GameCenter theIOSGameCenter;

  [HideInInspector]
  public Transform TheHero;
  [HideInInspector]
  public Transform TheHero_V_foot;

  public Transform HeroFrog;
  public Transform HeroMagician;
  public Transform HeroHorseWoman;

  /// <summary>
  /// Spawn point for the hero prefab, in world units.
  /// </summary>
  private Vector2 heroInitPos = new Vector2(0, 1.5f);

  bool isOnce01 = true;

  void Awake()
  {
    // Picks the prefab from the stored playerName; a value that matches none of the three cases
    // leaves TheHero null.
    switch (DateBase.db.SelectKey<DateBase.Date>("dates", "playerName").String)
    {
      case "frog":
        TheHero = Instantiate(HeroFrog, heroInitPos, Quaternion.identity);
        break;
      case "magician":
        TheHero = Instantiate(HeroMagician, heroInitPos, Quaternion.identity);
        break;
      case "horseWoman":
        TheHero = Instantiate(HeroHorseWoman, heroInitPos, Quaternion.identity);
        break;
    }

    thePlayerController = FindObjectOfType<PlayerController>();
    theLevelUI = FindObjectOfType<LevelUI>();
    theMOney = FindObjectOfType<Money>();
    theShopUI = FindObjectOfType<ShopUI>();
    theIOSGameCenter = FindObjectOfType<IOS_GameCenter>();

    // Needs a PlayerController in the scene; if the lookup found none, this dereference throws.
    TheHero_V_foot = thePlayerController.V_foot;
  }

  void Start()
  {
    // Any Chinese system language switches localization to zh-CN; other languages keep the
    // localization default.
    if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
    {
      SmartLocalization.LanguageManager.Instance.ChangeLanguage("zh-CN");
    }

    //-----------------------音效
    AudioController.PlayMusic("musicBG01", Camera.main.transform, 1, 0, 0);
  }

  void Update()
  {
    // Runs every fifth frame rather than each frame. Score is the controller's hero height divided
    // by 3 and truncated toward zero: y = 10.5 gives 3, y = -4 gives -1.
    if (Time.frameCount % 5 == 0)
    {
      Golbal.Score = (int)(thePlayerController.TheHero.position.y / 3);
      theLevelUI.RefreshScore();
    }

  }

  // 游戏开始 0.点开始 1.点重玩
  public void GameStart()
  {
    Golbal.IsGameStart = true;
    Golbal.IsGameOver = false;
    // LevelUI.Start reads GameState after a scene load; "start" makes it show the menu.
    Golbal.GameState = "start";

    Golbal.Score = 0;
    Golbal.RewardGold = 0;
    Golbal.RewardFlower = 0;
    Golbal.KillsMonster = 0;

    Analytics.CustomEvent("game", new Dictionary<string, object>() { { "start", null } });

  }

  // 游戏重开
  public void GameReStart()
  {
    Golbal.IsGameStart = true;
    Golbal.IsGameOver = false;
    // "reStart" makes the next LevelUI.Start hide the menu, so play resumes without it.
    Golbal.GameState = "reStart";

    Golbal.Score = 0;
    Golbal.RewardGold = 0;
    Golbal.RewardFlower = 0;
    Golbal.KillsMonster = 0;

    Analytics.CustomEvent("game", new Dictionary<string, object>() { { "restart", null } });
  }

  // 返回首页
  public void GameReturn()
  {
    // IsGameStart stays false, so the reloaded scene waits on the menu.
    Golbal.IsGameStart = false;
    Golbal.IsGameOver = false;
    Golbal.GameState = "start";

    Golbal.Score = 0;
    Golbal.RewardGold = 0;
    Golbal.RewardFlower = 0;
    Golbal.KillsMonster = 0;

    Analytics.CustomEvent("game", new Dictionary<string, object>() { { "return", null } });
  }

  // 游戏结束
  public void GameOver()
  {
    // Keeps rewards from being banked twice; nothing shown sets isOnce01 back to true, so this
    // body runs once per LevelManager instance.
    if (isOnce01)
    {
      Golbal.IsGameStart = false;
      Golbal.IsGameOver = true;

      //--------------------------------金币修改
      int diffGold = Golbal.RewardGold;
      // Read-modify-write of the stored total: a stored 50 plus 7 earned this round saves 57.
      int goldResult = DateBase.db.SelectKey<DateBase.Date>("dates", "gold").Int;
      DateBase.db.Update("dates", new DateBase.Date { Name = "gold", Int = goldResult + diffGold });

      //--------------------------------红包修改
      int diffFlower = Golbal.RewardFlower;
      int flowerResult = DateBase.db.SelectKey<DateBase.Date>("dates", "flower").Int;
      DateBase.db.Update("dates", new DateBase.Date { Name = "flower", Int = flowerResult + diffFlower });


      // LevelUI.GameOver also compares Score with the stored high score.
      theLevelUI.GameOver();
      AudioController.Play("dead");

      isOnce01 = false;

      // Sent after the stored totals are updated, with this round's values.
      Analytics.CustomEvent("gameOver", new Dictionary<string, object> {
        { "score", Golbal.Score },
        { "gold", Golbal.RewardGold },
        { "flower", Golbal.RewardFlower }
      });
    }
  }


  /// 开启使用金币继续游戏
  public void OpenBuyLife()
  {
    // LevelUI decides here: with at least 100 gold it shows the panel, otherwise it calls GameOver
    // directly.
    theLevelUI.OpenBuyLifePanel();
  }

  /// 使用金币继续游戏
  public void BuyLife()
  {
    // Restores the running flags, so logic gated on Golbal.IsGameStart, such as monster attacks,
    // resumes.
    Golbal.IsGameStart = true;
    Golbal.IsGameOver = false;

    thePlayerController.BuyLife();
  }


  // ====在场景上的Label上刷SCORE数
  public void RefreshScore()
  {
    theLevelUI.RefreshScore();
  }


  // ==== 激活技能图标
  public void SkillStateLovelyEnable(int times)
  {
    theLevelUI.SkillStateLovelyEnable(times);
  }

  // ==== 刷新技能图标
  public void SkillStateLovelyUpdate(int times)
  {
    theLevelUI.SkillStateLovelyUpdate(times);
  }

  // ==== 关闭技能图标
  public void SkillStateLovelyDisable()
  {
    theLevelUI.SkillStateLovelyDisable();
  }

  // ==== 激活技能图标
  public void SkillStateSeductiveEnable(float time)
  {
    theLevelUI.SkillStateSeductiveEnable(time);
  }
  // ==== 激活技能图标
  public void SkillStateFateEnable(float time)
  {
    theLevelUI.SkillStateFateEnable(time);
  }


  // ==== 收到消灭怪
  public void MonsterDead(GameObject monster)
  {
    // Takes the same path as a hero-attack hit: reward, death effect and destroy. The object must
    // carry a MonsterController.
    monster.GetComponent<MonsterController>().MonsterDead();
  }

}
