/*
 * Shows and hides the shop panel by scaling it with DOTween. Start collapses it at once with a
 * zero-length tween, OpenShopPanel grows it with an overshooting ease, and CloseShopPanel shrinks
 * it back. BuyIAP only stores the given purchase id in Golbal.YiJiePayID.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 商店ui
/// </summary>
public class ShopUI : MonoBehaviour
{

    public RectTransform ShopPanel;

    public Text BuyGold01Text;
    public Text BuyGOld02Text;

    public Text BuyFlower01Text;
    public Text BuyFlower02Text;
    void Start()
    {
        InitShopPanel();
    }
    //初始化
    private void InitShopPanel()
    {
        ShopPanel.DOScale(0, 0);
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public void OpenShopPanel()
    {
        ShopPanel.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    public void CloseShopPanel()
    {
        ShopPanel.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
    }


    /// <summary>
    /// IAP付费
    /// </summary>
    /// <param name="payID"></param>
    public void BuyIAP(string payID)
    {
        Golbal.YiJiePayID = payID;
    }
}
