/*
 * Builds one row of the achievement list and lets the player claim its reward. The static opener
 * names the row by state and id, then Init fills in the progress, title, reward icon and claim
 * button. Ids up to 21 use the star layout and the others the progress-bar layout, and the row
 * binds to the matching scroll view on AchievementManager.instance, which must already be set.
 * GainReward updates and saves the player info and the achievement, then calls onGain so the owner
 * can refresh.
 */
using UnityEngine;
using System;

public class AchievementChild : GameCtrlBase
{
    private Achievement achievement;
    private Action onGain;

    public static AchievementChild OpenAchievementChild(GameObject _parent, Achievement _achievement, Action _onGain)
    {
        GameObject _obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementChild"));
        // The name is a state digit followed by the id padded to two digits: 0 for claimable, 1
        // for in progress, 2 for claimed. Id 5 when claimable gives "005AchievementChild" and id
        // 12 when claimed gives "212AchievementChild". The names therefore sort claimable first,
        // then in progress, then claimed, each by id. Ids of three or more digits break the fixed
        // width.
        if (_achievement.iscomplete && !_achievement.isgain)
        {
            if(_achievement.id < 10)
            {
                _obj.name = "00" + _achievement.id + "AchievementChild";
            }
            else
            {
                _obj.name = "0" + _achievement.id + "AchievementChild";
            }
        }
        else if(_achievement.iscomplete && _achievement.isgain)
        {
            if (_achievement.id < 10)
            {
                _obj.name = "20" + _achievement.id + "AchievementChild";
            }
            else
            {
                _obj.name = "2" + _achievement.id + "AchievementChild";
            }
        }
        else
        {
            if (_achievement.id < 10)
            {
                _obj.name = "10" + _achievement.id + "AchievementChild";
            }
            else
            {
                _obj.name = "1" + _achievement.id + "AchievementChild";
            }
        }
        AchievementChild _script = _obj.GetComponent<AchievementChild>();
        _script.achievement = _achievement;
        _script.onGain = _onGain;
        _script.Init();
        return _script;
    }

    protected override void Init()
    {
        // Level achievements keep the bar at its full 428 width and show progress as stars
        // instead. Each star whose position is below num is white and the rest are dark blue, so
        // num 2 lights the first two.
        if(achievement.id <= 21)
        {
            this["stars"].target.gameObject.SetActive(true);
            this["progressfg"].Set(428);
            this["progresslabel"].Set(achievement.num + "/" + achievement.totalnum);
            UISprite[] _stars = this["stars"].target.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i].color = i < achievement.num ? Color.white : new Color(0f, 38f / 255f, 99f / 255f);
            }
            this["scroll"].Set(AchievementManager.instance["levelachievements"].target.GetComponent<UIScrollView>());
        }
        else
        {
            // The bar width scales with progress and is computed in float: num 3 of totalnum 10
            // gives 428 * 3 / 10 = 128.4.
            this["progressfg"].Set(428f * achievement.num / achievement.totalnum);
            this["progresslabel"].Set(achievement.num + "/" + achievement.totalnum);
            this["scroll"].Set(AchievementManager.instance["normalachievements"].target.GetComponent<UIScrollView>());
        }
        this["title"].Set(UIManager.instance.playerInfo.language.Equals("中文")? achievement.content_cn : achievement.content_en);
        this["title"].target.GetComponent<UILabel>().color = achievement.isgain ? Color.green : Color.white;

        this["light"].Set(achievement.iscomplete && !achievement.isgain ? true : false);

        // Sp and diamond rewards use fixed sprites forced to 80 by 80. A car reward picks its
        // sprite by rewardid at native size. Any other type leaves the icon as the prefab has it.
        switch (achievement.rewardtype)
        {
            case "sp":
                this["icon"].Set("Virtual_00005_Splited");
                this["icon"].target.GetComponent<UISprite>().width = 80;
                this["icon"].target.GetComponent<UISprite>().height = 80;
                break;
            case "diamond":
                this["icon"].Set("Virtual_00003_Splited");
                this["icon"].target.GetComponent<UISprite>().width = 80;
                this["icon"].target.GetComponent<UISprite>().height = 80;
                break;
            case "car":
                this["icon"].Set("car_soul" + achievement.rewardid);
                this["icon"].target.GetComponent<UISprite>().MakePixelPerfect();
                break;
        }
        this["name"].Set(UIManager.instance.playerInfo.language.Equals("中文") ?achievement.rewardcontent_cn : achievement.rewardcontent_en);

        if(UIManager.instance.playerInfo.language.Equals("中文"))
        {
            this["gainlabel"].Set(!achievement.iscomplete ? "进行中" : achievement.isgain ? "已领取" : "领取");
        }
        else
        {
            this["gainlabel"].Set(!achievement.iscomplete ? "In Progress" : achievement.isgain ? "Gained" : "Gain");
        }
        this["gainbg"].Set(!achievement.iscomplete ? Color.gray : achievement.isgain ? Color.yellow : Color.green);
        // Only a claimable row gets a click handler; every other row is given null.
        this["gainbtn"].Set(achievement.iscomplete && !achievement.isgain ? new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(() => { GainReward(); }) } : null);
        base.Init();
    }

    /// <summary>
    /// Switches the row to the claimed look at once, with the same label, colours and cleared
    /// button handler as a row built as claimed.
    /// </summary>
    public void GainReward()
    {
        achievement.isgain = true;
        this["title"].target.GetComponent<UILabel>().color = Color.green;
        this["light"].target.gameObject.SetActive(false);
        this["gainlabel"].Set(UIManager.instance.playerInfo.language.Equals("中文") ? "已领取" : "Gained");
        this["gainbg"].Set(Color.yellow);
        this["gainbtn"].Set(null);
        // Only sp and diamond rewards change the player info here; a car reward only marks the
        // achievement as gained.
        switch (achievement.rewardtype)
        {
            case "sp":
                // An sp of 999 is left untouched. Otherwise the sum is capped at 99, so 95 + 10
                // gives 99 while 50 + 10 gives 60.
                if (UIManager.instance.playerInfo.sp != 999)
                {
                    UIManager.instance.playerInfo.sp = UIManager.instance.playerInfo.sp + achievement.rewardnum >= 99 ? 99 : UIManager.instance.playerInfo.sp + achievement.rewardnum;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                }
                break;
            case "diamond":
                UIManager.instance.playerInfo.diamond += achievement.rewardnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                break;
        }
        if (UIManager.instance.playerInfo.language.Equals("中文"))
        {
            MessageBoxCtrl.ShowUp(string.Format("恭喜你，获得{0}！", achievement.rewardcontent_cn), null);
        }
        else
        {
            MessageBoxCtrl.ShowUp(string.Format("Congratulations，you got {0}！", achievement.rewardcontent_en), "OK", null);
        }
        GameAudioManager.PlayAudio("ui_window");
        // The achievement is saved after the reward is applied. Then onGain runs, which for rows
        // built by AchievementManager refreshes the top bar; onGain must not be null.
        LocalDataService.UpdateAchievement(achievement);
        onGain();
    }
}
