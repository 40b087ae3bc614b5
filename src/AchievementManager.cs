/*
 * Runs the achievement panel and the static bookkeeping around it. UpdateAchievementState works
 * with no panel open: it loads the records if needed, updates one by id, saves it and queues it if
 * it just completed. OpenAchievementBox then shows that queue one box at a time. Opening the panel
 * reloads every record, builds rows for the first 21 as level achievements and the rest as normal
 * ones, picks the starting tab, then empties the queue. Position id - 1 of the array must hold the
 * achievement with that id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AchievementManager : GameCtrlBase
{
    public static AchievementManager instance;
    /// <summary>
    /// Holds achievements completed since the panel last opened; it is cleared together with index
    /// at the end of Init.
    /// </summary>
    public static List<Achievement> completedAchievements = new List<Achievement>();
    public static Achievement[] achievements;
    public static int index = 0;
    private bool isLevel;
    private bool firstPanel;

    public static bool isEnterByButton = false;


    public static GameObject OpenAchievementPanel(GameObject _parent, Action _onClose)
    {
        GameObject _obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementPanel"));
        _obj.name = "AchievementPanel";
        AchievementManager _script = _obj.GetComponent<AchievementManager>();
        _script.onClose = _onClose;
        _script.Init();

        return _obj;
    }

    protected override void Init()
    {
        // instance is set first because each AchievementChild reads its scroll view from
        // AchievementManager.instance during its own Init.
        instance = this;
        achievements = LocalDataService.GetAllAchievements();
        CalcAchievementPoint();
        ShowLevelAchievements();
        ShowNormalAchievements();
        UpdateTopUI();

        // Without the button flag, the level tab opens if any queued completion has an id up to
        // 21. Otherwise the normal tab opens and the selection marker moves to it.
        if(!isEnterByButton)
        {
            foreach (Achievement a in completedAchievements)
            {
                if(a.id <= 21)
                {
                    isLevel = true;
                    firstPanel = true;
                    this["levelachievements"].target.gameObject.SetActive(true);
                    this["normalachievements"].target.gameObject.SetActive(false);
                    break;
                }
            }
            if (!firstPanel)
            {
                isLevel = false;
                firstPanel = true;
                this["levelachievements"].target.gameObject.SetActive(false);
                this["normalachievements"].target.gameObject.SetActive(true);
                this["selected"].Set(new Vector3(-339, 235, 0));
            }
            
        }
        else
        {
            isLevel = true;
            this["levelachievements"].target.gameObject.SetActive(true);
            this["normalachievements"].target.gameObject.SetActive(false);
        }
        
        // Any boxes still waiting in the queue are dropped once the panel opens.
        index = 0;
        completedAchievements.Clear();
        base.Init();
    }

    private void CalcAchievementPoint()
    {
        int amount = 0;
        // Counts the completed records, so 12 complete out of 40 gives 12.
        foreach (Achievement a in achievements)
        {
            if (a.iscomplete)
            {
                amount++;
            }
        }
        this["point"].Set(amount);
    }

    private void ShowLevelAchievements()
    {
        for (int i = 0; i < 21; i++)
        {
            AchievementChild.OpenAchievementChild(this["levelachievements"].target.gameObject, achievements[i], new Action(UpdateTopUI));
        }
        this["levelachievements"].Set(true);
    }

    private void ShowNormalAchievements()
    {
        for (int i = 21; i < achievements.Length; i++)
        {
            AchievementChild.OpenAchievementChild(this["normalachievements"].target.gameObject, achievements[i], new Action(UpdateTopUI));
        }
        this["normalachievements"].Set(true);
    }

    public void SwtichAchievements(GameObject go)
    {
        GameAudioManager.PlayAudio("ui_button");
        // A button named "0" selects the level tab and one named "1" the normal tab; clicking the
        // tab already shown does nothing.
        if ((go.name.Equals("0") && !isLevel) || (go.name.Equals("1") && isLevel))
        {
            isLevel = !isLevel;
            this["levelachievements"].target.gameObject.SetActive(isLevel);
            this["normalachievements"].target.gameObject.SetActive(!isLevel);
            this["selected"].Set(isLevel ? new Vector3(-532, 235, 0) : new Vector3(-339, 235, 0));
        }
    }

    public static void UpdateAchievementState(int id, int num)
    {
        if(achievements == null)
        {
            achievements = LocalDataService.GetAllAchievements();
        }
        // A record that is already complete is left as it is and is not queued again.
        if(achievements[id - 1].iscomplete)
        {
            return;
        }
        //匹配到id 21 22 23 24 单次最大
        //start by 0 id:1 id:2 id:3 id:4 id:5 id:6 id:7 id:8 id:9 id:10 id:11 id:15 id:16 id:17 id:18 id:19 id:21 id:22 id:23 id:24 id:28 id:31 id:32 id:33 id:34 id:36 id:37 id:38 
        if (id <= 21 || id == 22 || id == 23 || id == 24 || id == 28 || id == 31 || id == 32 || id == 33 || id == 34 || id == 36 || id == 37 || id == 38)
        {
            achievements[id - 1].num = num;
        }
        else
        {
            achievements[id - 1].num += num;
        }
        //判定是否完成
        if(achievements[id - 1].num >= achievements[id - 1].totalnum)
        {
            achievements[id - 1].num = achievements[id - 1].totalnum;
            achievements[id - 1].iscomplete = true;
            completedAchievements.Add(achievements[id - 1]);
        }
        LocalDataService.UpdateAchievement(achievements[id - 1]);
    }

    //刷新体力金币砖石从取得的地方
    public void UpdateTopUI()
    {
        // An sp of 999 is displayed as MAX with the total hidden.
        if (UIManager.instance.playerInfo.sp == 999)
        {
            this["sp"].Set("MAX");
            this["totalsp"].target.gameObject.SetActive(false);
        }
        else
        {
            this["sp"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
        this["coin"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }

    public static void OpenAchievementBox()
    {
        //逐个弹出上次之后完成的成就, 关闭一个再弹下一个
        if (index < completedAchievements.Count)
        {
            AchievementBox.OpenAchievementBox(UIManager.instance.ui, OpenAchievementBox, completedAchievements[index++]);
        }
    }

    public void OpenGift1Box()
    {

    }

    public void OpenGift2Box()
    {

    }

    public void OpenGift3Box()
    {

    }

    public override void Close()
    {
        // Clearing the flag makes the next panel choose its starting tab from the queue again.
        instance = null;
        isEnterByButton = false;
        base.Close();
    }
}
