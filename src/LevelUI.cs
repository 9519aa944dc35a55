/*
 * Drives the level canvas: the menu curtain, the game-over, buy-life and setup panels, the score
 * label and the skill icons. Panels are shown and hidden by tweening their scale between zero and
 * one, not by toggling them, and Start puts each one in its initial state based on
 * Golbal.GameState. Button handlers call LevelManager for state changes, and LevelManager calls
 * RefreshScore, GameOver, OpenBuyLifePanel and the skill-icon methods here. Each timed skill icon
 * runs a coroutine that drains a radial fill and then shrinks the icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class LevelUI : MonoBehaviour
{

  //游戏主UI界面
  public RectTransform MenuPanel;
  public RectTransform SetupPanel;
  public Button ShopBtn;
  public Button LeaderBoardBtn;
  public RectTransform AppreviewBtn;

  public RectTransform BuyLifePanel;
  public Text BuyLifeText;

  public RectTransform ClothBG;
  public RectTransform ClothTopLeft;
  public RectTransform ClothTopRight;
  public RectTransform ClothBottomLeft;
  public RectTransform ClothBottomRight;

  public RectTransform Logo;
  public RectTransform StartBtn;

  public Button HeroBtn;

  public RectTransform GameOverPanel;
  public Text HighScoreMain;
  public Text HighScore;
  public Text RewardFlower;
  public Text RwardGold;
  public Text ScoreText;
  public RectTransform SkillStateLovely;
  public Text SkillStateLovelyTimesText;
  public RectTransform SkillStateSeductive;
  public Image SkillStateSeductiveCD;
  public RectTransform SkillStateFat;
  public Image SkillStateFatCD;


  void Start()
  {
    // GameState was set before the last scene load; any other value leaves MenuPanel as the scene
    // saved it.
    switch (Golbal.GameState)
    {
      case "start":
        MenuPanel.gameObject.SetActive(true);
        break;
      case "reStart":
        MenuPanel.gameObject.SetActive(false);
        break;
    }

    Logo.localScale = Vector2.one;
    StartBtn.localScale = Vector2.one;

    // Scale zero hides these panels while they stay active, so later scale tweens can grow them.
    GameOverPanel.localScale = Vector3.zero;
    SetupPanel.localScale = Vector2.zero;

    HighScoreMain.text = DateBase.db.SelectKey<DateBase.Date>("dates", "highScore").Int.ToString();

    SkillStateLovely.localScale = Vector2.zero;
    SkillStateSeductive.localScale = Vector2.zero;
    SkillStateFat.localScale = Vector2.zero;

    BuyLifePanel.localScale = Vector2.zero;
  }


  /// <summary>
  /// ==== 游戏开始
  /// </summary>
  public void GameStart()
  {
    // SetUpdate(true) runs these tweens on unscaled time, so the curtain still opens while
    // Time.timeScale is zero.
    ClothTopLeft.DORotate(new Vector3(0, 0, -40), 1).SetEase(Ease.InBounce).SetUpdate(true);
    ClothTopLeft.DOAnchorPos(new Vector2(-1180, 363), 1, true).SetEase(Ease.InBounce).SetUpdate(true);
    ClothBottomLeft.DOAnchorPos(new Vector2(-720, 777), 0.7f).SetEase(Ease.InBounce).SetUpdate(true);
    ClothTopRight.DORotate(new Vector3(0, 0, 40), 1).SetEase(Ease.InBounce).SetUpdate(true);
    ClothTopRight.DOAnchorPos(new Vector2(1180, 363), 1, true).SetEase(Ease.InBounce).SetUpdate(true);
    ClothBottomRight.DOAnchorPos(new Vector2(720, 777), 0.7f).SetEase(Ease.InBounce).SetUpdate(true);

    // The cloth background slides up and flattens to zero height together over 0.6 s.
    ClothBG.DOAnchorPos(new Vector2(0, 2000), 0.6f, true).SetEase(Ease.InBounce).SetUpdate(true);
    ClothBG.DOScale(new Vector3(1, 0, 1), 0.6f).SetEase(Ease.InBack).SetUpdate(true);

    Logo.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack).SetUpdate(true);
    StartBtn.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack).SetUpdate(true);
    // The state reset runs as the animation starts, not after it finishes.
    MonoSingleton<LevelManager>.Instance.GameStart();


  }

  /// <summary>
  /// ==== 游戏重玩
  /// </summary>
  public void ReStartGame()
  {
    // The scene load completes at the end of the frame, so the next call still runs on this
    // scene's LevelManager. It sets the GameState that the reloaded LevelUI.Start reads.
    Application.LoadLevel("Level");

    MonoSingleton<LevelManager>.Instance.GameReStart();
  }

  /// <summary>
  /// ==== 回首页
  /// </summary>
  public void ReTurn()
  {
    // Same order as ReStartGame; GameReturn's "start" state makes the reloaded menu visible.
    Application.LoadLevel("Level");

    MonoSingleton<LevelManager>.Instance.GameReturn();
  }

  /// <summary>
  /// ==== 游戏结束
  /// </summary>
  public void GameOver()
  {
    GameOverPanel.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetUpdate(true);

    // The HighScore label shows this round's score.
    HighScore.text = Golbal.Score.ToString();
    RewardFlower.text = Golbal.RewardFlower.ToString();
    RwardGold.text = Golbal.RewardGold.ToString();

    //----------------------设置最高分
    int highScore = DateBase.db.SelectKey<DateBase.Date>("dates", "highScore").Int;
    // The stored high score is replaced only when it is strictly beaten: a stored 40 and a score
    // of 40 leave it unchanged.
    if (highScore < Golbal.Score)
    {
      DateBase.db.Update("dates", new DateBase.Date { Name = "highScore", Int = Golbal.Score });
      highScore = Golbal.Score;
    }

  }



  /// <summary>
  /// ==== 打开购买GOLD继续游戏面板
  /// </summary>
  public void OpenBuyLifePanel()
  {
    // Continuing costs 100 gold, checked through Money.
    if (MonoSingleton<LevelManager>.Instance.theMOney.IsCanBuyGold(100))
    {
      // The localized template gets 100 for its first placeholder.
      BuyLifeText.text = String.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Tips.花费金币继续"), 100);
      BuyLifePanel.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetUpdate(true);
    }
    else
    {
      BuyLifeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tips.金币不够");
      // When the player can't afford it, the panel stays hidden and the round ends at once.
      MonoSingleton<LevelManager>.Instance.GameOver();
    }

    //---------------------音效
    AudioController.Play("buyLife");
  }

  /// <summary>
  /// ==== 购买GOLD继续游戏面板 关闭
  /// </summary>
  public void CloseBuyLifePanel()
  {
    BuyLifePanel.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
    // Declining the offer ends the round.
    MonoSingleton<LevelManager>.Instance.GameOver();
  }

  /// <summary>
  /// ==== 购买GOLD继续游戏面板 确认
  /// </summary>
  public void SubmitBuyLife()
  {
    // Checks again before charging, so GoldCalculation(-100) runs only with enough gold; otherwise
    // nothing happens and the panel stays open.
    if (MonoSingleton<LevelManager>.Instance.theMOney.IsCanBuyGold(100))
    {
      MonoSingleton<LevelManager>.Instance.theMOney.GoldCalculation(-100);
      BuyLifePanel.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
      MonoSingleton<LevelManager>.Instance.BuyLife();
    }
    else
    {

    }
  }





  // ==== 打开LeaderBoard
  public void OpenLeaderBoard()
  {

  }

  // ==== 打开设置面板
  public void OpenSetupPanel()
  {
    // Without SetUpdate(true), this tween follows Time.timeScale.
    SetupPanel.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack);
  }

  // ==== 关闭设置面板
  public void CloseSetupPanel()
  {
    SetupPanel.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
  }

  // ==== 打开评论APP
  public void OpenAPPReview()
  {
  }

  // ==== 刷新得分
  public void RefreshScore()
  {
    // LevelManager.Update calls this every fifth frame.
    ScoreText.text = Golbal.Score.ToString();

  }

  // ==== 周星星技能对应的图标
  public void SkillStateLovelyEnable(int times)
  {
    // times is the remaining use count shown on the icon.
    SkillStateLovelyTimesText.text = times.ToString();
    SkillStateLovely.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBounce);
  }

  // ==== 周星星技能对应的图标,技能次数刷新
  public void SkillStateLovelyUpdate(int times)
  {
    SkillStateLovelyTimesText.text = times.ToString();
  }

  // ==== 周星星技能对应的图标
  public void SkillStateLovelyDisable()
  {
    SkillStateLovely.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBounce);
  }

  // ==== 马云技能对应的图标
  public void SkillStateSeductiveEnable(float time)
  {
    // Stopping by name before starting restarts the countdown when the skill fires again. A
    // coroutine started by string can only be stopped by that same name.
    StopCoroutine("WaitSkillStateSeductiveEnable");
    StartCoroutine("WaitSkillStateSeductiveEnable", time);
  }

  // ==== 马云技能对应的图标
  IEnumerator WaitSkillStateSeductiveEnable(float time)
  {
    SkillStateSeductive.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBounce);
    SkillStateSeductiveCD.fillAmount = 1;
    // i counts down from time by each frame's duration, and the fill is i/time: with time 5 the
    // bar is half full after about 2.5 s. The loop ends once i drops below zero, and then the icon
    // shrinks.
    for (float i = time; i >= 0; i -= Time.deltaTime)
    {
      yield return 0;
      SkillStateSeductiveCD.fillAmount = i / time;
    }
    SkillStateSeductive.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBounce);
  }


  // ==== 命运技能对应的图标
  public void SkillStateFateEnable(float time)
  {
    // Uses the same restart-by-name rule as the Seductive icon.
    StopCoroutine("WaitSkillStateFateEnable");
    StartCoroutine("WaitSkillStateFateEnable", time);
  }

  // ==== 命运技能对应的图标
  IEnumerator WaitSkillStateFateEnable(float time)
  {
    SkillStateFat.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBounce);
    SkillStateFatCD.fillAmount = 1;
    // Same countdown as WaitSkillStateSeductiveEnable, here driving SkillStateFatCD.
    for (float i = time; i >= 0; i -= Time.deltaTime)
    {
      yield return 0;
      SkillStateFatCD.fillAmount = i / time;
    }
    SkillStateFat.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBounce);
  }
}
