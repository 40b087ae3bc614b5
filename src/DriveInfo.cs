/*
 * Shows a sliding pop-up notice for an in-race event such as a collision or a reward.
 * OpenDriveInfo spawns the notice prefab under a UI parent, stores the event kind, adds the notice
 * to the shared MainGameUICtrl.driveInfos list and fills in its text. PlayAnim, run later as a
 * coroutine, slides the notice across and off the screen, then removes it from that list and
 * closes it.
 */
using UnityEngine;
using System.Collections;

public class DriveInfo : GameCtrlBase {

    private MainGameUICtrl.TipsType tipstype;

    public static GameObject OpenDriveInfo(GameObject _parent, MainGameUICtrl.TipsType _tipstype) {
        GameObject go = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/DriveInfo"));
        go.name = "DriveInfo";
        DriveInfo t = go.GetComponent<DriveInfo>();
        // The kind must be stored before Init runs, because Init picks the title, info text and
        // colour from it.
        t.tipstype = _tipstype;
        // The notice is counted in driveInfos from here until PlayAnim removes it, and PlayAnim
        // reads that count.
        MainGameUICtrl.driveInfos.Add(t);
        t.Init();
        return go;
    }

    protected override void Init() {
        // Penalty kinds (police, truck, taxi, bus, wall) get a red title and reward kinds (ai,
        // speedup, drift) a yellow one; a kind not listed keeps the prefab's own text.
        switch (tipstype) {
            case MainGameUICtrl.TipsType.police:
                this["title"].Set("能量惩罚");
                this["info"].Set("撞击警车");
                this["titlecolor"].Set(Color.red);
                break;
            case MainGameUICtrl.TipsType.truck:
                this["title"].Set("死亡惩罚");
                this["info"].Set("撞击卡车");
                this["titlecolor"].Set(Color.red);
                break;
            case MainGameUICtrl.TipsType.taxi:
                this["title"].Set("金钱惩罚");
                this["info"].Set("撞击出租车");
                this["titlecolor"].Set(Color.red);
                break;
            case MainGameUICtrl.TipsType.bus:
                this["title"].Set("速度惩罚");
                this["info"].Set("撞击公交车");
                this["titlecolor"].Set(Color.red);
                break;
            case MainGameUICtrl.TipsType.ai:
                this["title"].Set("能量奖励");
                this["info"].Set("撞击对手");
                this["titlecolor"].Set(Color.yellow);
                break;
            case MainGameUICtrl.TipsType.wall:
                this["title"].Set("速度惩罚");
                this["info"].Set("撞击护栏");
                this["titlecolor"].Set(Color.red);
                break;
            case MainGameUICtrl.TipsType.speedup:
                this["title"].Set("速度奖励");
                this["info"].Set("获得加速");
                this["titlecolor"].Set(Color.yellow);
                break;
            case MainGameUICtrl.TipsType.drift:
                this["title"].Set("能量奖励");
                this["info"].Set("漂移");
                this["titlecolor"].Set(Color.yellow);
                break;
        }
        base.Init();
    }

    public IEnumerator PlayAnim() {
        TweenPosition tp1 = UITweener.Begin<TweenPosition>(gameObject, 0.25f);
        tp1.from = new Vector3(0, -185, 0);
        tp1.to = new Vector3(1200, -185, 0);
        // The wait starts while the 0.25 s slide-in is still running. A lone notice therefore
        // rests about 1 s at x 1200, and one that shares the list with another notice rests only
        // about 0.25 s.
        if (MainGameUICtrl.driveInfos.Count < 2) {
            yield return new WaitForSeconds(1.25f);
        }
        else {
            yield return new WaitForSeconds(0.5f);
        }
        TweenPosition tp2 = UITweener.Begin<TweenPosition>(gameObject, 0.25f);
        tp2.from = new Vector3(1200, -185, 0);
        tp2.to = new Vector3(1800, -185, 0);
        yield return new WaitForSeconds(0.25f);
        // The notice removes itself before closing so that later notices see the right count.
        MainGameUICtrl.driveInfos.Remove(GetComponent<DriveInfo>());
        Close();
    }
}
