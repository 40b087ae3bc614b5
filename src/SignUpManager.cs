/*
 * Shows a daily sign-in grid and lets the player claim one day's reward at a time. The player
 * record shared through UIManager.instance.playerInfo drives it: currentDay counts the days
 * already claimed, and isSign marks that today's claim is done. OpenSignUpPanel builds the panel
 * and runs Init, which draws the grid. A day button then calls Gain, which checks that day,
 * updates the record and its grid cell, grants the reward, saves through LocalDataService and
 * shows a message box.
 */
using UnityEngine;

public class SignUpManager : GameCtrlBase {

    /// <summary>
    /// Creates the panel from the MainMenuUI/SignUpPanel prefab under the given parent. It calls
    /// Init once, so the grid is drawn before the panel is returned.
    /// </summary>
    public static GameObject OpenSignUpPanel(GameObject _parent) {
        GameObject mGo = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/SignUpPanel"));
        mGo.name = "SignUpPanel";
        SignUpManager mComponent = mGo.GetComponent<SignUpManager>();
        mComponent.Init();
        return mGo;
    }
    /// <summary>
    /// The grid state is filled in before the base Init runs.
    /// </summary>
    protected override void Init() {
        ShowSignUpList();
        base.Init();
    }

    /// <summary>
    /// Child i of the grid stands for day i+1, and each child holds a "gain" button and a "gained"
    /// mark. For example, with currentDay 2 and isSign false, children 0 and 1 show gained, child 2
    /// shows gain and the rest show neither. Once isSign is true, no child shows gain.
    /// </summary>
    private void ShowSignUpList() {
        for (int i = 0; i < this["grid"].target.transform.childCount; i++) {
            if (UIManager.instance.playerInfo.isSign) {
                this["grid"].target.transform.GetChild(i).Find("gain").gameObject.SetActive(false);
                this["grid"].target.transform.GetChild(i).Find("gained").gameObject.SetActive(UIManager.instance.playerInfo.currentDay > i);
            } else {
                if (UIManager.instance.playerInfo.currentDay == i) {
                    this["grid"].target.transform.GetChild(i).Find("gain").gameObject.SetActive(true);
                    this["grid"].target.transform.GetChild(i).Find("gained").gameObject.SetActive(false);
                } else if (UIManager.instance.playerInfo.currentDay < i) {
                    this["grid"].target.transform.GetChild(i).Find("gain").gameObject.SetActive(false);
                    this["grid"].target.transform.GetChild(i).Find("gained").gameObject.SetActive(false);
                } else {
                    this["grid"].target.transform.GetChild(i).Find("gain").gameObject.SetActive(false);
                    this["grid"].target.transform.GetChild(i).Find("gained").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// index is the 1-based day number as a string, and int.Parse throws if it is not a number. A
    /// claim goes through only when today is not yet signed and index minus one equals currentDay,
    /// so days are claimed strictly in order and only once per sign-in.
    /// </summary>
    public void Gain(string index) {
        if (UIManager.instance.playerInfo.isSign) {
            return;
        }
        if (UIManager.instance.playerInfo.currentDay != (int.Parse(index) - 1)) {
            return;
        }
        // The record is changed before the reward is granted, so currentDay - 1 now points at the
        // claimed cell. For example, index "3" moves currentDay from 2 to 3 and updates child 2.
        UIManager.instance.playerInfo.isSign = true;
        UIManager.instance.playerInfo.currentDay += 1;
        this["grid"].target.transform.GetChild(UIManager.instance.playerInfo.currentDay - 1).Find("gain").gameObject.SetActive(false);
        this["grid"].target.transform.GetChild(UIManager.instance.playerInfo.currentDay - 1).Find("gained").gameObject.SetActive(true);
        switch (int.Parse(index)) {
            case 1:
                UIManager.instance.playerInfo.money += 1000;
                // The record is saved first, then the money and diamond display on the main menu
                // is refreshed.
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                MessageBoxCtrl.ShowUp("获得金币x1000!", null);
                break;
            case 2:
                UIManager.instance.playerInfo.diamond += 20;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                MessageBoxCtrl.ShowUp("获得钻石x20!", null);
                break;
            case 3:
                // If a car with static id 4 is already owned, the player gets 50 diamonds instead.
                // Otherwise a new owned-car record is built with stats copied from the static
                // record, at star and color 0.
                DyCarInfo info1 = LocalDataService.GetDyCarInfoByStId(4);
                if (info1 != null) {
                    UIManager.instance.playerInfo.diamond += 50;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                    MessageBoxCtrl.ShowUp("获得宝马I8(该车辆已拥有,自动转化为50钻石)!", null);
                } else {
                    info1 = new DyCarInfo();
                    StCarInfo stCar1 = LocalDataService.GetStCarInfoById(4);
                    info1.st_id = stCar1.id;
                    info1.hp = stCar1.hp;
                    info1.mana = stCar1.mana;
                    info1.power = stCar1.power;
                    info1.smart = stCar1.smart;
                    info1.turto = stCar1.turto;
                    info1.speed = stCar1.speed;
                    info1.star = 0;
                    info1.color = 0;
                    LocalDataService.InsertDyCarInfo(info1);
                    // The callback passed to the message box updates achievements 22 and 23 and
                    // opens the achievement box, but only when AchievementBox.isShow is false.
                    MessageBoxCtrl.ShowUp("获得宝马I8!", () => {
                        if (!AchievementBox.isShow) {
                            AchievementManager.UpdateAchievementState(22, 1);
                            AchievementManager.UpdateAchievementState(23, 1);
                            AchievementManager.OpenAchievementBox();
                        }
                    });
                }
                // The main menu's car display is refreshed in both branches, whether the car was
                // converted to diamonds or newly added.
                MainMenuUICtrl.instance.UpdateCarInfo();
                MainMenuUICtrl.instance.LockDisappearAnim();
                break;
            case 4:
                UIManager.instance.playerInfo.diamond += 40;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                MessageBoxCtrl.ShowUp("获得钻石x40!", null);
                break;
            case 5:
                UIManager.instance.playerInfo.diamond += 50;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                MessageBoxCtrl.ShowUp("获得钻石x50!", null);
                break;
            case 6:
                UIManager.instance.playerInfo.diamond += 60;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                MessageBoxCtrl.ShowUp("获得钻石x60!", null);
                break;
            case 7:
                // This works like day 3, but for static car id 9, and an owned car turns into 100
                // diamonds.
                DyCarInfo info2 = LocalDataService.GetDyCarInfoByStId(9);
                if (info2 != null) {
                    UIManager.instance.playerInfo.diamond += 100;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                    MessageBoxCtrl.ShowUp("获得兰博基尼G(该车辆已拥有,自动转化为100钻石)!", null);
                } else {
                    info2 = new DyCarInfo();
                    StCarInfo stCar2 = LocalDataService.GetStCarInfoById(9);
                    info2.st_id = stCar2.id;
                    info2.hp = stCar2.hp;
                    info2.mana = stCar2.mana;
                    info2.power = stCar2.power;
                    info2.smart = stCar2.smart;
                    info2.turto = stCar2.turto;
                    info2.speed = stCar2.speed;
                    info2.star = 0;
                    info2.color = 0;
                    LocalDataService.InsertDyCarInfo(info2);
                    MessageBoxCtrl.ShowUp("获得兰博基尼G!", () => {
                        if (!AchievementBox.isShow) {
                            AchievementManager.UpdateAchievementState(22, 1);
                            AchievementManager.UpdateAchievementState(23, 1);
                            AchievementManager.OpenAchievementBox();
                        }
                    });
                }
                MainMenuUICtrl.instance.UpdateCarInfo();
                MainMenuUICtrl.instance.LockDisappearAnim();
                break;
            // Days 8 to 10 grant power-up counts. They save the record but do not call
            // UpdateUIFortuneInfo.
            case 8:
                UIManager.instance.playerInfo.nos += 5;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MessageBoxCtrl.ShowUp("获得氮气x5!", null);
                break;
            case 9:
                UIManager.instance.playerInfo.magnet += 5;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MessageBoxCtrl.ShowUp("获得磁铁x5!", null);
                break;
            case 10:
                UIManager.instance.playerInfo.fix += 5;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MessageBoxCtrl.ShowUp("获得修理x5!", null);
                break;
            // A day number outside 1 to 10 that passes the checks still sets isSign and advances
            // currentDay, but grants nothing.
            default:
                break;
        }
    }
}
