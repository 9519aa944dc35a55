/*
 * Keeps the gold and flower counts stored in the "dates" table and mirrors them into four UI Text
 * fields. Refresh reads both entries and writes them to the shop, hero and princess panels. The
 * two Calculation methods read the current stored value, apply a signed change, save it and then
 * call Refresh. IsCanBuyGold only compares stored gold with a price.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class Money : MonoSingleton<Money> {

    public Text HeroPanelGOldText;
    public Text PrincessPanelFlowerText;
    public Text ShopPanelGoldText;
    public Text ShopPanelFlowerText;

    /// <summary>
    /// Cached copies of the last values read; every method rereads the table before using them, so
    /// the table stays the source of truth.
    /// </summary>
    int GoldValue;
    int flowerValue;

	void Start () {
        Refresh();
    }

    public void Refresh()
    {
        GoldValue = DateBase.db.SelectKey<DateBase.Date>("dates", "gold").Int;
        ShopPanelGoldText.text = GoldValue.ToString();
        HeroPanelGOldText.text = GoldValue.ToString();

        flowerValue = DateBase.db.SelectKey<DateBase.Date>("dates", "flower").Int;
        ShopPanelFlowerText.text = flowerValue.ToString();
        PrincessPanelFlowerText.text= flowerValue.ToString();
    }
	
    /// <summary>
    /// 计算 value>0 表示增加 else 表示减少
    /// </summary>
    /// <param name="value">金币数量</param>
    public void GoldCalculation(int value)
    {
        GoldValue = DateBase.db.SelectKey<DateBase.Date>("dates", "gold").Int;
        GoldValue += value;
        // Example: stored 30 and value -50 give -20, so nothing is saved and Refresh is skipped.
        if (GoldValue >= 0)
        {
            DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date[]
            {
                new DateBase.Date(){Name="gold",Int= GoldValue }
            });//重新赋值
        }
        else
        {
            return;
        }
        Refresh();
    }

    /// <summary>
    /// 判断是否可以继续购买
    /// </summary>
    public bool IsCanBuyGold(int value)
    {
        GoldValue = DateBase.db.SelectKey<DateBase.Date>("dates", "gold").Int;
        if (GoldValue >=value)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 计算 value>0 表示增加 else 表示减少
    /// </summary>
    public void FlowerCalculation(int value)
    {
        flowerValue = DateBase.db.SelectKey<DateBase.Date>("dates", "flower").Int;
        flowerValue += value;
        if (flowerValue>=0)
        {
            DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date[]
            {
                new DateBase.Date(){Name="flower",Int= flowerValue }
            });//重新赋值
        }
        else
        {
            return;
        }
        Refresh();
    }
}
