/*
 * Checks the Level scene's menu screens by sending typed commands through Run. The commands call
 * named methods, click named objects and advance time with "wait". The tests then read back panel
 * scales, Text contents and values saved in the "dates" table. Each test starts from SceneTest's
 * fresh launch with a new temporary data folder, so gold, flowers and hero state begin unset
 * unless a test writes them with Save first. A panel counts as open or closed when its
 * localScale.x is 1 or 0 after a wait long enough for its tween to end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The hero, princess, shop, money, sound and ad screens, the setup panel, banner tips,
// button sounds and helpers, driven through the player's commands.
public class ScreenTests : SceneTest
{
    [Fact]
    public void HeroPanelOpensShowsADialogAndOpensTheShop()
    {
        // "wait 0.4" lets the opening tweens reach full scale before anything is checked. The
        // horseWoman argument picks which dialog and text appear.
        Run("call HeroUI.OpenHeroPanel", "call HeroUI.ShowHeroDialog horseWoman", "wait 0.4");
        Assert.Equal(1, At("HeroUI/HeroPanel").localScale.x, 3);
        Assert.Equal(1, At("HeroUI/HorseWomanDialog").localScale.x, 3);
        Assert.Equal("The Chrysanthemum Knight rides for flowers and honour!", TextAt("HeroUI/HorseWomanDialogText"));

        // After 3.3 more seconds the dialog has scaled back to 0, so it closes on its own after a
        // timed delay.
        Run("wait 3.3");
        Assert.Equal(0, At("HeroUI/HorseWomanDialog").localScale.x, 3);

        // Opening the shop from the hero panel also shrinks the hero panel, so only one of the two
        // stays shown.
        Run("call HeroUI.OpenShop", "wait 0.4");
        Assert.Equal(0, At("HeroUI/HeroPanel").localScale.x, 3);
        Assert.Equal(1, At("ShopUI/ShopPanel").localScale.x, 3);
    }

    [Fact]
    public void BuyingHorseWomanTakesHerPriceAndUnlocksHer()
    {
        Save("gold", 300);
        // With 300 coins, buying only shows the confirmation panel. Gold stays at 300 until
        // ConfimBuyHero.
        Run("call HeroUI.BuyHorseWoman", "wait 0.4");
        Assert.Equal(1, At("HeroUI/BuyHeroTipPanel").localScale.x, 3);
        Assert.Equal(300, Saved("gold").Int);

        // Confirming takes all 300 and leaves 0. It sets the owned flag, refreshes the hero panel
        // gold text, puts the hero's name in the price label and swaps the buy button for a select
        // button.
        Run("call HeroUI.ConfimBuyHero", "wait 0.4");
        Assert.Equal(0, At("HeroUI/BuyHeroTipPanel").localScale.x, 3);
        Assert.Equal(0, Saved("gold").Int);
        Assert.True(Saved("player_horseWoman_isHave").Bool);
        Assert.Equal("0", TextAt("Money/HeroPanelGOldText"));
        Assert.Equal("Chrysanthemum Knight", TextAt("HeroUI/HorseWomanPrice"));
        Assert.NotNull(GameObject.Find("HeroUI/HorseWomanSelectBtn"));
        Assert.Null(GameObject.Find("HeroUI/HorseWomanBuyBtn"));
    }

    [Fact]
    public void BuyingAHeroIsCancelledOrRefusedWithTooFewCoins()
    {
        Save("gold", 300);
        // Cancelling closes the confirmation with no charge and no ownership.
        Run("call HeroUI.BuyHorseWoman", "wait 0.4", "call HeroUI.CancelBuyHeroTips", "wait 0.4");
        Assert.Equal(0, At("HeroUI/BuyHeroTipPanel").localScale.x, 3);
        Assert.Equal(300, Saved("gold").Int);
        Assert.False(Saved("player_horseWoman_isHave").Bool);

        // With 300 coins the magician purchase is refused before any confirmation. Instead the
        // tips panel opens, and the following wait 1 finds it closed.
        Run("call HeroUI.BuyMagician", "wait 0.4");
        Assert.Equal(0, At("HeroUI/BuyHeroTipPanel").localScale.x, 3);
        Assert.Equal("Not enough coins!", TextAt("HeroUI/TipsText"));
        Assert.Equal(1, At("HeroUI/TipsPanel").localScale.x, 3);
        Run("wait 1");
        Assert.Equal(0, At("HeroUI/TipsPanel").localScale.x, 3);
        Assert.Equal(300, Saved("gold").Int);
        Assert.False(Saved("player_magician_isHave").Bool);
    }

    [Fact]
    public void SelectedHeroIsSavedAndSpawnedAfterCancel()
    {
        // SelectHero saves the name at once and sets the toggles so only the chosen hero is on.
        Run("call HeroUI.SelectHero magician");
        Assert.Equal("magician", Saved("playerName").String);
        Assert.True(Find<HeroUI>().MagicianSelectBtn.isOn);
        Assert.False(Find<HeroUI>().FrogSelectBtn.isOn);

        // The hero object takes its type from the saved name, but only after Cancel and a short
        // wait.
        Run("call HeroUI.Cancel", "wait 0.1");
        Assert.Equal(PlayerController.HeroType.magician, Hero.heroType);
    }

    [Fact]
    public void HoldingGiveFlowerSpendsAFlowerEachTenthOfASecond()
    {
        Save("flower", 10);
        // Trace: one flower is given on press and one at each tenth of a second held, at 0.1, 0.2,
        // 0.3 and 0.4, so 10 becomes 5. The 0.5 s wait after release adds nothing, showing that
        // release stops the giving.
        Run("call PrincessUI.GiveFlowerToLovelyStart", "wait 0.45", "call PrincessUI.GiveFlowerToLovelyEnd", "wait 0.5");
        Assert.Equal(5, Saved("flower").Int);
        Assert.Equal(5, Saved("skill_lovely_flower").Int);
        Assert.Equal(5, Find<PrincessUI>().LovelyFlowerSlider.value, 3);
        Assert.Equal("5", TextAt("PrincessUI/FlowerValueText"));
        // 5 of the 100 flowers needed for the next level are given. "1 bonus lives" is the current
        // lovely skill value.
        Assert.Equal("95 more flowers to the next level. Now: 1 bonus lives.", TextAt("PrincessUI/LovelyInstructionText"));

        // Another princess's button pressed just after the release gives only to her.
        Run("call PrincessUI.GiveFlowerToLovelyStart", "call PrincessUI.GiveFlowerToLovelyEnd", "call PrincessUI.GiveFlowerToFatStart", "wait 0.2", "call PrincessUI.GiveFlowerToFatEnd", "wait 0.3");
        // A press released at once still gives one flower, taking lovely from 5 to 6. The fat hold
        // of 0.2 s gives three, at press, 0.1 and 0.2, and none go to lovely.
        Assert.Equal(6, Saved("skill_lovely_flower").Int);
        Assert.Equal(3, Saved("skill_fat_flower").Int);
    }

    [Fact]
    public void FlowerGivenAtFullProgressRaisesTheLevel()
    {
        Save("flower", 10);
        Save("skill_fat_flower", 100);
        // With progress already at 100, a single flower (10 to 9) raises the level ID to 2 and
        // sets skill_fat to 6. It also resets progress and the slider to 0, so the flower spent on
        // the level does not count toward the next one.
        Run("call PrincessUI.GiveFlowerToFatStart", "wait 0.05", "call PrincessUI.GiveFlowerToFatEnd", "wait 0.2");
        Assert.Equal(9, Saved("flower").Int);
        Assert.Equal(2, Saved("skill_fat_level_ID").Int);
        Assert.Equal(6, Saved("skill_fat").Int);
        Assert.Equal(0, Saved("skill_fat_flower").Int);
        Assert.Equal(0, Find<PrincessUI>().FatFlowerSlider.value, 3);
        Assert.Equal("100 more flowers to the next level. Now: 6 seconds.", TextAt("PrincessUI/FatInstructionText"));
    }

    [Fact]
    public void GivingFlowersTipsWhenNoneLeftOrAtTheTopLevel()
    {
        // With no flowers saved, the hold gives nothing and the tips panel shows, then closes
        // within a second.
        Run("call PrincessUI.GiveFlowerToSeductiveStart", "wait 0.05", "call PrincessUI.GiveFlowerToSeductiveEnd", "wait 0.3");
        Assert.Equal("Not enough flowers!", TextAt("PrincessUI/TipsText"));
        Assert.Equal(1, At("PrincessUI/TipsPanel").localScale.x, 3);
        Assert.Equal(0, Saved("skill_seductive_flower").Int);
        Run("wait 1");
        Assert.Equal(0, At("PrincessUI/TipsPanel").localScale.x, 3);

        Save("flower", 5);
        // Level ID 15 counts as the top, so neither the flower count nor the level changes.
        Save("skill_seductive_level_ID", 15);
        Run("call PrincessUI.GiveFlowerToSeductiveStart", "wait 0.05", "call PrincessUI.GiveFlowerToSeductiveEnd", "wait 0.3");
        Assert.Equal("Already at the top level!", TextAt("PrincessUI/TipsText"));
        Assert.Equal(5, Saved("flower").Int);
        Assert.Equal(15, Saved("skill_seductive_level_ID").Int);
    }

    [Fact]
    public void ShopOpensClosesAndRecordsThePayID()
    {
        Assert.Equal(0, At("ShopUI/ShopPanel").localScale.x, 3);
        Save("gold", 70);
        // Opening the shop from the princess panel closes that panel. The shop scales on z as well
        // as x, and its gold text shows the saved 70.
        Run("call PrincessUI.OpenPrincessPanel", "wait 0.4", "call PrincessUI.OpenShop", "wait 0.4");
        Assert.Equal(0, At("PrincessUI/PrincessPanel").localScale.x, 3);
        Assert.Equal(1, At("ShopUI/ShopPanel").localScale.x, 3);
        Assert.Equal(1, At("ShopUI/ShopPanel").localScale.z, 3);
        Assert.Equal("70", TextAt("Money/ShopPanelGoldText"));

        Run("call ShopUI.CloseShopPanel", "wait 0.4");
        Assert.Equal(0, At("ShopUI/ShopPanel").localScale.x, 3);

        // BuyIAP is checked only for recording the product ID in Golbal.YiJiePayID.
        Run("call ShopUI.BuyIAP gold_pack_02");
        Assert.Equal("gold_pack_02", Golbal.YiJiePayID);
    }

    [Fact]
    public void MoneyAddsAndSpendsButNeverGoesBelowZero()
    {
        // Trace: 80 - 30 = 50 gold, plus 20 flowers. Each change updates both the saved value and
        // every Text that shows it.
        Run("call Money.GoldCalculation 80", "call Money.GoldCalculation -30", "call Money.FlowerCalculation 20");
        Assert.Equal(50, Saved("gold").Int);
        Assert.Equal("50", TextAt("Money/ShopPanelGoldText"));
        Assert.Equal("50", TextAt("Money/HeroPanelGOldText"));
        Assert.Equal(20, Saved("flower").Int);
        Assert.Equal("20", TextAt("Money/ShopPanelFlowerText"));
        Assert.Equal("20", TextAt("PrincessUI/FlowerValueText"));

        Save("gold", 30);
        Save("flower", 10);
        // A spend larger than the balance (31 > 30, 11 > 10) is refused whole, and the saved
        // values stay. Save writes the table directly, so the Texts still show the earlier 50 and
        // 20.
        Run("call Money.GoldCalculation -31", "call Money.FlowerCalculation -11");
        Assert.Equal(30, Saved("gold").Int);
        Assert.Equal(10, Saved("flower").Int);
        Assert.Equal("50", TextAt("Money/ShopPanelGoldText"));
        Assert.Equal("20", TextAt("Money/ShopPanelFlowerText"));

        // Spending exactly the balance is allowed and reaches 0.
        Run("call Money.GoldCalculation -30", "call Money.FlowerCalculation -10");
        Assert.Equal(0, Saved("gold").Int);
        Assert.Equal(0, Saved("flower").Int);
        Assert.Equal("0", TextAt("Money/HeroPanelGOldText"));
        Assert.Equal("0", TextAt("PrincessUI/FlowerValueText"));

        Save("gold", 100);
        // IsCanBuyGold is true when the price equals the saved gold and false one coin above it.
        Assert.True(Find<Money>().IsCanBuyGold(100));
        Assert.False(Find<Money>().IsCanBuyGold(101));
    }

    [Fact]
    public void SoundTogglesSetTheVolumeAndAreRestoredAtLaunch()
    {
        // Audio is checked through the "[audio]" lines printed during the commands, which Run
        // returns.
        string output = Run("click SoundSetup/musicToggle", "click SoundSetup/soundToggle");
        Assert.Contains("[audio] volume Music 0", output);
        Assert.Contains("[audio] volume SFX 0", output);
        Assert.False(Saved("music").Bool);
        Assert.False(Saved("audio").Bool);

        // Launch keeps the same data folder, so the toggles come back off from the saved flags.
        Launch();
        Assert.False(Find<SoundSetup>().musicToggle.isOn);
        Assert.False(Find<SoundSetup>().soundToggle.isOn);
        output = Run("click SoundSetup/musicToggle");
        // The click sound is played at SFX volume 0, because sound is still off when the music
        // toggle is clicked.
        Assert.Contains("[audio] play click (SFX 0)", output);
        Assert.Contains("[audio] volume Music 1", output);
        Assert.True(Saved("music").Bool);
    }

    [Fact]
    public void FreeCoinsAdPaysGoldOrFlowersWithAPopUp()
    {
        int gold = 0, flower = 0;
        for (int i = 0; i < 4; i++)
        {
            // The reward kind is read from the pop-up text, then checked against the running saved
            // totals and the sound played. With Launch's seed of 1, the final assertion needs both
            // kinds to appear in the four runs.
            string output = Run("click UnityADs/GetFreeMoneyBtn", "wait 0.3");
            bool paidGold = TextAt("UnityADs/TipsText") == "恭喜获得50金币~";
            if (paidGold) gold += 50; else flower += 20;
            Assert.Equal(paidGold ? "恭喜获得50金币~" : "恭喜获得20鲜花~~", TextAt("UnityADs/TipsText"));
            Assert.Contains(paidGold ? "[audio] play gold02" : "[audio] play giveFlower", output);
            Assert.Equal(gold, Saved("gold").Int);
            Assert.Equal(flower, Saved("flower").Int);
            Assert.Equal(1, At("UnityADs/TipsPanel").localScale.x, 3);
            // The pop-up is closed again within 1.2 s.
            Run("wait 1.2");
            Assert.Equal(0, At("UnityADs/TipsPanel").localScale.x, 3);
        }
        Assert.True(gold > 0 && flower > 0);
    }

    [Fact]
    public void SetupPanelOpensAndCloses()
    {
        Assert.Equal(0, At("LevelUI/SetupPanel").localScale.x, 3);
        Run("call LevelUI.OpenSetupPanel", "wait 0.4");
        Assert.Equal(1, At("LevelUI/SetupPanel").localScale.x, 3);
        Run("call LevelUI.CloseSetupPanel", "wait 0.4");
        Assert.Equal(0, At("LevelUI/SetupPanel").localScale.x, 3);
    }

    [Fact]
    public void BannerTipShowsColouredTextThatFadesAndGoes()
    {
        // ShowBannerTips is called directly with 1, which gives green text (0, 1, 0).
        Find<TipsManager>().ShowBannerTips("hi", 1);
        Run("wait 1");
        Text text = At("Tips(Clone)/bg/Text").GetComponent<Text>();
        Assert.Equal("hi", text.text);
        Assert.Equal(0, text.color.r, 3);
        Assert.Equal(1, text.color.g, 3);
        Assert.Equal(0, text.color.b, 3);
        // After 1 s the alpha is between 0.8 and 0.95, so the text is partway through fading.
        Assert.InRange(text.color.a, 0.8f, 0.95f);
        Assert.Equal(1, At("Tips(Clone)/bg").localScale.x, 3);
        // The banner object is still present at 1.9 s from its creation and gone by 2.05 s.
        Run("wait 0.9");
        Assert.NotNull(GameObject.Find("Tips(Clone)"));
        Run("wait 0.15");
        Assert.Null(GameObject.Find("Tips(Clone)"));

        // The one-argument command shows red text (r 1, g 0).
        Run("call TipsManager.ShowBannerTips no", "wait 0.1");
        Assert.Equal(1, At("Tips(Clone)/bg/Text").GetComponent<Text>().color.r, 3);
        Assert.Equal(0, At("Tips(Clone)/bg/Text").GetComponent<Text>().color.g, 3);
    }

    [Fact]
    public void PlaySoundPlaysOnClickOrAtStart()
    {
        Assert.Contains("[audio] play click", Run("click SoundSetup/soundToggle"));

        GameObject jingle = new GameObject("Jingle", typeof(RectTransform));
        PlaySound sound = jingle.AddComponent<PlaySound>();
        sound.audioName = "jingle";
        // A start-type PlaySound plays its sound once during the first wait. It does not play
        // again on a click.
        sound.type = PlaySound.Type.start;
        Assert.Contains("[audio] play jingle", Run("wait 0.1"));
        Assert.DoesNotContain("[audio] play jingle", Run("click Jingle"));
    }

    [Fact]
    public void HelpersFindChildrenGetSpritesCheckTypesAndDestroyLater()
    {
        Transform parent = new GameObject("parent").transform;
        Transform child = new GameObject("child").transform;
        child.parent = parent;
        GameObject leaf = new GameObject("leaf");
        leaf.transform.parent = child;
        leaf.SetActive(false);
        // FindChildren searches below the direct children and finds inactive objects. An unknown
        // name gives null.
        Assert.Same(leaf.transform, Golbal.FindChildren(parent, "leaf"));
        Assert.Null(Golbal.FindChildren(parent, "none"));

        // A sprite path with no matching asset still returns a non-null sprite.
        Assert.NotNull(Golbal.GetSprite("ui/hero/missing"));

        Assert.True(Find<Money>().IsSameOrSubclassOf<MonoBehaviour>());
        Assert.False(Find<Money>().IsSameOrSubclassOf<ShopUI>());
        // A null component gives false rather than throwing.
        Assert.False(((Component)null).IsSameOrSubclassOf<Money>());

        GameObject smoke = new GameObject("smoke");
        // DestroyObject removes its object after its time: the object is present at 0.45 s and
        // gone by 0.55 s. Unity's == reports a destroyed object as null.
        smoke.AddComponent<DestroyObject>().time = 0.5f;
        Run("wait 0.45");
        Assert.True(smoke != null);
        Run("wait 0.1");
        Assert.True(smoke == null);
    }
}
