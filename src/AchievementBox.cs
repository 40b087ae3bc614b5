/*
 * Shows a popup announcing one completed achievement. The static opener spawns the prefab under a
 * parent, hands it the close callback and the achievement, then runs Init. Init plays a sound,
 * raises the static isShow flag until Close, and starts a timed reveal of the box. The button
 * handler sends the player to the achievement panel on the tab that matches the achievement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AchievementBox : GameCtrlBase
{
    public static bool isShow = false;

    private Achievement achievement;

    public static GameObject OpenAchievementBox(GameObject _parent, Action _onClose, Achievement _achievement)
    {
        GameObject _obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementBox"));
        _obj.name = "AchievementBox";
        AchievementBox _script = _obj.GetComponent<AchievementBox>();
        _script.onClose = _onClose;
        _script.achievement = _achievement;
        _script.Init();
        return _obj;
    }

    protected override void Init()
    {
        GameAudioManager.PlayAudio("ui_achievement");
        isShow = true;
        StartCoroutine(UIAnim());
        base.Init();
    }

    /// <summary>
    /// Parts appear in steps: the title at 0.2 s, the content at 0.35 s, and the button and
    /// fireworks at 0.5 s. Each flash spans its label plus a margin, so a 200-wide label gives a
    /// distance of 20 + 100 = 120.
    /// </summary>
    IEnumerator UIAnim()
    {
        yield return new WaitForSeconds(0.2f);
        this["title"].target.gameObject.SetActive(true);
        FlashCtrl.OpenFlash(this["title"].target.gameObject, 20 + this["title"].target.GetComponent<UILabel>().width / 2, 1,FlashCtrl.FlashType.center);
        yield return new WaitForSeconds(0.15f);
        this["content"].target.gameObject.SetActive(true);
        this["content"].target.GetComponent<UILabel>().text = UIManager.instance.playerInfo.language.Equals("中文") ? achievement.content_cn : achievement.content_en;
        FlashCtrl.OpenFlash(this["content"].target.gameObject, 20 + this["content"].target.GetComponent<UILabel>().width / 2, 1, FlashCtrl.FlashType.center);
        yield return new WaitForSeconds(0.15f);
        this["button"].target.gameObject.SetActive(true);
        this["firework"].target.gameObject.SetActive(true);
    }

    public void OpenAchievementUI()
    {
        // Ids up to 21 are level achievements, so the flag opens the panel on the level tab. Any
        // other id lets the panel pick its tab from the queued completions.
        if(achievement.id <= 21)
        {
            AchievementManager.isEnterByButton = true;
        }
        else
        {
            AchievementManager.isEnterByButton = false;
        }
        MainMenuUICtrl.instance.OpenAchievementUI();
        Close();
    }

    public override void Close()
    {
        isShow = false;
        base.Close();
    }
}
