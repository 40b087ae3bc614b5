/*
 * Shows a free gift offer whose background is chosen by index, so index 2 activates "bg2". The
 * close control's alpha is PurchaseManager.priceOpacity divided by 255, and cheatBuy shows the
 * large button instead of the normal one. Gain runs onGain, which must be non-null, then closes.
 */
using UnityEngine;
using System;

public class FreeGiftPopup : GameCtrlBase
{
    private int index;
    private Action onGain;

    public static GameObject OpenFreeGiftPopup(GameObject parent, int index, Action onGain)
    {
        GameObject _obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/FreeGiftPopup"));
        _obj.name = "FreeGiftPopup";
        FreeGiftPopup _script = _obj.GetComponent<FreeGiftPopup>();
        _script.index = index;
        _script.onGain = onGain;
        _script.Init();
        return _obj;
    }

    protected override void Init()
    {
        this["bg" + index].target.gameObject.SetActive(true);
        this["closealpha"].Set(PurchaseManager.priceOpacity / 255f);
        this["buttonnormal"].target.gameObject.SetActive(!PurchaseManager.cheatBuy);
        this["buttonlarge"].target.gameObject.SetActive(PurchaseManager.cheatBuy);
        base.Init();
    }

    public void Gain()
    {
        onGain();
        Close();
    }
}
