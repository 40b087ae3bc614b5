/*
 * Shows a paid gift offer for index 1 to 5 and starts its purchase. Init fills in the background,
 * price text and button from PurchaseManager settings. Purchase looks up the product name for the
 * index and passes PurchaseManager a completion callback that runs onPurchase and closes the
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GiftPopup : GameCtrlBase
{
    private int index;
    private Action onPurchase;
    /// <summary>
    /// The list is read at index - 1, so index 1 shows 0.01 and index 5 shows 29; any index outside
    /// 1 to 5 throws on lookup.
    /// </summary>
    private List<float> priceList = new List<float>()
    {
        0.01f,6f,0.1f,10f,29f
    };

    public static GameObject OpenGiftPopup(GameObject parent, int index, Action onPurchase, Action onClose = null)
    {
        GameObject _obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/GiftPopup"));
        _obj.name = "GiftPopup";
        GiftPopup _script = _obj.GetComponent<GiftPopup>();
        _script.index = index;
        _script.onPurchase = onPurchase;
        _script.onClose = onClose;
        _script.Init();
        return _obj;
    }

    protected override void Init()
    {
        this["bg" + index].target.gameObject.SetActive(true);
        this["price"].Set(string.Format("仅需信息费{0}元,\n即可获得", priceList[index - 1]));
        this["pricealpha"].Set(PurchaseManager.priceOpacity / 255f);
        this["closealpha"].Set(PurchaseManager.priceOpacity / 255f);
        this["buttonnormal"].target.gameObject.SetActive(!PurchaseManager.cheatBuy);
        this["buttonlarge"].target.gameObject.SetActive(PurchaseManager.cheatBuy);
        // buttonType 1 and 2 each pick their own label; any other value falls back to the third.
        this["buttonlabel"].Set(PurchaseManager.buttonType == 1 ? "一键购买" : PurchaseManager.buttonType == 2 ? "一键领取" : "一键获得");

        base.Init();
    }

    public void Purchase()
    {
        string _iapName = string.Empty;
        switch (index)
        {
            case 1:
                _iapName = "新手礼包";
                break;
            case 2:
                _iapName = "首冲礼包";
                break;
            case 3:
                _iapName = "升级礼包";
                break;
            case 4:
                _iapName = "道具大礼包";
                break;
            case 5:
                _iapName = "极速大礼包";
                break;
        }
        PurchaseManager.Purchase(_iapName, "1", () =>
        {
            if (onPurchase != null)
            {
                onPurchase();
            }
            // onClose is cleared before Close, so the callback given at open time is not kept once
            // a purchase completes.
            onClose = null;
            Close();
        });
    }
}
