/*
 * Controls the settings panel: tabbed items, sound and music toggles, language choice and a close
 * action. Button names carry a digit at index 4 that selects the tab or toggle, and lastHit
 * remembers the open tab so only one item is visible. Every toggle or language change is saved to
 * player info. Init also publishes the instance statically.
 */
using UnityEngine;

public class SetChild : GameCtrlBase 
{
    public static SetChild instance;

    string lastHit;

    /// <summary>
    /// A value of 0 means the matching UIManager lock is set and the button reads "on"; 1 means
    /// "off". The ints are kept in step with the lock flags.
    /// </summary>
    int sound = 0;
    int music = 0;

    public static GameObject OpenSetChildCtrl(GameObject parent)
    {
        GameObject go = NGUITools.AddChild(parent, (GameObject)Resources.Load("MainMenuUI/SetChild"));
        go.name = "SetChild";

        SetChild ctrl = go.GetComponent<SetChild>();
        ctrl.Init();

        return go;
    }

    protected override void Init()
    {

        instance = this;
        // Tab 0 is treated as open on start.
        lastHit = "0";
        this["btns0"].Set(UIManager.SoundLock ? "on" : "off");
        sound = UIManager.SoundLock ? 0 : 1;
        this["btnm1"].Set(UIManager.MusicLock ? "on" : "off");
        music = UIManager.MusicLock ? 0 : 1;

        this["chinese"].Set(UIManager.instance.playerInfo.language.Equals("中文") ? Color.yellow : Color.grey);
        this["english"].Set(!UIManager.instance.playerInfo.language.Equals("中文") ? Color.yellow : Color.grey);

        base.Init();
    }

    public void ChooseItem(string name)
    {
		GameAudioManager.PlayAudio ("ui_confirm");
        // Reads the fifth character as the tab index, so names need at least five characters. For
        // example, "btn_2" highlights button 2, shows item2 and hides the previous item. Clicking
        // the tab that is already open skips the swap.
        if (name.Substring(4, 1) != lastHit)
        {
            this["btn_" + lastHit].target.GetComponent<UISprite>().color = new Color(39 / 255f, 39 / 255f, 39 / 255f);
            this["btn_" + lastHit].Set(1);
            this["btn_" + name.Substring(4, 1)].target.GetComponent<UISprite>().color = new Color(120 / 255f, 120 / 255f, 120 / 255f);
            this["btn_" + name.Substring(4, 1)].Set(2);
            this["item" + name.Substring(4,1)].target.gameObject.SetActive(true);
            this["item" + lastHit].target.gameObject.SetActive(false);
			lastHit = name.Substring(4, 1);
        }

        // Returning to tab 0 re-reads the locks so the toggles match any change made elsewhere.
        if (name.Substring(4, 1).Equals("0"))
        {
            this["btns0"].Set(UIManager.SoundLock ? "on" : "off");
            sound = UIManager.SoundLock ? 0 : 1;
            this["btnm1"].Set(UIManager.MusicLock ? "on" : "off");
            music = UIManager.MusicLock ? 0 : 1;
        }

    }

    #region 音乐控制函数

    public void MusciCtr(string name)
    {
		GameAudioManager.PlayAudio ("ui_confirm");
        // Digit 0 toggles sound and digit 1 toggles music. Any other digit changes nothing but
        // still saves and refreshes the volume.
        switch (name.Substring(4, 1))
        {
            case "0":
                if (sound == 0)
                {
                    sound = 1;
                    this["btns0"].Set("off");
                    UIManager.SoundLock = false;
                    UIManager.instance.playerInfo.sound = false;
                }
                else
                {
                    sound = 0;
                    this["btns0"].Set("on");
                    UIManager.SoundLock = true;
                    UIManager.instance.playerInfo.sound = true;
                }
                break;
            case "1":

                if (music == 0)
                {
                    music = 1;
                    this["btnm1"].Set("off");
                    UIManager.MusicLock = false;
                    UIManager.instance.playerInfo.music = false;

                }
                else
                {
                    music = 0;
                    this["btnm1"].Set("on");
                    UIManager.MusicLock = true;
                    UIManager.instance.playerInfo.music = true;
                }

                break;

        }
        // Runs after every call, even when no case matched.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.UpdateBGMVolume();
    }
    public void ChangeLanguage(string language)
    {
        // Sets both the NGUI localization language and the saved language. Unknown values change
        // nothing but are still saved.
        switch (language)
        {
            case "chinese":
                this["chinese"].Set(Color.yellow);
                this["english"].Set(Color.grey);
                Localization.language = "中文";
                UIManager.instance.playerInfo.language = "中文";
                break;
            case "english":
                this["chinese"].Set(Color.grey);
                this["english"].Set(Color.yellow);
                Localization.language = "English";
                UIManager.instance.playerInfo.language = "English";
                break;

        }
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
    }


    public void ApplicationQuit(string name)
    {
		GameAudioManager.PlayAudio ("ui_confirm");
        // Digit 0 destroys the panel; digit 1 takes no action.
        switch (name.Substring(4, 1))
        {
            case "0":
                Destroy(this.gameObject);

                break;
            case "1":


                break;
        }

    }

    public void MoreGames()
    {
        Application.OpenURL("http://www.play.cn");
    }

    #endregion
}
