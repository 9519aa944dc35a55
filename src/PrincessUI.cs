/*
 * Runs the princess upgrade panel: the player holds a button to spend stored flowers on one of
 * three princess skills. Each level reached writes a new skill value into the DateBase store that
 * PlayerController reads. The three give-flower paths share one pattern: a Start call sets a flag
 * and restarts a coroutine, an End call clears the flag, and the coroutine repeats every 0.1
 * seconds while the flag stays set. Progress, level index, per-level values and the flower count
 * all live in the store under string keys and are read again on every step. Panels open and close
 * by scaling with DOTween, and tips hide themselves after one real-time second.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using DG.Tweening;
using System.Collections;

/// <summary>
/// 公主UI面板
/// </summary>
public class PrincessUI : MonoBehaviour
{

    public RectTransform PrincessPanel;


    public Image LovelyImage;
    public Text LovelyInstructionText;
    public Slider LovelyFlowerSlider;


    public Image FatImage;
    public Text FatInstructionText;
    public Slider FatFlowerSlider;

    public Image SeductiveImage;
    public Text SeductiveInstructionText;
    public Slider SeductiveFlowerSlider;


    public RectTransform TipsPanel;
    public Text TipsText;



    public Text FlowerValueText;
    /// <summary>
    /// Copy of the stored flower count used for the label; the coroutines reload it from the store
    /// before spending.
    /// </summary>
    private int flowerValue;
    /// <summary>
    /// True while the matching give button is held; clearing it ends that coroutine's loop.
    /// </summary>
    private bool isGiveLovely;
    private bool isGiveFat;
    private bool isGiveSeductive;

    private GameObject effect_flower;

    public Button AddMoneyBtn;

    void Start()
    {
        // The panel starts collapsed at scale zero and is shown only through OpenPrincessPanel.
        PrincessPanel.localScale = Vector2.zero;
        // Descriptions and sliders are filled from the store before the panel is first opened.
        RefreshLovelyProbility();
        RefreshFatProbility();
        RefreshSeductiveProbility();

        flowerValue = DateBase.db.SelectKey<DateBase.Date>("dates", "flower").Int;
        FlowerValueText.text = flowerValue.ToString();

        effect_flower = Resources.Load("effect/effect_flower") as GameObject;
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public void OpenPrincessPanel()
    {
        // Ease.OutBack overshoots a little before settling at full size. This tween runs on scaled
        // time, unlike the tips.
        PrincessPanel.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    public void ClosePrincessPanel()
    {
        PrincessPanel.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
    }
    #region 给可爱公主送花
    public void GiveFlowerToLovelyStart()
    {
        // Stopping first keeps a single loop running if the start event fires again before the end
        // event.
        isGiveLovely = true;
        StopCoroutine("WaitGiveFlowerToLovely");
        StartCoroutine("WaitGiveFlowerToLovely");
    }
    public void GiveFlowerToLovelyEnd()
    {
        isGiveLovely = false;
    }
    IEnumerator WaitGiveFlowerToLovely()
    {
        
        // While the button is held, one flower is given every 0.1 seconds, re-reading the store
        // each time so the values stay current. Releasing the button clears isGiveLovely and ends the
        // loop.
        while (isGiveLovely)
        {
            int _levelID = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_lovely_level_ID").Int;
            // Level 15 is the cap: at or above it no flower is taken, and the full-level tip is
            // shown on every step.
            if(_levelID< 15)
            {
                flowerValue = DateBase.db.SelectKey<DateBase.Date>("dates", "flower").Int;
                if (flowerValue > 0)
                {
                    int _progress = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_lovely_flower").Int;

                    // A level-up needs progress already at 100 when a flower is given, so from
                    // zero it takes 101 flowers. The first 100 fill the bar, and the next one
                    // raises the level and resets progress to 0; for example, progress 99 becomes
                    // 100, and the following flower moves level 3 to 4.
                    if (_progress >= 100)
                    {
                        _levelID = _levelID + 1;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date() { Name = "skill_lovely_level_ID", Int = _levelID });

                        // The new level's value is read from its per-level key and copied to the
                        // key PlayerController loads in Start.
                        int _levelValue = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_lovely_level_" + _levelID).Int;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_lovely", Int = _levelValue });
                        //重置鲜花数量
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_lovely_flower", Int = 0 });

                    }
                    else
                    {
                        _progress = _progress + 1;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_lovely_flower", Int = _progress });
                    }
                    RefreshLovelyProbility();

                    //扣鲜花
                    flowerValue = flowerValue - 1;
                    // The flower is spent on both branches, including the level-up step; the
                    // field, the label and the store are kept equal.
                    FlowerValueText.text = flowerValue.ToString();
                    DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date() { Name = "flower", Int = flowerValue });

                    // The flower effect spawns at the position of the princess image.
                    Instantiate(effect_flower, LovelyImage.transform.position, Quaternion.Euler(270, 0, 0));
                }
                else
                {
                    // With no flowers, the tip is shown again every 0.1 seconds while the button
                    // is held, and each showing starts its own hide timer.
                    ShowTips_NoFlower();
                }
            }
            else
            {
                ShowTips_FullLevel();
            }
            
            // Uses scaled time, so a time scale of 0 would hold the loop here.
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    #region 给胖公主送花
    public void GiveFlowerToFatStart()
    {
        isGiveFat = true;
        StopCoroutine("WaitGiveFlowerToFat");
        StartCoroutine("WaitGiveFlowerToFat");
    }
    public void GiveFlowerToFatEnd()
    {
        isGiveFat = false;
    }
    IEnumerator WaitGiveFlowerToFat()
    {
        // Same loop as WaitGiveFlowerToLovely, using the skill_fat keys and the fat image.
        while (isGiveFat)
        {
            int _levelID = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_fat_level_ID").Int;
            if (_levelID < 15)
            {
                flowerValue = DateBase.db.SelectKey<DateBase.Date>("dates", "flower").Int;
                if (flowerValue > 0)
                {
                    int _progress = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_fat_flower").Int;

                    if (_progress >= 100)
                    {
                        _levelID = _levelID + 1;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date() { Name = "skill_fat_level_ID", Int = _levelID });

                        int _levelValue = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_fat_level_" + _levelID).Int;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_fat", Int = _levelValue });
                        //重置鲜花数量
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_fat_flower", Int = 0 });

                    }
                    else
                    {
                        _progress = _progress + 1;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_fat_flower", Int = _progress });
                    }
                    RefreshFatProbility();

                    //扣鲜花
                    flowerValue = flowerValue - 1;
                    FlowerValueText.text = flowerValue.ToString();
                    DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date() { Name = "flower", Int = flowerValue });
                    Instantiate(effect_flower, FatImage.transform.position, Quaternion.Euler(270, 0, 0));
                }
                else
                {
                    ShowTips_NoFlower();
                }
            }
            else
            {
                ShowTips_FullLevel();
            }
            
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    #region 给魅惑公主送花
    public void GiveFlowerToSeductiveStart()
    {
        isGiveSeductive = true;
        StopCoroutine("WaitGiveFlowerToSeductive");
        StartCoroutine("WaitGiveFlowerToSeductive");
    }
    public void GiveFlowerToSeductiveEnd()
    {
        isGiveSeductive = false;
    }
    IEnumerator WaitGiveFlowerToSeductive()
    {
        // Same loop again, using the skill_seductive keys and the seductive image.
        while (isGiveSeductive)
        {
            int _levelID = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_seductive_level_ID").Int;
            if (_levelID < 15)
            {
                flowerValue = DateBase.db.SelectKey<DateBase.Date>("dates", "flower").Int;
                if (flowerValue > 0)
                {
                    int _progress = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_seductive_flower").Int;

                    if (_progress >= 100)
                    {
                        _levelID = _levelID + 1;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date() { Name = "skill_seductive_level_ID", Int = _levelID });

                        int _levelValue = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_seductive_level_" + _levelID).Int;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_seductive", Int = _levelValue });
                        //重置鲜花数量
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_seductive_flower", Int = 0 });

                    }
                    else
                    {
                        _progress = _progress + 1;
                        DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date { Name = "skill_seductive_flower", Int = _progress });
                    }
                    RefreshSeductiveProbility();

                    //扣鲜花
                    flowerValue = flowerValue - 1;
                    FlowerValueText.text = flowerValue.ToString();
                    DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date() { Name = "flower", Int = flowerValue });
                    Instantiate(effect_flower, SeductiveImage.transform.position, Quaternion.Euler(270, 0, 0));
                }
                else
                {
                    ShowTips_NoFlower();
                }
            }
            else
            {
                ShowTips_FullLevel();
            }
            
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion




    /// <summary>
    /// 刷新技能说明---可爱公主
    /// </summary>
    private void RefreshLovelyProbility()
    {
        int _progress = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_lovely_flower").Int;
        int _levelID = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_lovely_level_ID").Int;
        // Value of the current level, used in both the maxed text and the in-progress text.
        int _levelValue = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_lovely_level_" + _levelID).Int;

        // At the cap, the slider is forced to 100 and the text takes only the level value.
        if (_levelID >= 15)
        {
            LovelyInstructionText.text = string.Format(LanguageManager.Instance.GetTextValue("公主升级.可爱小公主.满级"), _levelValue);
            LovelyFlowerSlider.value = 100;
        }
        else
        {
            // Placeholder 0 gets the flowers still needed to fill the bar and placeholder 1 the
            // current level value; for example, progress 30 shows 70, and the slider is set to 30.
            LovelyInstructionText.text = string.Format(LanguageManager.Instance.GetTextValue("公主升级.可爱小公主"), 100 - _progress, _levelValue);
            LovelyFlowerSlider.value = _progress;
        }
        
    }

    /// <summary>
    /// 刷新技能说明---胖公主
    /// </summary>
    private void RefreshFatProbility()
    {
        // Same layout as RefreshLovelyProbility, applied to the fat keys and localisation entries.
        int _progress = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_fat_flower").Int;

        int _levelID = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_fat_level_ID").Int;
        int _levelValue = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_fat_level_" + _levelID).Int;

        if (_levelID >= 15)
        {
            FatInstructionText.text = string.Format(LanguageManager.Instance.GetTextValue("公主升级.胖公主.满级"), _levelValue);
            FatFlowerSlider.value = 100;
        }
        else
        {
            FatInstructionText.text = string.Format(LanguageManager.Instance.GetTextValue("公主升级.胖公主"), 100 - _progress, _levelValue);
            FatFlowerSlider.value = _progress;
        }

    }

    /// <summary>
    /// 刷新技能说明---魅惑公主
    /// </summary>
    private void RefreshSeductiveProbility()
    {
        // Same layout again, applied to the seductive keys and localisation entries.
        int _progress = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_seductive_flower").Int;

        int _levelID = DateBase.db.SelectKey<DateBase.Date>("dates", "skill_seductive_level_ID").Int;
        int _levelValue =DateBase.db.SelectKey<DateBase.Date>("dates", "skill_seductive_level_" + _levelID).Int;

        if (_levelID >= 15)
        {
            SeductiveInstructionText.text = string.Format(LanguageManager.Instance.GetTextValue("公主升级.妖媚公主.满级"), _levelValue);
            SeductiveFlowerSlider.value = 100;
        }
        else
        {
            SeductiveInstructionText.text = string.Format(LanguageManager.Instance.GetTextValue("公主升级.妖媚公主"), 100 - _progress, _levelValue);
            SeductiveFlowerSlider.value = _progress;
        }
    }
    

    public void OpenShop()
    {
        // Closes this panel and refreshes the money display before opening the shop through
        // LevelManager.
        ClosePrincessPanel();
        MonoSingleton<LevelManager>.Instance.theMOney.Refresh();
        MonoSingleton<LevelManager>.Instance.theShopUI.OpenShopPanel();
    }

    private void ShowTips_NoFlower()
    {
        TipsText.text = LanguageManager.Instance.GetTextValue("Tips.鲜花不够");

        // SetUpdate(true) runs the tween on unscaled time, so the tip still appears when the time
        // scale is 0.
        TipsPanel.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        StartCoroutine(WaitShowTips());

    } 
    private void ShowTips_FullLevel()
    {
        TipsText.text = LanguageManager.Instance.GetTextValue("Tips.已满级");

        TipsPanel.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        StartCoroutine(WaitShowTips());

    }
    private IEnumerator WaitShowTips()
    {
        // The tip hides after 1 real second, also while the time scale is 0. Repeated tips each
        // start their own hide timer.
        yield return new WaitForSecondsRealtime(1);
        TipsPanel.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
    }
}
