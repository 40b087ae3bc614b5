/*
 * Drives the ranking panel, which has two locally stored leaderboards, fight points and mileage,
 * and keeps the player's own entry on each up to date. Opening the panel first refreshes the
 * mileage board, then spawns one row per stored record into each list, then shows the fight-point
 * tab. The isFightPoint flag, set by tab switches, decides which board the player's rank summary
 * reads. The two static update methods rewrite the stored boards, shifting other entries down one
 * slot to open a place for the player.
 */
using System;
using UnityEngine;


public class RankManager : GameCtrlBase
{
    /// <summary>
    /// True while the fight-point tab is shown; UpdateMyRank reads it to choose which board to
    /// report.
    /// </summary>
    bool isFightPoint;


	public static GameObject OpenRankPanel(GameObject _parent, Action _onClose)
    {
        GameObject go = NGUITools.AddChild(_parent, (GameObject)Resources.Load("MainMenuUI/RankPanel"));
        go.name = "RankPanel";

        RankManager rm = go.GetComponent<RankManager>();
        rm.onClose = _onClose;

        rm.Init();

        return go;
    }

    protected override void Init()
    {
        // Set before ShowMyRank so that the summary it ends with reports the fight-point rank.
        isFightPoint = true;
        ShowMyRank();
		ShowRankList("fightpoint");
        base.Init();
    }

    /// <summary>
    /// 排行榜初始信息界面更新
    /// </summary>
    void ShowMyRank()
    {
        // Runs before the rows are built so the mileage list reflects the player's latest
        // distance.
        UpdateMileageRank();
        StFightPointRank[] fpr = LocalDataService.GetAllStFightPointRanks();
        for (int i = 0; i < fpr.Length; i++)
        {
            RankChild.OpenRankChild(this["fightRanks"].target.gameObject, _fightPointRank: fpr[i]);
        }
        StMileageRank[] mlr = LocalDataService.GetAllStMileageRanks();
        for (int i = 0; i < mlr.Length; i++)
        {
			RankChild.OpenRankChild(this["mileageRanks"].target.gameObject, _mileageRank: mlr[i]);
        }
        UpdateMyRank();
    }

    void UpdateMyRank()
    {
        if (isFightPoint)
        {
            StFightPointRank fpr = LocalDataService.GetMyStFightPointRank(UIManager.instance.playerInfo.teamname_cn);
            this["myrank"].Set("名次:" + fpr.rank);
        }
        else
        {
            StMileageRank mlr = LocalDataService.GetMyStMileageRank(UIManager.instance.playerInfo.teamname_cn);
           
            this["myrank"].Set("名次:" + mlr.rank);
        }

        this["myname"].Set(UIManager.instance.playerInfo.teamname_cn);
        this["mymileage"].Set(LocalDataService.GetDyRoleById(UIManager.instance.playerInfo.roleid).mileage);
        this["myfightpoint"].Set(UIManager.instance.playerInfo.fightpoint);
    }


    public void ShowRankList(string rankName)
    {//"fightpoint" : "mileage"
        // Any string other than "fightpoint" selects the mileage tab.
        if (rankName.Equals("fightpoint"))
        {
            isFightPoint = true;
            this["btn_fightpoint"].Set(Color.white);
            this["btn_mileage"].Set(new Color(0.45f, 0.45f, 0.7f));
            this["fightPanel"].target.gameObject.SetActive(true);
            this["mileagePanel"].target.gameObject.SetActive(false);
        }
        else
        {
            isFightPoint = false;
            this["btn_fightpoint"].Set(new Color(0.45f, 0.45f, 0.7f));
            this["btn_mileage"].Set(Color.white);
            this["fightPanel"].target.gameObject.SetActive(false);
            this["mileagePanel"].target.gameObject.SetActive(true);


        }
        UpdateMyRank();
    }

