/*
 * Each test drives the game scene through Run, whose string commands call a UI method, wait a
 * number of seconds or tap, and whose returned text holds the log lines, such as the audio plays.
 * The tests then check the hero's body and transforms, UI texts, the Golbal counters and the
 * values written with Save and read back with Saved. Put places a prefab by name at a point.
 * Objects kept from Put are later compared with ==, which in Unity treats a destroyed object as
 * equal to null. The starting state, such as the frog hero, its ten lives and the saved skill
 * levels, comes from the SceneTest setup.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A run of play, driven as the player drives it, and the rules it rests on.
public class PlayTests : SceneTest
{
    /// <summary>
    /// Counts the live objects of type T, so a second copy of a persistent manager left by a scene
    /// reload shows up as 2.
    /// </summary>
    static int Count<T>() where T : Object { return Object.FindObjectsOfType(typeof(T)).Length; }
    /// <summary>
    /// Instantiate names a copy after its prefab plus "(Clone)", so this finds an object spawned at
    /// run time.
    /// </summary>
    static GameObject Clone(string name) { return GameObject.Find(name + "(Clone)"); }
    /// <summary>
    /// The Rigidbody2D is looked up on each access, so it follows whichever hero is current after a
    /// hero change.
    /// </summary>
    static Rigidbody2D Body { get { return Hero.GetComponent<Rigidbody2D>(); } }

    // Holds the hero still at a height, out of the physics' reach.
    static void HoldHeroAt(float y)
    {
        Body.isKinematic = true;
        Hero.transform.position = new Vector3(0, y, 0);
    }

    [Fact]
    public void LaunchMakesSavedDataOnceSpawnsTheSavedHeroAndShowsTheBestScore()
    {
        Assert.Equal(PlayerController.HeroType.frog, Hero.heroType);
        Assert.Equal(10, Saved("skill_fat_level_6").Int);
        // Saved before Launch, so the menu starts up with 7 as its high score.
        Save("highScore", 7);
        Launch();
        Assert.Equal("7", TextAt("LevelUI/HighScoreMain"));
        // ReTurn reloads the level, and the three counts that follow prove that its persistent
        // objects were not duplicated.
        Assert.Contains("[audio] music musicBG01", Run("call LevelUI.ReTurn", "wait 0.1"));
        Assert.Equal(1, Count<RunWithEveryWhere>());
        Assert.Equal(1, Count<DateBase>());
        Assert.Equal(1, Count<AudioController>());
        Assert.Equal("Frog Prince", TextAt("HeroUI/FrogPrice"));
    }

    [Fact]
    public void TextsAreChineseOnAChineseSystem()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The culture must be set before Launch, because the texts are chosen during it, and
        // finally puts it back for the tests that follow.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            Launch();
            Assert.Equal("青蛙王子", TextAt("HeroUI/FrogPrice"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void GameStartTweensTheCurtainAwayAndStartsTheRun()
    {
        // Preset to 4 so the test can see GameStart reset it to 0.
        Golbal.RewardGold = 4;
        Run("call LevelUI.GameStart", "wait 1");
        Assert.True(Golbal.IsGameStart);
        Assert.Equal(0, Golbal.RewardGold);
        // Compared as strings so that ToString's rounding hides small float drift at the end of
        // the tween.
        Assert.Equal(new Vector2(-1180, 363).ToString(), At("LevelUI/ClothTopLeft").GetComponent<RectTransform>().anchoredPosition.ToString());
        Assert.Equal(320, At("LevelUI/ClothTopLeft").eulerAngles.z, 1);
        Assert.Equal(0, At("LevelUI/Logo").localScale.x, 3);
        Assert.Equal(0, At("LevelUI/ClothBG").localScale.y, 3);
    }

    [Fact]
    public void TapMakesTheFrogJumpTwiceBeforeItLands()
    {
        Run("call LevelUI.GameStart", "wait 1");
        Assert.Contains("[audio] play jump", Run("tap"));
        Assert.InRange(Body.velocity.y, 8.5f, 9);
        // The second tap, 0.15 s later and still in the air, gives jump speed again, but a third
        // tap 0.2 s after that logs no jump.
        Run("wait 0.15", "tap");
        Assert.InRange(Body.velocity.y, 8.5f, 9);
        Assert.DoesNotContain("jump", Run("wait 0.2", "tap"));
        Run("wait 2");
        Assert.Equal(5.6f, Hero.transform.position.y, 2);
    }

    [Fact]
    public void HorseWomanJumpsOnceAndHigherAndTheMagicianBlinksUp()
    {
        // Cancel closes the hero panel, and the one-second wait lets the new hero land before the
        // tap.
        Run("call HeroUI.SelectHero horseWoman", "call HeroUI.Cancel", "wait 1", "tap");
        Assert.Equal(PlayerController.HeroType.horseWoman, Hero.heroType);
        Assert.InRange(Body.velocity.y, 11.5f, 12);
        Assert.DoesNotContain("jump", Run("wait 0.1", "tap"));

        // The magician's tap moves it straight to 3.8 rather than giving it speed, its x scale is
        // 0 for a moment, and a second tap during that time does nothing.
        Run("call HeroUI.SelectHero magician", "call HeroUI.Cancel", "wait 1");
        Assert.Contains("[audio] play magicianJump", Run("tap"));
        Assert.Equal(3.8f, Hero.transform.position.y, 2);
        Run("wait 0.05");
        Assert.Equal(0, Hero.transform.localScale.x, 3);
        Assert.DoesNotContain("magicianJump", Run("tap"));
        Run("wait 1");
        Assert.Equal(1, Hero.transform.localScale.x, 3);
        Assert.Equal(3.1f, Hero.transform.position.y, 2);
    }

    [Fact]
    public void HeroAndMonstersWalkAndTurnRoundAtTheScreenEdges()
    {
        GameObject monster = Put("monster_shieldSoldier", 0, 2.9f);
        Run("wait 1.2");
        // A y angle of 180 shows that the hero has turned around after walking into a screen edge.
        Assert.Equal(180, Hero.transform.eulerAngles.y, 1);
        float heroX = Hero.transform.position.x, monsterX = monster.transform.position.x;
        Run("wait 0.1");
        Assert.True(Hero.transform.position.x > heroX);
        Assert.True(monster.transform.position.x < monsterX);
    }

    [Fact]
    public void CameraFollowsTheHerosHeight()
    {
        Run("call LevelUI.GameStart", "tap", "wait 3");
        Assert.Equal(3.1f, Hero.transform.position.y, 2);
        Assert.Equal(3.1f, Camera.main.transform.position.y, 1);
        // Only y follows the hero, while the camera's z stays at -10.
        Assert.Equal(-10, Camera.main.transform.position.z);
    }

    [Fact]
    public void MapGrowsAheadPutsAPrincessOnEveryFiftiethRowAndDropsRowsFarBelow()
    {
        Assert.NotNull(Clone("floor"));
        // Holding the hero at 130 makes the map build rows ahead, to 140 or more, and remove rows
        // below 120.
        HoldHeroAt(130);
        Run("wait 1.5");
        float low = float.MaxValue, high = float.MinValue;
        GameObject princess = null;
        foreach (Collider2D c in Object.FindObjectsOfType(typeof(Collider2D)))
        {
            float y = c.transform.position.y;
            if (c.tag == "floor")
            {
                low = Mathf.Min(low, y);
                high = Mathf.Max(high, y);
            }
            if (c.tag == "princess" && y > 100) princess = c.gameObject;
            // The princess row at about 138 must carry no monster or gold.
            Assert.False((c.tag == "monster" || c.tag == "gold") && y > 137.8f && y < 139);
        }
        Assert.True(low >= 120 && high >= 140);
        Assert.Equal(138, princess.transform.position.y, 2);
    }

    [Fact]
    public void ScoreShowsTheHeightOverThree()
    {
        HoldHeroAt(31);
        Run("wait 0.1");
        // The height of 31 divided by three is 10.33, which shows as "10".
        Assert.Equal("10", TextAt("LevelUI/ScoreText"));
    }

    [Fact]
    public void GoldAndFlowersAddToTheRunAndTheFatSkillTriplesThem()
    {
        Run("wait 1");
        Vector3 p = Hero.transform.position;
        GameObject gold = Put("gold", p.x, p.y);
        Run("wait 0.1");
        Assert.Equal(1, Golbal.RewardGold);
        Assert.True(gold == null);
        Put("flower", Hero.transform.position.x, p.y);
        Run("wait 0.1");
        Assert.Equal(1, Golbal.RewardFlower);
        Hero.IsFatSkill = true;
        Put("gold", Hero.transform.position.x, p.y);
        Run("wait 0.1");
        // With the fat skill, one piece of gold counts 3, so the total goes from 1 to 4.
        Assert.Equal(4, Golbal.RewardGold);
    }

    [Fact]
    public void MonstersWakeWhenSeenAndShootOnlyDuringARun()
    {
        Put("monster_master", 0, 2.9f);
        Run("wait 1");
        // The monster is in view but does not shoot before GameStart.
        Assert.Null(Clone("effect_masterAttack"));
        Run("call LevelUI.GameStart");
        bool shot = false;
        // Polls for up to 16 × 0.5 = 8 s after the start for the first shot.
        for (int i = 0; i < 16 && !shot; i++)
        {
            Run("wait 0.5");
            shot = Clone("effect_masterAttack") != null;
        }
        Assert.True(shot);
    }

    [Fact]
    public void AStompKillsAndPaysWhileSideContactCostsALife()
    {
        // Placed under the hero's feet, the monster is stomped: it pays 1 gold, counts 1 kill and
        // costs no life.
        GameObject below = Put("monster_shieldSoldier", Hero.transform.position.x, 0.5f);
        Run("wait 0.5");
        Assert.True(below == null);
        Assert.Equal(1, Golbal.RewardGold);
        Assert.Equal(1, Golbal.KillsMonster);
        Assert.Equal(10, Hero.Life);

        // At 0.6 the contact counts as side contact and costs one life instead.
        Put("monster_shieldSoldier", Hero.transform.position.x, 0.6f);
        Run("wait 0.1");
        Assert.Equal(9, Hero.Life);

        Hero.IsFatSkill = true;
        Put("monster_shieldSoldier", 0, -1.3f);
        // The hero is held above the monster at -1.3, so the fat skill stomp pays 3 and takes the
        // gold from 1 to 4.
        HoldHeroAt(-0.6f);
        Run("wait 0.1");
        Assert.Equal(4, Golbal.RewardGold);
    }

    [Fact]
    public void HorseWomanKillsFromTheSideOnlyWhenClose()
    {
        Run("call HeroUI.SelectHero horseWoman", "call HeroUI.Cancel", "wait 1");
        Vector3 p = Hero.transform.position;
        GameObject near = Put("monster_shieldSoldier", p.x, p.y);
        Run("wait 0.1");
        Assert.True(near == null);
        Assert.Equal(10, Hero.Life);
        // Placed 0.7 to the side, the monster is too far for the horse woman's side kill, so it
        // costs a life.
        Put("monster_shieldSoldier", Hero.transform.position.x + 0.7f, p.y);
        Run("wait 0.02");
        Assert.Equal(9, Hero.Life);
    }

    [Fact]
    public void AttacksCostALifeAndTheDeadLineRemovesAttacksAndGold()
    {
        Run("wait 1");
        GameObject bomb = Put("effect/effect_throwSoldierAttack", Hero.transform.position.x, Hero.transform.position.y);
        Run("wait 0.02");
        Assert.Equal(9, Hero.Life);
        Assert.True(bomb == null);
        Put("effect/effect_masterAttack", Hero.transform.position.x, Hero.transform.position.y);
        Run("wait 0.02");
        Assert.Equal(8, Hero.Life);

        // The DeadLine is a child of the camera, so it moves with the view.
        Vector3 line = GameObject.Find("Main Camera/DeadLine").transform.position;
        GameObject gold = Put("gold", 2, line.y), attack = Put("effect/effect_masterAttack", -2, line.y);
        Run("wait 0.02");
        Assert.True(gold == null && attack == null);
    }

    [Fact]
    public void LovelyGivesBonusLifeWithACounter()
    {
        Run("wait 1");
        Put("princess_lovely", Hero.transform.position.x, Hero.transform.position.y);
        // The skill is saved after the princess is placed but before the wait in which she is
        // touched.
        Save("skill_lovely", 3);
        Run("wait 0.5");
        // One bonus life, 10 + 1, and the counter shows it. The next hit takes the bonus first, so
        // the counter drops to 0.
        Assert.Equal(11, Hero.Life);
        Assert.Equal("1", TextAt("LevelUI/SkillStateLovelyTimesText"));
        Assert.Equal(1, At("LevelUI/SkillStateLovely").localScale.x, 2);
        Put("monster_shieldSoldier", Hero.transform.position.x, Hero.transform.position.y);
        Run("wait 0.5");
        Assert.Equal(10, Hero.Life);
        Assert.Equal("0", TextAt("LevelUI/SkillStateLovelyTimesText"));

        // Hits taken under the skill don't lessen the next activation.
        Hero.Life = 2;
        Put("monster_shieldSoldier", Hero.transform.position.x, Hero.transform.position.y);
        Run("wait 0.5");
        Hero.Life = 10;
        Put("princess_lovely", Hero.transform.position.x, Hero.transform.position.y);
        Run("wait 0.5");
        Assert.Equal(11, Hero.Life);
        Assert.Equal("1", TextAt("LevelUI/SkillStateLovelyTimesText"));
    }

    [Fact]
    public void SeductiveLiftsTheHeroAndKillsOnTouchForItsTime()
    {
        Run("wait 1");
        Put("princess_seductive", Hero.transform.position.x, Hero.transform.position.y);
        Run("wait 1");
        Assert.True(Body.velocity.y > 24);
        // After one second of the skill, the cooldown image is about three quarters full.
        Assert.InRange(At("LevelUI/SkillStateSeductiveCD").GetComponent<Image>().fillAmount, 0.7f, 0.8f);
        // The monster placed 0.3 above the rising hero dies on touch and costs no life.
        GameObject monster = Put("monster_shieldSoldier", Hero.transform.position.x, Hero.transform.position.y + 0.3f);
        Run("wait 0.05");
        Assert.True(monster == null);
        Assert.Equal(10, Hero.Life);
        Run("wait 1.5");
        Assert.True(Body.velocity.y < 20);
        Run("wait 2.5");
        Assert.Equal(0, At("LevelUI/SkillStateSeductive").localScale.x, 2);
    }

    [Fact]
    public void FatSkillLastsItsTimeAndATouchRestartsIt()
    {
        Run("wait 1");
        Put("princess_fat", Hero.transform.position.x, Hero.transform.position.y);
        Run("wait 3");
        Assert.True(Hero.IsFatSkill);
        // The second touch comes at about 4 s. The skill is still on at 7 s and ends by 9.5 s, 5.5
        // s after the restart.
        Put("princess_fat", Hero.transform.position.x, Hero.transform.position.y);
        Run("wait 3");
        Assert.True(Hero.IsFatSkill);
        Run("wait 2.5");
        Assert.False(Hero.IsFatSkill);
    }

    [Fact]
    public void GameOverSavesTheRunOnceAndShowsIt()
    {
        Run("call LevelUI.GameStart");
        Save("gold", 40);
        Golbal.RewardGold = 5;
        Golbal.RewardFlower = 2;
        // A height of 9.5 gives a score of 3 (9.5 / 3 = 3.17), which becomes the new high score.
        HoldHeroAt(9.5f);
        Run("wait 0.1");
        Hero.Life = 0;
        Assert.Contains("[audio] play dead", Run("wait 0.5"));
        Assert.True(Golbal.IsGameOver);
        // The saved 40 plus the run's 5 gives 45.
        Assert.Equal(45, Saved("gold").Int);
        Assert.Equal(2, Saved("flower").Int);
        Assert.Equal(3, Saved("highScore").Int);
        Assert.Equal("5", TextAt("LevelUI/RwardGold"));
        Assert.Equal("3", TextAt("LevelUI/HighScore"));
        Assert.Equal(1, At("LevelUI/GameOverPanel").localScale.x, 2);
        // A second GameOver call leaves the gold at 45, so the run is added only once.
        Find<LevelManager>().GameOver();
        Assert.Equal(45, Saved("gold").Int);
    }

    [Fact]
    public void FallingIntoTheDeadLineEndsTheRun()
    {
        Run("call LevelUI.GameStart");
        // The hero is held right at the DeadLine's height, so it touches the line.
        HoldHeroAt(GameObject.Find("Main Camera/DeadLine").transform.position.y);
        Run("wait 0.1");
        Assert.True(Golbal.IsGameOver);
    }

    [Fact]
    public void FirstDeathOffersAContinueForAHundredCoins()
    {
        Save("gold", 220);
        Run("call LevelUI.GameStart", "wait 1");
        Hero.Life = 0;
        Run("wait 0.5");
        Assert.False(Golbal.IsGameOver);
        Assert.Equal("Spend 100 coins to continue?", TextAt("LevelUI/BuyLifeText"));
        Assert.Equal(1, At("LevelUI/BuyLifePanel").localScale.x, 2);
        Run("call LevelUI.SubmitBuyLife");
        // 220 minus the 100-coin continue gives 120, and the hero comes back with 1 life and is
        // thrown upward.
        Assert.Equal(120, Saved("gold").Int);
        Assert.Equal(1, Hero.Life);
        Assert.True(Body.velocity.y > 24);
        // The continue is offered only once, so the second death ends the run.
        Hero.Life = 0;
        Run("wait 0.1");
        Assert.True(Golbal.IsGameOver);
    }

    [Fact]
    public void DecliningOrTooFewCoinsEndsTheRun()
    {
        Save("gold", 100);
        Run("call LevelUI.GameStart");
        Hero.Life = 0;
        // Exactly 100 coins is enough for the offer, but closing the panel declines it and the
        // gold stays at 100.
        Run("wait 0.1", "call LevelUI.CloseBuyLifePanel");
        Assert.True(Golbal.IsGameOver);
        Assert.Equal(100, Saved("gold").Int);

        // 99 coins is below the price, so the run ends, the panel stays hidden and its text says
        // why.
        Save("gold", 99);
        Run("call LevelUI.ReStartGame");
        Hero.Life = 0;
        Run("wait 0.1");
        Assert.True(Golbal.IsGameOver);
        Assert.Equal("Not enough coins!", TextAt("LevelUI/BuyLifeText"));
        Assert.Equal(0, At("LevelUI/BuyLifePanel").localScale.x, 2);
    }

    [Fact]
    public void RestartSkipsTheMenuAndReturnShowsIt()
    {
        LevelManager first = Find<LevelManager>();
        Run("call LevelUI.GameStart", "call LevelUI.ReStartGame", "wait 0.1");
        // The restart reloads the scene, so the old LevelManager compares equal to null.
        Assert.True(first == null);
        Assert.True(Golbal.IsGameStart);
        Assert.Null(GameObject.Find("LevelUI/MenuPanel"));
        Run("call LevelUI.ReTurn", "wait 0.1");
        Assert.False(Golbal.IsGameStart);
        Assert.NotNull(GameObject.Find("LevelUI/MenuPanel"));
    }
}
