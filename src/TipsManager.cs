/*
 * Shows brief coloured banner messages. Awake loads the prefab once, and each call clones it, pops
 * the background in, fades background and text out over two seconds, then destroys the clone.
 * Every tween uses SetUpdate(true), so it runs on unscaled time and still plays while the game is
 * paused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TipsManager : MonoSingleton<TipsManager> {

    GameObject tipsObj;

    void Awake()
    {
        // Must run before ShowBannerTips, which clones this loaded prefab.
        tipsObj = Resources.Load("ui/tips/Tips") as GameObject;
    }


    /// <summary>
    /// 显示上部提示框
    /// </summary>
    /// <param name="type">0白色 1绿色 -1红色</param>
    public void  ShowBannerTips(string text,int type=-1)
    {
        //播放声音
        AudioController.Play("tipsNo");

        GameObject go = Instantiate(tipsObj);

        Image img = go.transform.Find("bg").GetComponent<Image>();

        Text tips= img.transform.Find("Text").GetComponent<Text>();

        // A zero-length scale to 0 followed by a 0.2 second scale to 1 with OutBack gives an
        // overshooting pop-in.
        img.GetComponent<RectTransform>().DOScale(0, 0f).SetUpdate(true);

        img.GetComponent<RectTransform>().DOScale(1, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);

        // Alpha is forced to 1 before the fade, so each banner starts fully visible.
        img.DOFade(1, 0f).SetUpdate(true);
        img.DOFade(0,2).SetUpdate(true).SetEase(Ease.InCubic);

        // Any type other than 0, 1 or -1, such as 2, leaves the text with the prefab's own colour.
        switch (type)
        { 
            case 0:
                tips.DOColor(Color.white, 0f).SetUpdate(true);
                break;

            case 1:
                tips.DOColor(Color.green, 0f).SetUpdate(true);
                break;

            case -1:
                tips.DOColor(Color.red, 0f).SetUpdate(true);
                break;

        }
        tips.text = text;
        
        // Removed after 2 unscaled seconds, when both fades end.
        tips.DOFade(0, 2).SetUpdate(true).SetEase(Ease.InCubic).OnComplete(() => Destroy(go));

    }



}
