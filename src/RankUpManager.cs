/*
 * Brief rank-up banner after a race. It shows the rival's and the player's rank and mileage. One
 * second later a coroutine updates both ranks. After one more second, it passes the UI root and
 * the race settlement data to the dismiss callback, then closes itself.
 */
using UnityEngine;
using System.Collections;

public class RankUpManager : GameCtrlBase
{
    StMileageRank myMileRank, enemyMileRank;
    System.Func<GameObject, SettlementData, GameObject> tempDismiss;
    public static GameObject OpenRankUpPanel(GameObject _parent, StMileageRank _myMileRank, StMileageRank _enemyMileRank, System.Func<GameObject, SettlementData,GameObject> _onDismiss)
    {
        GameObject go = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/RankUpPanel"));
        go.name = "RankUpPanel";
        RankUpManager _rankUpManager = go.GetComponent<RankUpManager>();
        _rankUpManager.myMileRank = _myMileRank;
        _rankUpManager.enemyMileRank = _enemyMileRank;
        _rankUpManager.tempDismiss = _onDismiss;
        _rankUpManager.Init();
        return go;
    }
    protected override void Init()
    {
        GameAudioManager.PlayAudio("ui_rankup");
        this["enemyrank"].Set("名次:" + enemyMileRank.rank);
        this["enemyname"].Set(enemyMileRank.name);
        this["enemymileage"].Set(enemyMileRank.mileage*1000);

        this["myrank"].Set("名次:" + myMileRank.rank);
        this["myhead"].Set("rolehead" + GameManager.playerInfo.roleid);
        this["myname"].Set(GameManager.playerInfo.teamname_en);
        this["mymileage"].Set(myMileRank.mileage);
        this.StartCoroutine(OnDismiss());
        base.Init();
    }
    private IEnumerator OnDismiss()
    {
        yield return new WaitForSeconds(1);
        // The rival is shown one place lower, and the player's rank is reloaded from storage by
        // the Chinese team name.
        this["enemyrank"].Set("名次:" + (enemyMileRank.rank+1));
        myMileRank = LocalDataService.GetMyStMileageRank(UIManager.instance.playerInfo.teamname_cn);
        this["myrank"].Set("名次:" + myMileRank.rank);
        yield return new WaitForSeconds(1);
        // The dismiss callback runs before Close.
        tempDismiss(GameManager.instance["uiroot"].target.gameObject, RaceManager.instance.sd);
        Close();
    }
}
