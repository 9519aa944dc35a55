/*
 * Offers a rewarded video ad through a wobbling button and grants a random reward when the ad
 * plays to the end. The button is shown only while the ad placement is ready, checked every frame.
 * Clicking calls ShowRewardedAd, whose result callback HandleShowResult picks gold or flowers.
 * Each reward path adds currency through LevelManager, spawns an effect, plays a sound, pops open
 * the tips panel and starts WaitFree to close it after a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class UnityADs : MonoBehaviour {

    /// <summary>
    /// Placement ID used both for the readiness check and for showing the ad.
    /// </summary>
    private const string ADID = "rewardedVideo";
    public Button GetFreeMoneyBtn;

    public RectTransform TipsPanel;
    public Text TipsText;

    GameObject effect_other_getLotsGolds;
    GameObject effect_other_getLotsFlowers;

    // Use this for initialization
    void Start () {
       // Effect prefabs are loaded once here and instantiated fresh for each reward.
       effect_other_getLotsGolds= Resources.Load("effect/ui/effect_other_getLotsGolds") as GameObject;
       effect_other_getLotsFlowers = Resources.Load("effect/ui/effect_other_getLotsFlowers") as GameObject;

       InitAnimation();
    }

    void InitAnimation()
    {
        GetFreeMoneyBtn.onClick.AddListener(ShowRewardedAd);
        // Zero duration snaps the button to +8 degrees first, so the looping tween swings it
        // between +8 and -8.
        GetFreeMoneyBtn.transform.DORotate(new Vector3(0, 0, 8f), 0);
        GetFreeMoneyBtn.transform.DORotate(new Vector3(0, 0, -8f), 0.2f).SetEase(Ease.InOutSine).SetLoops(-1,LoopType.Yoyo);
        GetFreeMoneyBtn.transform.DOScaleY(1.5f, 0.2f).SetEase(Ease.InBack).SetLoops(-1,LoopType.Yoyo);
    }

    void Update()
    {
        GetFreeMoneyBtn.gameObject.SetActive(Advertisement.IsReady(ADID));
    }

    void GetFreeGold()
    {
        LevelManager.Instance.theMOney.GoldCalculation(50);
        Instantiate(effect_other_getLotsGolds);
        TipsText.text = "恭喜获得50金币~";

        // SetUpdate(true) lets the panel animate even while the time scale is zero.
        TipsPanel.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        AudioController.Play("gold02");
        StartCoroutine(WaitFree());
    }

    void GetFreeFlower()
    {
        LevelManager.Instance.theMOney.FlowerCalculation(20);
        Instantiate(effect_other_getLotsFlowers);
        TipsText.text = "恭喜获得20鲜花~~";

        TipsPanel.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        AudioController.Play("giveFlower");
        StartCoroutine(WaitFree());
    }

    IEnumerator WaitFree()
    {
        yield return new WaitForSeconds(1f);
        TipsPanel.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
    }

    // Implement a function for showing a rewarded video ad:
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady(ADID))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(ADID, options);
        }
    }

    // Implement HandleShowResult() to give the player a reward if the ad completes:
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Integer Range excludes the upper bound, so it returns 0 or 1: gold and flowers
                // each have even odds.
                if (Random.Range(0, 2) == 0)
                {
                    GetFreeGold();
                }
                else
                {
                    GetFreeFlower();
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
