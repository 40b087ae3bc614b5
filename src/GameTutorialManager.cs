/*
 * Runs a staged in-race tutorial: each time it is opened, it pauses the game, picks a step from
 * the saved guide counter, advances and saves that counter at once, and waits for the player to
 * press that step's button. The button handler sets time back to normal, hides the step and the
 * mask, and triggers the matching action on MainGameUICtrl. It then either closes or calls
 * ShowTutorial again to chain the next step, so counter values 0→1 and 3→4 play back to back in a
 * single opening.
 */
using System.Collections;
using UnityEngine;

public class GameTutorialManager : GameCtrlBase {

    /// <summary>
    /// Instantiates the tutorial prefab under the given parent and runs Init at once, so the game
    /// is already paused and the current step shown when this returns.
    /// </summary>
    public static GameObject OpenGameTutorial(GameObject _parent)
    {
        var go = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/GameTutorial"));
        go.name = "GameTutorial";

        var mgr = go.GetComponent<GameTutorialManager>();

        mgr.Init();
        return go;
    }

    protected override void Init()
    {

        ShowTutorial();

        base.Init();
    }

    public void ShowTutorial()
    {
        // Pausing freezes scaled time, so each step handler sets timeScale back to 1 before any
        // scaled wait; otherwise WaitForSeconds would never finish.
        Time.timeScale = 0;
        this["mask"].target.gameObject.SetActive(true);
        // Counter values 0 to 6 map to left turn, right turn, skill, magnet, coin, nitro and
        // repair.
        switch (GameManager.playerInfo.gameguide)
        {
            case 0:
                ShowLeftTurnStep();
                break;
            case 1:
                ShowRightTurnStep();
                break;
            case 2:
                ShowSkillStep();
                break;
            case 3:
                ShowMagnetStep();
                break;
            case 4:
                StartCoroutine(ShowCoinStep());
                break;
            case 5:
                ShowNitroStep();
                break;
            case 6:
                ShowRepairStep();
                break;
        }
        // The counter is advanced and saved when a step is shown, not when its button is pressed,
        // so a chained ShowTutorial call reads the next value; for example, after step 0 the
        // counter is 1, and LeftTurnStep's call shows the right-turn step.
        GameManager.playerInfo.gameguide++;
        GameManager.playerInfo.isFirstGame = GameManager.playerInfo.gameguide < 7;
        LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
    }


