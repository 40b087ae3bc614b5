/*
 * Runs the pre-race setup panel for the map selected in MainMapUICtrl: it shows the player's
 * currencies and consumables, sells props and starts the race. OpenMainConfigureUICtrl
 * instantiates the panel, wires its dismiss and close callbacks, slides it in and then calls Init.
 * Init loads the map data that InitMapRecommendInfo and StartGameAnim later read. Each purchase
 * saves the player record through LocalDataService, reloads it and refreshes the labels, keeping
 * UIManager.instance.playerInfo in step with storage. Starting a race deducts stamina unless
 * stamina is 999, which is displayed as MAX.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainConfigureUI : GameCtrlBase
{
    /// <summary>
    /// Set in Init and cleared only in Close.
    /// </summary>
    public static MainConfigureUI instance;
    private static Dictionary<string, int> el;
    public MainConfigureUI() { }
    /// <summary>
    /// onDismiss only slides the panel off screen, while onClose is the caller's callback.
    /// OpenMainConfigureUI runs before Init, so its refresh happens before stmap is loaded; that
    /// refresh reads only player data.
    /// </summary>
    public static GameObject OpenMainConfigureUICtrl(GameObject parent, Action onClose)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainConfigureUI/MainConfigureUIpanel"));
        go.name = "MainConfigureUIpanel";
        MainConfigureUI mainConfigureUI = go.GetComponent<MainConfigureUI>();
        mainConfigureUI.onDismiss = new Action(mainConfigureUI.CloseMainConfigureUI);
        mainConfigureUI.onClose = onClose;
        mainConfigureUI.OpenMainConfigureUI();
        mainConfigureUI.Init();
        return go;
    }
    /// <summary>
    /// Map data is looked up by MainMapUICtrl.instance.mapId. When the player is at guide step 5,
    /// guide step 6 opens with StartGame as its callback. base.Init runs last.
    /// </summary>
    protected override void Init()
    {
        instance = this;
        stmap = LocalDataService.GetStMapInfoById(MainMapUICtrl.instance.mapId);
        dymap = LocalDataService.GetDyMapInfoById(MainMapUICtrl.instance.mapId);
        UpdateUIFortuneInfo();
        InitMapRecommendInfo();
        if (UIManager.instance.playerInfo.uiguide == 5)
        {
            UIGuideManager.OpenUIGuidePanel(UIManager.instance.ui, 6, new Action(StartGame), null);
        }
        base.Init();
    }
    /// <summary>
    /// Reloads the player record from LocalDataService before writing any label, so the displayed
    /// values are the stored ones. A stamina value of 999 is shown as MAX and hides the total
    /// label.
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        this["prop0"].Set(UIManager.instance.playerInfo.nos.ToString());
        this["prop1"].Set(UIManager.instance.playerInfo.magnet.ToString());
        this["prop2"].Set(UIManager.instance.playerInfo.fix.ToString());
        if (UIManager.instance.playerInfo.sp == 999)
        {
            this["vit"].Set("MAX");
            this["totalsp"].target.gameObject.SetActive(false);
        }
        else
        {
            this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
        this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
        // Each boost already bought shows its second sprite variant.
        this["rebornSpeed"].Set(UIManager.instance.playerInfo.rebornspeedup ? "fhjs2" : "fhjs");
        this["energy"].Set(UIManager.instance.playerInfo.energybonus ? "pyqh2" : "pyqh");
        this["startSpeed"].Set(UIManager.instance.playerInfo.openningspeedup ? "qdjs2" : "qdjs");
    }
    public void InitMapRecommendInfo()
    {
        this["cityenname"].Set(stmap.cityname);
        this["cityname"].Set(stmap.cityname);
        // The level number shown is one below the map id: id 3 with title T is displayed as '2.T'.
        this["levelname"].Set(string.Format("{0}.{1}", stmap.id - 1, stmap.title));
        StCarInfo stCarInfo = LocalDataService.GetStCarInfoById(stmap.st_carid);
        this["caricon"].Set(stCarInfo.soul);
        // The Chinese car name is used only when the language setting is exactly 中文; any other
        // value shows the English name.
        if (UIManager.instance.playerInfo.language.Equals("中文"))
        {
            this["carname"].Set(stCarInfo.name);
        }
        else
        {
            this["carname"].Set(stCarInfo.enname);
        }
        // The level bonus label is set only when the bonus is non-zero, with a leading plus sign.
        if (stmap.carlevel != 0)
        {
            this["carlevel"].Set("+" + stmap.carlevel);
        }
    }
    /// <summary>
    /// Buys a prop by UI id. '0'–'2' cost 5 diamonds for one nos, magnet or fix; '3'–'5' cost 500
    /// coins and set a one-time boost flag; '6' costs 75 diamonds for 10 of each. A failed check
    /// shows a message and changes nothing, and any other id matches no case.
    /// </summary>
    public void CostProps(string id)
    {
        switch (id)
        {
            case "0":
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    UIManager.instance.playerInfo.nos++;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(35, 5);
                }
                else
                {
                    MessageBoxCtrl.ShowUp("钻石不足!");
                    GameAudioManager.PlayAudio("ui_window");
                }
                break;
            case "1":
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    UIManager.instance.playerInfo.magnet++;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(35, 5);
                }
                else
                {
                    MessageBoxCtrl.ShowUp("钻石不足!");
                    GameAudioManager.PlayAudio("ui_window");
                }
                break;
            case "2":
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    UIManager.instance.playerInfo.fix++;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(35, 5);
                }
                else
                {
                    MessageBoxCtrl.ShowUp("钻石不足!");
                    GameAudioManager.PlayAudio("ui_window");
                }
                break;
            case "3":
                // Enough money and a not-yet-bought flag are required together. The else-if
                // reports a repeat purchase before lack of coins, so a player who already owns the
                // boost sees the repeat message even with enough coins.
                if (UIManager.instance.playerInfo.money >= 500 && UIManager.instance.playerInfo.rebornspeedup == false)
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.rebornspeedup = true;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(29, 500);
                    AchievementManager.UpdateAchievementState(30, 500);
                }
                else if (UIManager.instance.playerInfo.rebornspeedup == true)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.");
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    MessageBoxCtrl.ShowUp("金币不足!");
                    GameAudioManager.PlayAudio("ui_window");
                }
                break;
            case "4":
                if (UIManager.instance.playerInfo.money >= 500 && UIManager.instance.playerInfo.energybonus == false)
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.energybonus = true;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(29, 500);
                    AchievementManager.UpdateAchievementState(30, 500);
                }
                else if (UIManager.instance.playerInfo.energybonus == true)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.");
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    MessageBoxCtrl.ShowUp("金币不足!");
                    GameAudioManager.PlayAudio("ui_window");
                }
                break;
            case "5":
                if (UIManager.instance.playerInfo.money >= 500 && UIManager.instance.playerInfo.openningspeedup == false)
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.openningspeedup = true;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(29, 500);
                    AchievementManager.UpdateAchievementState(30, 500);
                }
                else if (UIManager.instance.playerInfo.openningspeedup == true)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.");
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    MessageBoxCtrl.ShowUp("金币不足!");
                    GameAudioManager.PlayAudio("ui_window");
                }
                break;
            case "6":
                if (UIManager.instance.playerInfo.diamond >= 75)
                {
                    UIManager.instance.playerInfo.diamond -= 75;
                    UIManager.instance.playerInfo.nos += 10;
                    UIManager.instance.playerInfo.magnet += 10;
                    UIManager.instance.playerInfo.fix += 10;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(35, 75);
                }
                else
                {
                    MessageBoxCtrl.ShowUp("钻石不足!");
                    GameAudioManager.PlayAudio("ui_window");
                }
                break;
        }
        // Runs for every id, including failed or unmatched ones: it saves, reloads and redraws.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateUIFortuneInfo();
    }
    /// <summary>
    /// Opens the shop only when PurchaseManager.shopControl is 1; closing the shop refreshes the
    /// fortune labels. The other two gift boxes behave identically.
    /// </summary>
    public void OpenGift1Box()
    {
        if (PurchaseManager.shopControl == 1)
        {
            GameAudioManager.PlayAudio("ui_button");
            ShopUI.OpenShoppUICtrl(UIManager.instance.ui, new Action(UpdateUIFortuneInfo));
        }
    }
    public void OpenGift2Box()
    {
        if (PurchaseManager.shopControl == 1)
        {
            GameAudioManager.PlayAudio("ui_button");
            ShopUI.OpenShoppUICtrl(UIManager.instance.ui, new Action(UpdateUIFortuneInfo));
        }
    }
    public void OpenGift3Box()
    {
        if (PurchaseManager.shopControl == 1)
        {
            GameAudioManager.PlayAudio("ui_button");
            ShopUI.OpenShoppUICtrl(UIManager.instance.ui, new Action(UpdateUIFortuneInfo));
        }
    }
    /// <summary>
    /// Goes straight to StartGame.
    /// </summary>
    public void PlayAD()
    {
        this.StartGame();
    }
    /// <summary>
    /// Grants 10 of each consumable and saves it; the refresh that follows reloads the saved
    /// record.
    /// </summary>
    private void OnGuideClick()
    {
        UIManager.instance.playerInfo.nos += 10;
        UIManager.instance.playerInfo.magnet += 10;
        UIManager.instance.playerInfo.fix += 10;
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UpdateUIFortuneInfo();
    }
    /// <summary>
    /// isStarting stops repeated taps from starting a second countdown.
    /// </summary>
    public void StartGame()
    {
        if (!this.isStarting)
        {
            StartCoroutine(StartGameAnim());
        }
    }
    /// <summary>
    /// With too little stamina, shows a message and leaves isStarting false so the player can
    /// retry. Otherwise the label shows the value before deduction, stamina is deducted and saved,
    /// and after a 0.75 s animation the race starts with the menu's selected car and role.
    /// </summary>
    public IEnumerator StartGameAnim()
    {
        if (UIManager.instance.playerInfo.sp < this.stmap.vitnum)
        {
            MessageBoxCtrl.ShowUp("体力不足！");
            GameAudioManager.PlayAudio("ui_window");
        }
        else
        {
            isStarting = true;
            GameAudioManager.PlayBGM("ui_begin");
            // Stamina of 999 is treated as unlimited: nothing is deducted or saved.
            if (UIManager.instance.playerInfo.sp == 999)
            {
                this["vit"].Set("MAX");
                this["totalsp"].target.gameObject.SetActive(false);
            }
            else
            {
                this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
                UIManager.instance.playerInfo.sp -= this.stmap.vitnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            }
            this["vitanim"].target.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.75f);
            GameManager.StartGame(UIManager.instance.playerInfo, this.stmap, this.dymap, MainMenuUICtrl.instance.car, MainMenuUICtrl.instance.hasCar, MainMenuUICtrl.instance.roleInfo, MainMenuUICtrl.instance.hasRoleInfo);
        }
    }
    /// <summary>
    /// Full teardown: clears the static instance and returns to the map before base.Close.
    /// </summary>
    public override void Close()
    {
        instance = null;
        GameAudioManager.PlayAudio("ui_back");
        MainMapUICtrl.instance.ConfigureToMainMap();
        base.Close();
    }
    /// <summary>
    /// Slides the panel 1500 units up off screen over 0.1 s without destroying it or clearing
    /// instance.
    /// </summary>
    public void CloseMainConfigureUI()
    {
        GameAudioManager.PlayAudio("ui_back");
        MainMapUICtrl.instance.ConfigureToMainMap();
        UIManager.PanelTweenPosition(this.gameObject, 0.1f, Vector3.zero, new Vector3(0f, 1500f, 0f));
    }
	/// <summary>
	/// Refreshes the labels first so the panel slides in with current values, then tweens it from
	/// 1500 units above to the origin.
	/// </summary>
	public void OpenMainConfigureUI()
    {
        this.UpdateUIFortuneInfo();
        UIManager.PanelTweenPosition(this.gameObject, 0.1f, new Vector3(0f, 1500f, 0f), Vector3.zero);
    }
	/// <summary>
	/// Set once a race start has been committed.
	/// </summary>
	private bool isStarting;
    private StMapInfo stmap;
    private DyMapInfo dymap;
}
