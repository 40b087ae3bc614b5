/*
 * Pause overlay for a running race. The opener stores the close, back and reload callbacks and
 * runs Init. Init fills the level summary from GameManager's current map and calls Pause on the
 * Android activity. Later shows and hides move the same panel on screen and off screen to x = 2000
 * instead of rebuilding it, so ShowPauseUICtrl needs the instance set by an earlier open.
 */
using UnityEngine;

public class PauseUICtrl : GameCtrlBase
{
    public static PauseUICtrl instance;
    private StMapInfo stMapInfo;
    private System.Action OnClose;
    private System.Action OnBack;
    private System.Action OnReload;
    public static GameObject OpenPauseUICtrl(GameObject parent, System.Action _onClose, System.Action _onBack, System.Action _onReload)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/PauseUIPanel"));
        go.name = "PauseUICtrl";
        PauseUICtrl _pauseUICtrl = go.GetComponent<PauseUICtrl>();
        _pauseUICtrl.OnClose = _onClose;
        _pauseUICtrl.OnBack = _onBack;
        _pauseUICtrl.OnReload = _onReload;
        _pauseUICtrl.Init();
        return go;
    }
    public static void ShowPauseUICtrl()
    {
        // Brings the kept panel back to the centre. Like Init, it calls Pause on the current
        // activity through Unity's player class.
        instance.transform.localPosition = new Vector3(0, 0, 0);
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Pause");
            }
        }
    }
    public void HidePauseUICtrl()
    {
        GameAudioManager.PlayAudio("ui_button");
        // Parks the panel off screen rather than destroying it, then runs the close callback.
        instance.transform.localPosition = new Vector3(2000, 0, 0);
        OnClose();
    }
    protected override void Init()
    {
        instance = this;
        OpenLevelInfo();
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Pause");
            }
        }
        base.Init();
    }
    public void OpenLevelInfo()
    {
        GameAudioManager.PlayAudio("ui_select_map");
        // Chinese shows cityname as the location and English shows cityenname. In both languages,
        // KnockOut targets carry no time prefix.
        if (UIManager.instance.playerInfo.language.Equals("中文"))
        {
            this["levelpos"].Set(GameManager.stMapInfo.cityname);
            this["target"].Set(GameManager.stMapInfo.target_cn);
            this["target1"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target1_cn.ToString() : "通关时间:  " + GameManager.stMapInfo.target1_cn.ToString());
            this["target2"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target2_cn.ToString() : "通关时间:  " + GameManager.stMapInfo.target2_cn.ToString());
            this["target3"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target3_cn.ToString() : "通关时间:  " + GameManager.stMapInfo.target3_cn.ToString());
        }
        else
        {
            this["levelpos"].Set(GameManager.stMapInfo.cityenname);
            this["target"].Set(GameManager.stMapInfo.target_en);
            this["target1"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target1_en.ToString() : "finish time:  " + GameManager.stMapInfo.target1_en.ToString());
            this["target2"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target2_en.ToString() : "finish time:  " + GameManager.stMapInfo.target2_en.ToString());
            this["target3"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target3_en.ToString() : "finish time:  " + GameManager.stMapInfo.target3_en.ToString());
        }
        this["coin"].Set(GameManager.stMapInfo.rewardmoney);
    }
    public void BackToMenu()
    {
        GameAudioManager.PlayAudio("ui_button");
        // Sets GameManager's pause-to-menu flag before the back callback runs.
        GameManager.isPauseToMainmenu = true;
        OnBack();
    }
    public void ReloadLevel()
    {
        GameAudioManager.PlayAudio("ui_button");
		// Reloads the player from storage first, so the stamina check uses the saved value.
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo ();
        // Stamina of 999 passes the check and is never reduced. Otherwise the level cost is
        // deducted and saved before the reload callback runs; for example, 10 stamina and a cost
        // of 4 leaves 6.
        if (UIManager.instance.playerInfo.sp >= GameManager.stMapInfo.vitnum)
        {
            if (UIManager.instance.playerInfo.sp != 999)
            {
                UIManager.instance.playerInfo.sp -= GameManager.stMapInfo.vitnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            }
            OnReload();
        }
        else
        {
            // With too little stamina nothing is charged and no reload happens; only a message
            // appears.
            if (UIManager.instance.playerInfo.language.Equals("中文"))
            {
                MessageBoxCtrl.ShowUp("体力不足！", null);
            }
            else
            {
                MessageBoxCtrl.ShowUp("sp is not enough！", "OK", null);
            }
            GameAudioManager.PlayAudio("ui_window");
        }
      
    }
}