    private void ShowLeftTurnStep()
    {
        GameAudioManager.PlayAudio("gametutorial1");
        this["common"].target.gameObject.SetActive(true);
        this["step1"].target.gameObject.SetActive(true);
        this["textFrame"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["textFrame"].target.GetComponent<TweenScale>().PlayForward();
        this["text"].Set("点击左侧屏幕车辆会向左移动");
        this["step1Btn"].target.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            StartCoroutine(LeftTurnStep());
        }));
    }

    IEnumerator LeftTurnStep()
    {
        MainGameUICtrl.instance.TurnLeft();
        Time.timeScale = 1;
        this["step1"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        // Holds the left turn for 0.1 s of game time, so the car makes a short nudge instead of a
        // sustained turn.
        yield return new WaitForSeconds(0.1f);
        MainGameUICtrl.instance.StopTurnLeft();

        yield return new WaitForSeconds(0.5f);
        // The counter already reads 1 here, so this shows the right-turn step and applies the
        // pause and mask again.
        ShowTutorial();
    }


    private void ShowRightTurnStep()
    {
        GameAudioManager.PlayAudio("gametutorial2");
        this["common"].target.gameObject.SetActive(true);
        this["step2"].target.gameObject.SetActive(true);
        this["textFrame"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["textFrame"].target.GetComponent<TweenScale>().PlayForward();
        this["text"].Set("点击右侧屏幕车辆会向右移动");
        this["step2Btn"].target.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            StartCoroutine(RightTurnStep());
        }));
    }

    IEnumerator RightTurnStep()
    {
        MainGameUICtrl.instance.TurnRight();
        Time.timeScale = 1;
        this["step2"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        MainGameUICtrl.instance.StopTurnRight();
        yield return new WaitForSeconds(0.15f);
        // The steering lesson ends here, and the next opening resumes from counter 2.
        Close();
    }

    private void ShowSkillStep()
    {
        this["common"].target.gameObject.SetActive(true);
        this["step4"].target.gameObject.SetActive(true);
        this["textFrame"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["textFrame"].target.GetComponent<TweenScale>().PlayForward();
        this["text"].Set("耗费能量释放角色的专属技能");
        this["step4Btn"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            SkillStep();
        }));
    }

    void SkillStep()
    {
        Time.timeScale = 1;
        MainGameUICtrl.instance.Freeze(true);
        this["step4"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        MainGameUICtrl.instance.ShowItemCount();
        // Closing here means the magnet step waits until the next time the tutorial is opened.
        Close();
    }

    private void ShowMagnetStep()
    {
        GameAudioManager.PlayAudio("gametutorial7");
        this["common"].target.gameObject.SetActive(true);
        this["step7"].target.gameObject.SetActive(true);
        this["textFrame"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["textFrame"].target.GetComponent<TweenScale>().PlayForward();
        this["text"].Set("不要放过任何一个游戏币，快试试磁铁道具");
        this["step7Btn"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            MagnetStep();
        }));
    }

    private void MagnetStep()
    {
        Time.timeScale = 1;
        MainGameUICtrl.instance.Magnet(false);
        this["step7"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        MainGameUICtrl.instance["mask1"].target.gameObject.SetActive(false);
        // Chains straight into the coin step, because the counter now reads 4.
        ShowTutorial();
    }

    /// <summary>
    /// Unlike the other steps, this one has no button: it runs at normal speed with the mask
    /// hidden, shows its message for 2 s of game time and then closes.
    /// </summary>
    IEnumerator ShowCoinStep()
    {
        Time.timeScale = 1;
        this["step8"].target.gameObject.SetActive(true);
        this["mask"].target.gameObject.SetActive(false);
        this["textFrame"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["textFrame"].target.GetComponent<TweenScale>().PlayForward();
        this["text"].Set("赛道内吃到的一个金币可以获得10游戏币");
        yield return new WaitForSeconds(2);
        this["step8"].target.gameObject.SetActive(false);
        Close();
    }

    private void ShowNitroStep()
    {
        GameAudioManager.PlayAudio("gametutorial9");
        this["common"].target.gameObject.SetActive(true);
        this["step9"].target.gameObject.SetActive(true);
        this["textFrame"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["textFrame"].target.GetComponent<TweenScale>().PlayForward();
        this["text"].Set("试试氮气，它会让你快到不可思议");
        this["step9Btn"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            NitroStep();
        }));
    }

    private void NitroStep()
    {
        Time.timeScale = 1;
        MainGameUICtrl.instance.NOS(false);
        this["step9"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        // The UI's mask2 is turned off through Set here, whereas MagnetStep deactivates mask1's
        // GameObject directly.
        MainGameUICtrl.instance["mask2"].Set(false);
        Close();
    }

    private void ShowRepairStep()
    {
        GameAudioManager.PlayAudio("gametutorial10");
        this["common"].target.gameObject.SetActive(true);
        this["step10"].target.gameObject.SetActive(true);
        this["textFrame"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["textFrame"].target.GetComponent<TweenScale>().PlayForward();
        this["text"].Set("赛车快要散架了，你必须赶快修理它");
        this["step10Btn"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            RepairStep();
        }));
    }

    private void RepairStep()
    {
        Time.timeScale = 1;
        MainGameUICtrl.instance.Fix(false);
        this["step10"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        MainGameUICtrl.instance["mask3"].Set(false);
        Close();
    }


}