    /// <summary>
    /// 更新本地记录的战斗力排行榜胜利
    /// </summary>
    public static void UpdateFightPointRank()
    {
        StFightPointRank fpr = LocalDataService.GetMyStFightPointRank(UIManager.instance.playerInfo.teamname_cn);
        // A player already at rank 1 cannot move up, so nothing is recomputed.
        if (fpr.rank == 1)
        {
            return;
        }

        //更新本地玩家记录战斗力排行榜
        int maxfp = 0;
        int fp = 0;
        DyCarInfo maxcar = null;
        DyCarInfo[] cars = LocalDataService.GetAllDyCarInfo();
        // Keeps the car with the highest computed fight point. maxcar is only read inside the
        // branch below, which requires that best score to beat the stored fight point.
        foreach (DyCarInfo car in cars)
        {
            fp = Tools.CalcFightPoint(car.speed, car.hp, car.mana);
            if (fp > maxfp)
            {
                maxfp = fp;
                maxcar = car;
            }
        }

        if (maxfp > UIManager.instance.playerInfo.fightpoint)
        {

            UIManager.instance.playerInfo.fightpoint = maxfp;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            StFightPointRank newfpr = LocalDataService.GetStFightPointRankByFightPoint(UIManager.instance.playerInfo.fightpoint);
            // If the record found at the new score already belongs to the player, the position has
            // not changed and nothing moves.
            if (!newfpr.name.Equals(fpr.name))
            {
                if (newfpr.rank <= 49)
                {

                    // end is the last id whose occupant must move down one slot: the slot just
                    // above the player's current id, capped at 50 when the player sits below that
                    // range. For example, a player moving from id 30 to id 12 shifts ids 29 down
                    // through 12 into ids 30 through 13.
                    int end = (fpr.id <= 50) ? fpr.id - 1 : 50;

                    //待更新者出列
                    fpr.id = 999999;
                    LocalDataService.UpdateStFightPointRank(fpr);

                    // Copies from the bottom up, record i into slot i+1, so no entry is
                    // overwritten before it has been copied.
                    for (int i = end; i >= newfpr.id; i--)
                    {
                        StFightPointRank _newinfo = LocalDataService.GetStFightPointRankById(i);
                        StFightPointRank _oldinfo = LocalDataService.GetStFightPointRankById(i + 1);
                        _oldinfo.name = _newinfo.name;
                        _oldinfo.car = _newinfo.car;
                        _oldinfo.quality = _newinfo.quality;
                        _oldinfo.fightpoint = _newinfo.fightpoint;
                        LocalDataService.UpdateStFightPointRank(_oldinfo);
                    }
                    fpr.id = newfpr.id;
                    fpr.car = maxcar.st_id.ToString();
                    fpr.quality = maxcar.star;
                    fpr.fightpoint = UIManager.instance.playerInfo.fightpoint;
                    fpr.rank = newfpr.rank;
                    LocalDataService.UpdateStFightPointRank(fpr);
                }
                else
                {
                    // For a new rank past 49 there is no shift; the record at that score is taken
                    // over in place with the player's data.
                    newfpr.name = UIManager.instance.playerInfo.teamname_cn;
                    newfpr.car = maxcar.st_id.ToString();
                    newfpr.quality = maxcar.star;
                    newfpr.fightpoint = UIManager.instance.playerInfo.fightpoint;
                    LocalDataService.UpdateStFightPointRank(newfpr);
                }
            }
        }
    }


    /// <summary>
    /// 更新本地记录的里程数排行榜
    /// </summary>
    public static bool UpdateMileageRank()
    {
        // Returns true only when the player lands on a new board position. A player at rank 1 is
        // left untouched.
        StMileageRank mlr = LocalDataService.GetMyStMileageRank(UIManager.instance.playerInfo.teamname_cn);
        if (mlr.rank == 1)
        {
            return false;
        }
        mlr.mileage = LocalDataService.GetDyRoleById(UIManager.instance.playerInfo.roleid).mileage;
        // The lookup uses the board's scale, role mileage divided by 1000, so a mileage of 12000
        // looks up 12.
        StMileageRank newmlr = LocalDataService.GetStMileageRankByMileage(mlr.mileage/1000);
        if (!newmlr.name.Equals(mlr.name) && newmlr.rank <= mlr.rank)
        {
            // The rank-up panel receives the records as they stand before the scaling and moves
            // below, with the result screen as its follow-up.
            RankUpManager.OpenRankUpPanel(GameManager.uiroot, mlr, newmlr,MainGameResultUICtrl.OpenMainGameResultUI);
            mlr.mileage /= 1000; //排行榜按公里记录
            if (newmlr.rank <= 49)
            {
                int end = (mlr.id <= 50) ? mlr.id - 1 : 50;
                //待更新者出列
                mlr.id = 999999;
                LocalDataService.UpdateStMileageRank(mlr);

                // Same bottom-up shift as the fight-point board, moving only name and mileage.
                for (int i = end; i >= newmlr.id; i--)
                {
                    StMileageRank _newinfo = LocalDataService.GetStMileageRankById(i);
                    StMileageRank _oldinfo = LocalDataService.GetStMileageRankById(i + 1);
                    _oldinfo.name = _newinfo.name;
                    _oldinfo.mileage = _newinfo.mileage;
                    LocalDataService.UpdateStMileageRank(_oldinfo);
                }
                mlr.id = newmlr.id;
                mlr.rank = newmlr.rank;
                LocalDataService.UpdateStMileageRank(mlr);

                return true;
            }
            else
            {
                mlr.id = newmlr.id;
                mlr.rank = newmlr.rank;
                LocalDataService.UpdateStMileageRank(mlr);

                return true;
            }
        }
        return false;
    }

}
