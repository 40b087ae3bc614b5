/*
 * Builds one row of a ranking list from a prefab. The static factory places the row under a
 * parent, stores whichever rank record was passed, and then fills the labels. A fight-point record
 * wins when present; otherwise the mileage record is used, so one of the two must be non-null. The
 * title and car-name text follow the player's language setting.
 */
using UnityEngine;

public class RankChild : GameCtrlBase 
{
    StFightPointRank fightPointRank;
    StMileageRank mileageRank;
    /// <summary>
    /// Both record arguments default to null, and RankManager passes exactly one by name. Init runs
    /// after the fields are assigned because it reads them.
    /// </summary>
    public static GameObject OpenRankChild(GameObject _parent, StFightPointRank _fightPointRank = null, StMileageRank _mileageRank = null)
    {
        GameObject go = NGUITools.AddChild(_parent, (GameObject)Resources.Load("MainMenuUI/RankChild"));
        go.name = "RankChild";

        RankChild rc = go.GetComponent<RankChild>();
        rc.fightPointRank = _fightPointRank;
        rc.mileageRank = _mileageRank;
        rc.Init();
       
        return go;
    }

    protected override void Init()
    {
        if (fightPointRank != null)
        {
            this["rank"].Set("名次:" + fightPointRank.id);
            this["name"].Set(fightPointRank.name);
            this["car"].target.gameObject.SetActive(true);
            if (UIManager.instance.playerInfo.language.Equals("中文"))
            {
                this["title"].Set("战斗力:");
                // The car field holds a numeric id as text, which is parsed to look up the car's
                // display name. The quality is appended after a plus sign, so car "12" with
                // quality 3 shows the car's name followed by "+3".
                this["car"].Set(LocalDataService.GetStCarInfoById(int.Parse(fightPointRank.car)).name+"+"+fightPointRank.quality);
            }
            else
            {
                this["title"].Set("CE:");
                this["car"].Set(LocalDataService.GetStCarInfoById(int.Parse(fightPointRank.car)).enname + "+" + fightPointRank.quality);
            }
            this["num"].Set(fightPointRank.fightpoint);
            // Rows for ids 1 to 3 get yellow rank and value labels.
            if (fightPointRank.id <= 3)
            {
                this["rank"].target.GetComponent<UILabel>().color = Color.yellow;
                this["num"].target.GetComponent<UILabel>().color = Color.yellow;
            }
        }
        else
        {
            this["rank"].Set("NO."+mileageRank.id);
            this["name"].Set(mileageRank.name);
            if (UIManager.instance.playerInfo.language.Equals("中文"))
            {
                this["title"].Set("里程数:");
            }
            else
            {
                this["title"].Set("Mileage:");
            }
           
            // The board stores mileage divided by 1000, so multiplying restores the player's
            // scale: a stored 5 displays as 5000.
            this["num"].Set(mileageRank.mileage * 1000);
             if (mileageRank.id <= 3)
            {
                this["rank"].target.GetComponent<UILabel>().color = Color.yellow;
                this["num"].target.GetComponent<UILabel>().color = Color.yellow;
            }
        }
        base.Init();
    }
}
