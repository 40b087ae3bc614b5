/*
 * Builds and runs the end-of-race result panel. OpenMainGameResultUI creates the panel, hands it
 * the SettlementData, then calls Init. Init fills labels from RaceManager's static race flags,
 * pays the win bonus, closes the in-game UI, notifies the Android activity and starts the
 * UIProcess coroutine. UIProcess lights the earned stars one after another, then calls SaveData to
 * write money, diamonds, best stars, best time, level unlocks and achievements through
 * LocalDataService. It then enables the resume and restart buttons, which call BackToMenu or
 * ReloadLevel.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MainGameResultUICtrl : GameCtrlBase
{
    public static MainGameResultUICtrl instance = null;
    /// <summary>
    /// Must be assigned before Init runs, because InitData and SaveData read its playerinfo,
    /// stMapInfo and dyMapInfo.
    /// </summary>
    public SettlementData settlementData;   //结算实例
    public static int count;
    /// <summary>
    /// Best star count (0–3) from RaceManager's target flags. It sets how long UIProcess waits and
    /// what SaveData records.
    /// </summary>
    int star = 0;
    /// <summary>
    /// Counts the stars shown so far. UpdateStar increments it, and CheckTarget2 and CheckTarget3
    /// use it to see whether the previous star was lit.
    /// </summary>
    int tempstar = 0;
    /// <summary>
    /// Diamonds SaveData adds: 20 on a win, 0 on a loss.
    /// </summary>
    int diamond = 20;

    //创建生成结算画面
    public static GameObject OpenMainGameResultUI(GameObject parent, SettlementData _settlementData)
    {
        var ui = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/MainGameResultUIPanel"));
        ui.name = "MainGameResultUIPanel";
        // settlementData is assigned before Init because InitData reads it right away.
        MainGameResultUICtrl mainGameResultUICtrl = ui.GetComponent<MainGameResultUICtrl>();
        mainGameResultUICtrl.settlementData = _settlementData;
        mainGameResultUICtrl.Init();
        return ui;
    }

    protected override void Init()
    {
        instance = this;
        count = 0;
        InitData();
        if (RaceManager.target)
        {
            // This bonus is saved here at once. SaveData later adds the race reward and the
            // diamond field on top.
            settlementData.playerinfo.money += 200;  //过关奖励
            settlementData.playerinfo.diamond += 20;  //过关奖励
            LocalDataService.UpdatePlayerInfo(settlementData.playerinfo);
            MessageBoxCtrl.ShowUp("过关额外奖励200金币20钻石!", "领取", null);
        }
        StartCoroutine(UIProcess());
        MainGameUICtrl.instance.Close();
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("GameFinish");
            }
        }
        base.Init();
    }

    //初始化显示信息,变量
    void InitData()
    {
        // WaitForSeconds uses scaled time, so a paused timeScale of 0 would stop every coroutine
        // on this panel.
        Time.timeScale = 1;
        this["title1"].Set(RaceManager.target ? "比赛获胜" : "比赛失败");
        this["title2"].Set(RaceManager.target ? "比赛获胜" : "比赛失败");
        this["restarticon"].Set(0.25f);
        if (RaceManager.target)
        {
            this["passtime"].Set(Tools.ParseTimeToString((int)(RaceManager.totalTime * 1000)));
            this["reward"].Set(settlementData.stMapInfo.rewardmoney + RaceManager.coin);
            // On a win, resume and restart stay disabled until UIProcess has called SaveData.
            this["resume"].Set(false);
            this["restart"].Set(false);
            diamond = 20;
        }
        else
        {
            this["passtime"].Set("--:--:--");
            this["reward"].Set(RaceManager.coin);
            this["diamond"].target.gameObject.SetActive(false);
            diamond = 0;
            // Zeroing this means SaveData credits only the collected coins on a loss.
            settlementData.stMapInfo.rewardmoney = 0;
        }
        if (settlementData.stMapInfo.type.Equals("KnockOut"))
        {
            this["target1"].Set(settlementData.stMapInfo.target1_cn);
            this["target2"].Set(settlementData.stMapInfo.target2_cn);
            this["target3"].Set(settlementData.stMapInfo.target3_cn);
        }
        else
        {
            // Non-KnockOut maps show their targets as times, so each label gets a time prefix and
            // a line break.
            this["target1"].Set("时间\n" + settlementData.stMapInfo.target1_cn);
            this["target2"].Set("时间\n" + settlementData.stMapInfo.target2_cn);
            this["target3"].Set("时间\n" + settlementData.stMapInfo.target3_cn);
        }
    }

    //游戏画面UI动画
    IEnumerator UIProcess()
    {
        // The highest target reached decides the count, so target3 alone gives 3 even if target1
        // is false.
        if (RaceManager.target3)  //达成三个动画效果标准,根据效果标准数调整时间
        {
            star = 3;
        }
        else if (RaceManager.target2)
        {
            star = 2;
        }
        else if (RaceManager.target1)
        {
            star = 1;
        }
        yield return new WaitForSeconds(1f);
        if (RaceManager.target)  //挑战达成动画
        {
            StartCoroutine(UpdateTargets());
        }


        // Waits 0.5 s per star so the star animations can play before saving. With 0 stars it
        // saves right after the 1 s pause.
        if (star == 1)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else if (star == 2)
        {
            yield return new WaitForSeconds(1.0f);
        }
        else if (star == 3)
        {
            yield return new WaitForSeconds(1.5f);
        }

        SaveData();
        this["resume"].Set(true);
        this["restart"].Set(true);
        this["restarticon"].Set(1.0f);
    }

    //挑战目标达成动画
    IEnumerator UpdateTargets()
    {
        // Checks start 0.75 s apart, and each waits 0.35 s, so stars light at about 0.35, 1.1 and
        // 1.85 s after this starts.
        StartCoroutine(CheckTarget1());
        yield return new WaitForSeconds(0.75f);  //小于feedback时间
        StartCoroutine(CheckTarget2());
        yield return new WaitForSeconds(0.75f);
        StartCoroutine(CheckTarget3());
    }

    //挑战目标达成1动画
    IEnumerator CheckTarget1()
    {
        yield return new WaitForSeconds(0.35f);  //动画时间同feedback
        if (RaceManager.target1)
        {
            StartCoroutine(UpdateStar(tempstar));
            settlementData.dyMapInfo.target0 = true;
        }
    }

    //挑战目标达成2动画
    IEnumerator CheckTarget2()
    {
        // Star 2 lights only if star 1 was lit 0.4 s earlier. A target2 without target1 shows no
        // star.
        if (tempstar != 1)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.35f);
        if (RaceManager.target2)
        {
            StartCoroutine(UpdateStar(tempstar));
            settlementData.dyMapInfo.target1 = true;
        }
    }

    //挑战目标达成3动画
    IEnumerator CheckTarget3()
    {
        if (tempstar != 2)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.35f);
        if (RaceManager.target3)
        {
            StartCoroutine(UpdateStar(tempstar));
            settlementData.dyMapInfo.target2 = true;
        }
    }

    //挑战目标达成特效
    IEnumerator UpdateStar(int num)
    {
        tempstar++;
        this["star" + tempstar.ToString()].target.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.35f);
        // num is tempstar before the increment, so num 0 lights star1 and colours target1label.
        this["target" + (num + 1).ToString() + "label"].Set(Color.yellow);
        GameAudioManager.PlayAudio("game_count_down");
    }

    //保存本地数据
    public void SaveData()
    {
        settlementData.playerinfo.money += settlementData.stMapInfo.rewardmoney + RaceManager.coin;
        settlementData.playerinfo.diamond += diamond;

        // Stars and achievements change only when this run beats the stored best.
        if (star != 0 && settlementData.dyMapInfo.star < star)  //是否更新最优成绩
        {
            settlementData.dyMapInfo.star = star;

            //成就统计
            AchievementManager.UpdateAchievementState(settlementData.stMapInfo.id - 1, star);
            int achievementstarnum = 0;
            // Adds up the num values of the first 21 achievements and feeds that total to
            // achievements 31–34.
            for (int i = 0; i < 21; i++)
            {
                achievementstarnum += AchievementManager.achievements[i].num;
            }
            AchievementManager.UpdateAchievementState(31, achievementstarnum);
            AchievementManager.UpdateAchievementState(32, achievementstarnum);
            AchievementManager.UpdateAchievementState(33, achievementstarnum);
            AchievementManager.UpdateAchievementState(34, achievementstarnum);

        }
        if (RaceManager.target)  //是否下一关
        {
            // State 1 marks the furthest unlocked map. The mark moves to id+1, except on map 22,
            // which has no next map.
            if (settlementData.dyMapInfo.state == 1 && settlementData.dyMapInfo.id != 22)  //下一关开放
            {
                settlementData.dyMapInfo.state = 0;
                DyMapInfo _dyMapInfo = LocalDataService.GetDyMapInfoById(settlementData.dyMapInfo.id + 1);
                _dyMapInfo.state = 1;
                LocalDataService.UpdateDyMap(_dyMapInfo);
            }

            //成就统计
            if (settlementData.dyMapInfo.id == 22)
            {
                AchievementManager.UpdateAchievementState(28, 1);
            }
        }
        // "00:00.000" counts as no recorded time, so the first win is stored as is. Later wins
        // keep the smaller time, and losses never change it.
        if (RaceManager.target && settlementData.dyMapInfo.btime.Equals("00:00.000"))  //只记录获胜的用时
        {
            settlementData.dyMapInfo.btime = Tools.ParseTimeToString(settlementData.time);
        }
        else if (RaceManager.target)
        {
            settlementData.dyMapInfo.btime = settlementData.time < Tools.ParseStringToTime(settlementData.dyMapInfo.btime) ? Tools.ParseTimeToString(settlementData.time) : settlementData.dyMapInfo.btime;
        }

        //更新本地数据
        LocalDataService.UpdatePlayerInfo(settlementData.playerinfo);
        LocalDataService.UpdateDyMap(settlementData.dyMapInfo);
    }

    //返回关卡菜单
    public void BackToMenu()
    {
        GameAudioManager.PlayAudio("ui_button");
        MainMenuUICtrl.goToMap = true;
        GameManager.isPauseToMainmenu = false;
        Loading.LoadingSceneName = "UIGame";
        Loading.EnterLoadingScene();
    }
    //重玩关卡
    public void ReloadLevel()
    {
        GameAudioManager.PlayAudio("ui_button");
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        // Reloads player info from storage before checking stamina. For example, with sp 10 and
        // vitnum 5, sp drops to 5 and the level reloads.
        if (UIManager.instance.playerInfo.sp >= settlementData.stMapInfo.vitnum)
        {
            // An sp of 999 skips the deduction but still allows the replay.
            if(UIManager.instance.playerInfo.sp != 999)
            {
                UIManager.instance.playerInfo.sp -= settlementData.stMapInfo.vitnum;
                // The settlement copy is reduced too, so a later save from settlementData stays in
                // step.
                settlementData.playerinfo.sp -= settlementData.stMapInfo.vitnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            }
            Loading.LoadingSceneName = "MainGame";
            Loading.EnterLoadingScene();
        }
        else
        {
            MessageBoxCtrl.ShowUp("体力不足！", null);
            GameAudioManager.PlayAudio("ui_window");
        }
    }

    //防播放不出广告,通过返回按钮返回菜单
    public void PlayAD()
    {
        StartCoroutine(BackToMenuYield());
    }

    //某种原因导致返回菜单失败，超时跳转
    public IEnumerator BackToMenuYield()
    {
        yield return new WaitForSeconds(1f);
        // Unity's overloaded null check is false once the panel has been destroyed, for example by
        // a scene load. In that case the timed return is skipped.
        if (instance != null)
        {
            BackToMenu();
        }
    }

}
