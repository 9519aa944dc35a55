/*
 * Drives the hero-selection panel: shows each hero's dialog, price or ownership, handles the
 * two-step purchase, and records which hero is active. Ownership flags, prices and the chosen hero
 * name are read from and written back to DateBase.db. The UI is then refreshed from those stored
 * values. Buying passes through BuyHorseWoman or BuyMagician, which check funds and remember the
 * pending hero, and then ConfimBuyHero, which spends the gold and saves ownership. Panels are
 * shown and hidden by DOTween scale animations rather than activation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Analytics;
using iBoxDB.LocalServer;
using DG.Tweening;
using System.Collections.Generic;
using SmartLocalization;

public class HeroUI : MonoBehaviour {

    //青蛙英雄
    //青蛙对话
    public RectTransform HeroPanel;
    public RectTransform FrogDialog;
    public Text FrogDialogText;
    public Text FrogPrice;
    public Toggle FrogSelectBtn;
    //菊花骑士对话
    public RectTransform HorseWomanDialog;
    public Text HorseWomanDialogText;
    public Text HorseWomanPrice;
    public Button HorseWomanBuyBtn;
    public Toggle HorseWomanSelectBtn;
    bool IsHorseWomanHave;
    int horseWomanPrice;
    //法师猫
    public RectTransform MagicianDialog;
    public Text MagicianDialogText;
    public Text MagicianPirce;
    public Button MagicianBuyBtn;
    public Toggle MagicianSelectBtn;
    bool IsMagicianHave;
    int magicianPrice;

    //英雄的选择
    public ToggleGroup HeroToggleGroup;
    public RectTransform BuyHeroTipPanel;
    string confimBuyHeroName;

    //提示信息
    public RectTransform TipsPanel;
    public Text TipsText;

    //当前英雄
    string playerName;

    //添加金币免费界面弹出
    public Button AddMoneyBtn;

    // Use this for initialization
    void Start () {
        // Scale zero hides both panels until OpenHeroPanel or a buy request scales them to one.
        HeroPanel.localScale = Vector2.zero;
        BuyHeroTipPanel.localScale = Vector2.zero;
        
        // RefreshHero runs first so unowned heroes' toggles are already removed from the group
        // before RefreshSelect sets toggle states.
        RefreshHero();
        RefreshSelect();
    }

    #region 显示英雄的信息
    //更新英雄的信息
    void RefreshHero()
    {
        //青蛙
        FrogDialogText.text = LanguageManager.Instance.GetTextValue("英雄说话.青蛙王子");
        // Dialog bubbles start hidden; ShowHeroDialog pops them open.
        FrogDialog.localScale = Vector2.zero;
        FrogSelectBtn.group = HeroToggleGroup;
        FrogPrice.text = LanguageManager.Instance.GetTextValue("英雄.青蛙王子");

        //菊花骑士
        IsHorseWomanHave = DateBase.db.SelectKey<DateBase.Date>("dates", "player_horseWoman_isHave").Bool;
        HorseWomanDialogText.text = LanguageManager.Instance.GetTextValue("英雄说话.菊花骑士");
        HorseWomanDialog.localScale = Vector2.zero;
        
        if (IsHorseWomanHave == true)
        {
            // An owned hero shows its select toggle, joined to HeroToggleGroup, and a localized
            // label in place of a price.
            HorseWomanBuyBtn.gameObject.SetActive(false);
            HorseWomanSelectBtn.gameObject.SetActive(true);
            HorseWomanSelectBtn.group = HeroToggleGroup;
            HorseWomanPrice.text = LanguageManager.Instance.GetTextValue("英雄.菊花骑士");
        }
        else
        {
            HorseWomanBuyBtn.gameObject.SetActive(true);

            // The price is loaded only while the hero is unowned. BuyHorseWoman and ConfimBuyHero
            // rely on this value, and they are reachable only while the buy button is showing.
            horseWomanPrice = DateBase.db.SelectKey<DateBase.Date>("dates", "player_horseWoman_price").Int;
            HorseWomanPrice.text = horseWomanPrice.ToString();
            HorseWomanSelectBtn.gameObject.SetActive(false);
            // Taking the hidden toggle out of the group keeps it from taking part in the group's
            // selection.
            HorseWomanSelectBtn.group = null;
        }
        
        //法师猫
        IsMagicianHave = DateBase.db.SelectKey<DateBase.Date>("dates", "player_magician_isHave").Bool;
        MagicianDialogText.text = LanguageManager.Instance.GetTextValue("英雄说话.黑猫法师");
        MagicianDialog.localScale = Vector2.zero;
        
        if (IsMagicianHave == true)
        {
            MagicianBuyBtn.gameObject.SetActive(false);
            MagicianSelectBtn.gameObject.SetActive(true);
            MagicianSelectBtn.group = HeroToggleGroup;
            MagicianPirce.text = LanguageManager.Instance.GetTextValue("英雄.黑猫法师");
        }
        else
        {
            MagicianBuyBtn.gameObject.SetActive(true);

            // Same as the horse-woman branch: read the stored price, show it, and hide the select
            // toggle.
            magicianPrice = DateBase.db.SelectKey<DateBase.Date>("dates", "player_magician_price").Int;
            MagicianPirce.text = magicianPrice.ToString();
            MagicianSelectBtn.gameObject.SetActive(false);
            MagicianSelectBtn.group = null;
        } 
    }
    
    //更新挑选情况
    void RefreshSelect()
    {
        // Clears every toggle first, so only the one matching the stored name ends up on. An
        // unrecognised name leaves all three off.
        FrogSelectBtn.isOn = false;
        HorseWomanSelectBtn.isOn = false;
        MagicianSelectBtn.isOn = false;

        playerName = DateBase.db.SelectKey<DateBase.Date>("dates", "playerName").String;

        // The case strings must match the names SelectHero stores and InputController switches on.
        switch (playerName)
        {
            //青蛙王子
            case "frog":
                FrogSelectBtn.isOn = true;
                break;
            //菊花骑士
            case "horseWoman":
                HorseWomanSelectBtn.isOn = true;
                break;
            //黑猫法师
            case "magician":
                MagicianSelectBtn.isOn = true;
                break;
            default:
                break;
        }
    }
    #endregion

    #region 英雄界面的打开关闭
    //打开英雄界面
    public void OpenHeroPanel()
    {
        // OutBack overshoots slightly before settling at full size over 0.3s.
        HeroPanel.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack);

        // Sends a custom "click" analytics event tagged heroUI.
        Analytics.CustomEvent("click", new Dictionary<string, object>
        {
            {"heroUI", null}
        });
    }

    //打开商店
    public void OpenShop()
    {
        // Shrinks the hero panel before handing over to the shop panel.
        HeroPanel.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
        MonoSingleton<LevelManager>.Instance.theShopUI.OpenShopPanel();
    }
    #endregion

    #region 英雄的切换
    //英雄的挑选
    public void SelectHero(string name)
    {
        // Saves the chosen name to the "playerName" record, then re-syncs the toggles from
        // storage.
        playerName = name;

        DateBase.db.Update<DateBase.Date>("dates",
            new DateBase.Date
            {
                Name = "playerName",
                String = playerName
            });

        RefreshSelect();
    }

    //对话框
    public void ShowHeroDialog(string name)
    {
        switch (name)
        {
            //青蛙王子
            case "frog":
                // Three steps totalling 3.6s: pop in over 0.3s, then a 3s tween from one to one
                // that only keeps the bubble visible, then shrink over 0.3s.
                Sequence frogSequence = DOTween.Sequence();
                frogSequence.Append(FrogDialog.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack));
                frogSequence.Append(FrogDialog.DOScale(Vector2.one, 3f).SetEase(Ease.Linear));
                frogSequence.Append(FrogDialog.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack));
                break;
            //菊花骑士
            case "horseWoman":
                Sequence horseWomanSequence = DOTween.Sequence();
                horseWomanSequence.Append(HorseWomanDialog.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack));
                horseWomanSequence.Append(HorseWomanDialog.DOScale(Vector2.one, 3f).SetEase(Ease.Linear));
                horseWomanSequence.Append(HorseWomanDialog.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack));
                break;
            //黑猫法师
            case "magician":
                Sequence magicianSequence = DOTween.Sequence();
                magicianSequence.Append(MagicianDialog.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack));
                magicianSequence.Append(MagicianDialog.DOScale(Vector2.one, 3f).SetEase(Ease.Linear));
                magicianSequence.Append(MagicianDialog.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack));
                break;
            default:
                break;
        }

        // Logs which hero's dialog was opened under the "heroDialog" key.
        Analytics.CustomEvent("click", new Dictionary<string, object>
        {
            {"heroDialog", name}
        });
}
    #endregion

    #region 菊花骑士和黑猫法师购买
    //购买菊花骑士
    public void BuyHorseWoman()
    {
        //如果可以购买英雄
        if (MonoSingleton<LevelManager>.Instance.theMOney.IsCanBuyGold(horseWomanPrice))
        {
            // Enough gold only opens the confirmation panel. The name stored here tells
            // ConfimBuyHero which hero to buy.
            BuyHeroTipPanel.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack);
            confimBuyHeroName = "horseWoman";
        }
        else
        {
            ShowTips();
        }
    }

    //购买法师猫
    public void BuyMagician()
    {
        // Same flow as BuyHorseWoman, using the magician's stored price.
        if (MonoSingleton<LevelManager>.Instance.theMOney.IsCanBuyGold(magicianPrice))
        {
            BuyHeroTipPanel.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack);
            confimBuyHeroName = "magician";
        }
        else
        {
            ShowTips();
        }
    }

    //确定购买
    public void ConfimBuyHero()
    {
        switch (confimBuyHeroName)
        {
            case "horseWoman":
                // Gold is spent by passing the negated price, so a price of 500 becomes
                // GoldCalculation(-500). Ownership is saved right after.
                MonoSingleton<LevelManager>.Instance.theMOney.GoldCalculation(horseWomanPrice * -1);
                DateBase.db.Update<DateBase.Date>("dates",
                    new DateBase.Date
                    {
                        Name = "player_horseWoman_isHave",
                        Bool = true
                    });
                break;
            case "magician":
                MonoSingleton<LevelManager>.Instance.theMOney.GoldCalculation(magicianPrice * -1);
                DateBase.db.Update<DateBase.Date>("dates",
                    new DateBase.Date
                    {
                        Name = "player_magician_isHave",
                        Bool = true
                    });
                break;
            default:
                break;

        }

        // Closes the confirmation panel. RefreshHero then swaps the buy button for the select
        // toggle.
        BuyHeroTipPanel.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
        RefreshHero();
    }

    //取消购买
    public void CancelBuyHeroTips()
    {
        BuyHeroTipPanel.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
    }
    #endregion

    #region 提示
    void ShowTips()
    {
        TipsText.text = LanguageManager.Instance.GetTextValue("Tips.金币不够");
        // SetUpdate(true) runs this tween on unscaled time, so it still animates when
        // Time.timeScale is changed.
        TipsPanel.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        // The coroutine hides the tip again after one second.
        StartCoroutine(WaitShowTips());
    }

    IEnumerator WaitShowTips()
    {
        yield return new WaitForSeconds(1f);
        TipsPanel.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
    }
    #endregion

    //取消
    public void Cancel()
    {
        // Reloads the scene named "Level".
        Application.LoadLevel("Level");
    }
}
