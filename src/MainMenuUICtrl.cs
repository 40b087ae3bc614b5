/*
 * Runs the main-menu car showroom: the player browses cars with the arrows or the S/A/B/C quality
 * selector, sees their stats, and can buy, upgrade, recolor or race with them. It also opens the
 * other panels from here. OpenMainMenuUICtrl creates the panel and calls Init, which loads the
 * player record, opens the 3D companion panel and starts InitAllCars to spawn one model per car.
 * After any selection change, UpdateInterface, CheckCarComponent and ChangeCar run in that order.
 * They share carId, car, hasCar and the colour settings, and every change to
 * UIManager.instance.playerInfo is saved through LocalDataService. Leaving the menu goes through
 * CloseMainMenuUI, and each sub-panel's close callback comes back through OpenMainMenuUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;

public class MainMenuUICtrl : GameCtrlBase
{
    /// <summary>
    /// Loads the panel prefab from Resources, adds it under parent, gives it a fixed name and runs
    /// Init on its MainMenuUICtrl component, then returns the panel GameObject rather than the
    /// controller. If the prefab carries no such component, GetComponent returns null and the Init
    /// call throws.
    /// </summary>
    public static GameObject OpenMainMenuUICtrl(GameObject parent)
    {
        var prefab = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MainMenuUIPanel"));
        prefab.name = "MainMenuUIPanel";
        var ctrl = prefab.GetComponent<MainMenuUICtrl>();
        ctrl.Init();
        return prefab;
    }

    /// <summary>
    /// Set by Init to the most recently initialised panel, so other code reaches the live
    /// controller through it.
    /// </summary>
    public static MainMenuUICtrl instance;

    /// <summary>
    /// 战斗力
    /// </summary>
    public static int tcombatnum = 0;

    string btnName;

    /// <summary>
    /// Holds the settings panel opened by ApplicationQuit; null means it is closed, and each call
    /// toggles between the two states.
    /// </summary>
    public static GameObject setup = null;
    /// <summary>
    /// 触发UI
    /// </summary>
    bool touchIsUp;
    public static int testDriveCarId = 0;
    //是否显示界面方向
    bool isDirection;

    public static List<string> skuList = new List<string>();
    /// <summary>
    /// When this is set before Init runs, Init clears it and jumps straight to StartGame.
    /// </summary>
    public static bool goToMap = false;
    /// <summary>
    /// Chooses the mode of CloseMainMenuUI: true switches to the 3D colour view, false just hides
    /// the menu. OpenMainMenuUI closes the 3D camera when this is true and then resets it to false.
    /// </summary>
    public bool isEnter3D;
    public GameObject parentCar;
    public StCarInfo car;
    public DyCarInfo hasCar;
    public StRoleInfo roleInfo;
    public DyRoleInfo hasRoleInfo;
    public PlayerInfo playerInfo;
    /// <summary>
    /// True while the menu is hidden. Update ignores selector drags and releases while it is set.
    /// </summary>
    public bool isOut;
    /// <summary>
    /// 1-based id of the car being browsed; carList[carId - 1] is its model. The arrows keep it
    /// between 1 and the static car count minus 5.
    /// </summary>
    public int carId;
    /// <summary>
    /// Colour settings of the current car. They are reloaded by InitAllCars, CheckCarComponent and
    /// ChangeCarColour, and InitCarColorBtn reads its button colours, so one of those must run
    /// first.
    /// </summary>
    SysCarHighModelColorSettings sccs;
    /// <summary>
    /// The five model colour strings of sccs, color1 to color5 in order. UpdateCarColor and
    /// ChangeCarColour pass them to Tools, so they must belong to the car being coloured.
    /// </summary>
    string[] colors;
    /// <summary>
    /// InitCarColorBtn indexes this list 0 to 4, so it needs at least five tweens.
    /// </summary>
    public List<TweenPosition> colorTps;
    public int roleId = 1;
    public bool isMainMenuOn = true;
    public List<string> mainMenuInfo = new List<string>();
    /// <summary>
    /// One model per static car with id of 100 or less, in array order. ChangeCar and InitAllCars
    /// assume list position equals id minus 1.
    /// </summary>
    List<GameObject> carList = new List<GameObject>();

    /// <summary>
    /// The order matters: the 3D panel must exist before InitAllCars parents the models under it,
    /// and the player record must be loaded before car, hasCar and the labels read it.
    /// </summary>
    protected override void Init()
    {
        // InitAllCars and ChangeCar reach the model parent and camera through
        // MainMenu3DUICtrl.instance, which this call creates.
        MainMenu3DUICtrl.OpenMainMenu3DUICtrl(UIManager.instance["3DUI"].target.gameObject);

        isFirst = true;
        //初始化玩家信息
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        instance = this;
        roleId = UIManager.instance.playerInfo.roleid;
        carId = UIManager.instance.playerInfo.carid;
        car = LocalDataService.GetStCarInfoById(carId);
        // Null when the player does not own the browsed car. That null drives the locked UI,
        // blocks StartGame and sends UpdateCombatnum to the static stats.
        hasCar = LocalDataService.GetDyCarInfoByStId(car.id);
        roleInfo = LocalDataService.GetStRoleById(roleId);
        hasRoleInfo = LocalDataService.GetDyRoleById(roleId);
        // StartCoroutine runs InitAllCars synchronously up to its first yield, so the models are
        // spawned and coloured at once; the camera placement waits for the next fixed update.
        StartCoroutine(InitAllCars());
        isFirst = false;
        // The team name comes from the Chinese or the English field, depending on whether the
        // language string equals the one fixed value.
        this["teamname"].Set(UIManager.instance.playerInfo.language.Equals("中文") ? UIManager.instance.playerInfo.teamname_cn : UIManager.instance.playerInfo.teamname_en);
        if (!AchievementBox.isShow)
        {
            AchievementManager.OpenAchievementBox();
        }
        if (goToMap)
        {
            goToMap = false;
            StartGame();
        }
        // This is the same refresh chain used after every selection change; UpdateCombatnum also
        // runs again inside UpdateInterface.
        UpdateInterface();
        CheckCarComponent();
        UpdateCombatnum();
        RefreshGiftGrid();
        //第一次进游戏弹出体验基金提示
        if (PlayerPrefs.GetInt("firstgame") == 0)
        {
            // PlayerPrefs.GetInt returns 0 when the key is absent, so the reward box appears until
            // its button is pressed. Pressing it stores 1, adds 5000 money and 200 diamonds,
            // saves, and then starts the UI guide if it has not begun. That guide's continuation
            // is StartGame.
            MessageBoxCtrl.ShowUp("点击领取获得5000金币和200钻石!", "领取", () =>
            {
                PlayerPrefs.SetInt("firstgame", 1);
                UIManager.instance.playerInfo.money += 5000;
                UIManager.instance.playerInfo.diamond += 200;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                UpdateUIFortuneInfo();
                if (UIManager.instance.playerInfo.uiguide == 0) UIGuideManager.OpenUIGuidePanel(UIManager.instance.ui, 1, StartGame, null);
            });
        }
        else
        {
            // A player who has already claimed the reward but has uiguide still at 0 gets the
            // guide at once instead.
            if (UIManager.instance.playerInfo.uiguide == 0) UIGuideManager.OpenUIGuidePanel(UIManager.instance.ui, 1, StartGame, null);
        }
        // The shop button shows only when shopControl is 1, the same gate OpenShopUI checks.
        this["btn_shop"].target.gameObject.SetActive(PurchaseManager.shopControl == 1);
        this["btngrid"].Set(true);
        // The base Init runs last, after every label and button has been set.
        base.Init();
    }

    /// <summary>
    /// Start runs after Init, since Init is called straight from OpenMainMenuUICtrl. The upgrade
    /// table therefore only exists from here on, and it is rebuilt on each new panel.
    /// </summary>
    void Start()
    {
        UpdateUIFortuneInfo();
        isOut = false;

        // The first index is the quality row (S=0, A=1, B=2, C=3), the second is the stat (0
        // speed, 1 hp, 2 mana), and the third is the star tier 0 to 3. For example, an A car
        // upgraded in tier 1 gains data[1][0][1]=8 speed, data[1][1][1]=36 hp and data[1][2][1]=20
        // mana.
        data = new float[4][][]{
            new float[][]{
                new float[] { 8, 10, 12, 18 },
                new float[] { 34, 40, 46, 52 },
                new float[] { 20, 25, 30, 35 }
            },
            new float[][]{
                new float[] { 6, 8, 10, 16 },
                new float[] { 30, 36, 42, 48 },
                new float[] { 15, 20, 25, 30 }
            },
            new float[][]{
                new float[] { 4, 6, 8, 14 },
                new float[] { 24, 30, 36, 42 },
                new float[] { 10, 15, 20, 25 }
            },
            new float[][]{
                new float[] { 2, 4, 6, 12 },
                new float[] { 20, 26, 32, 38 },
                new float[] { 5, 10, 15, 20}
            }
        };
        // The sign-up panel opens once per needSignUp flag, and only after the guide has reached
        // step 6.
        if (UIManager.needSignUp && UIManager.instance.playerInfo.uiguide >= 6)
        {
            UIManager.needSignUp = false;
            OpenSignUpUI();
        }
    }
    /// <summary>
    /// Id of the model currently at the origin, set by InitAllCars and ChangeCar.
    /// </summary>
    int lastId;
    /// <summary>
    /// Quality row into data, chosen in UpdateDyCarInfo.
    /// </summary>
    int index;
    /// <summary>
    /// Star tier into data, chosen in UpdateDyCarInfo from the star before the upgrade.
    /// </summary>
    int lstarNum;
    /// <summary>
    /// Handles the back keys and the press, drag and release gesture of the quality selector on
    /// btn_C.
    /// </summary>
    void Update()
    {
        // Escape and Backspace both call Exit, which quits through the Android activity.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace)) Exit();

        // While the button or finger is held, the selector follows whichever quality button is
        // under the pointer.
        if (Input.GetMouseButton(0) && !isOut)
        {
            // && binds tighter than ||, so this returns when nothing is selected, or when the
            // selected object is neither carBoxCollider nor btn_C.
            if (UICamera.selectedObject == null || !UICamera.selectedObject.name.Equals("carBoxCollider") && !UICamera.selectedObject.name.Equals("btn_C")) return;
            // Only a press that began on btn_C opens the selector, and not while ClCanCheck is
            // still closing the previous one.
            if (UICamera.selectedObject.name.Equals("btn_C") && clCanCheck)
            {

                if (!touchIsUp) touchIsUp = true;
                isDirection = true;
                // btn_C carries two BoxColliders. Opening the selector turns the first off and the
                // second on, and ClCanCheck swaps them back.
                if (this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled)
                {
                    this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled = false;
                    this["btn_C"].target.GetComponents<BoxCollider>()[1].enabled = true;
                }
                this["cl_bg"].target.GetComponent<TweenPosition>().PlayForward();
                // The highlight and the "Cico" sprite are set only once per drag, on the first
                // frame the highlight is still disabled.
                if (!this["clselected"].target.GetComponent<UISprite>().enabled)
                {
                    this["clselected"].target.GetComponent<UISprite>().enabled = true;
                    this["btn_C"].target.GetComponent<UISprite>().spriteName = "Cico";
                }
                // The collider the pointer last hit decides the highlighted quality. Buttons
                // tinted pure black are skipped, and the highlight tweens to the chosen button
                // over 0.01s while clSelectedName records it.
                if (UICamera.lastHit.collider.name.Equals("btn_S"))
                {
                    if (this["btn_S"].target.GetComponent<UISprite>().color != Color.black)
                    {
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_S"].target.transform.localPosition);
                        clSelectedName = "btn_S";
                    }
                }
                else if (UICamera.lastHit.collider.name.Equals("btn_A"))
                {
                    if (this["btn_A"].target.GetComponent<UISprite>().color != Color.black)
                    {
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_A"].target.transform.localPosition);
                        clSelectedName = "btn_A";
                    }
                }
                else if (UICamera.lastHit.collider.name.Equals("btn_B"))
                {
                    if (this["btn_B"].target.GetComponent<UISprite>().color != Color.black)
                    {
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_B"].target.transform.localPosition);
                        clSelectedName = "btn_B";
                    }
                }
                else if (UICamera.lastHit.collider.name.Equals("btn_C"))
                {
                    if (this["btn_C"].target.GetComponent<UISprite>().color != Color.black)
                    {
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_C"].target.transform.localPosition);
                        clSelectedName = "btn_C";
                    }
                }
            }
        }
        // On release after a drag that opened the selector, further drags are locked and
        // ClCanCheck applies the chosen quality.
        if (Input.GetMouseButtonUp(0) && !clSelectedName.Equals(string.Empty) && touchIsUp && !isOut)
        {
            GameAudioManager.PlayAudio("ui_change");
            clCanCheck = false;
            StartCoroutine(ClCanCheck());
        }
    }
    /// <summary>
    /// False from release until ClCanCheck finishes, which blocks a new selector drag in between.
    /// </summary>
    bool clCanCheck = true;
    /// <summary>
    /// Always "btn_" plus a quality letter, because UpdateInterface reads the letter at position 4:
    /// "btn_A".Substring(4, 1) is "A".
    /// </summary>
    string clSelectedName = "btn_C";
    /// <summary>
    /// Closes the selector, copies the chosen button's sprite onto btn_C and restores its
    /// colliders. After 0.3s it refreshes while isDirection is still true, so UpdateInterface picks
    /// a car by quality and moves carId to it; ChangeCar then shows that model. The flags are reset
    /// only after that refresh, because clearing isDirection earlier would keep the old carId.
    /// </summary>
    private IEnumerator ClCanCheck()
    {
        this["clselected"].target.GetComponent<UISprite>().enabled = false;
        this["cl_bg"].target.GetComponent<TweenPosition>().PlayReverse();
        this["btn_C"].target.GetComponent<UISprite>().spriteName = this[clSelectedName].target.GetComponent<UISprite>().spriteName;
        this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled = true;
        this["btn_C"].target.GetComponents<BoxCollider>()[1].enabled = false;
        yield return new WaitForSeconds(0.3f);
        UpdateInterface();
        CheckCarComponent();
        ChangeCar(lastId, carId);
        clCanCheck = true;
        touchIsUp = false;
        isDirection = false;
    }

    /// <summary>
    /// 是第一次进当前界面?
    /// </summary>
    bool isFirst = true;

    /// <summary>
    /// 初始化3D界面
    /// </summary>
    public IEnumerator InitAllCars()
    {
        // The static car list is reloaded on every call, and the arrows' range and the prefab
        // numbers follow its order.
        stCarInfos = LocalDataService.GetAllStCarInfo();
        // The models are spawned only while isInit is false.
        if (!isInit)
        {
            for (int i = 0; i < stCarInfos.Length; i++)
            {
                // Static entries with id above 100 get no model.
                if (stCarInfos[i].id > 100) continue;
                // The prefab number is the array position plus one, so i = 0 loads "Car/Car1"
                // under the 3D panel's carList object.
                go = NGUITools.AddChild(MainMenu3DUICtrl.instance["carList"].target.gameObject, Resources.Load<GameObject>(string.Format("Car/Car{0}", i + 1)));
                // Models are hidden by parking them at (1000,1000,1000) rather than deactivating
                // them; ChangeCar uses the same trick.
                go.transform.localPosition = new Vector3(1000, 1000, 1000);
                // The showroom copies lose their Rigidbody and BoxCollider so they stay where they
                // are put. Destroy takes effect at the end of the frame.
                Destroy(go.GetComponent<Rigidbody>());
                Destroy(go.GetComponent<BoxCollider>());
                go.name = i + "";
                carList.Add(go);
                //初始化颜色描边
                dyCar = LocalDataService.GetDyCarInfoByStId(stCarInfos[i].id);
                sccs = CarColorSettingManager.InitCarHighModelColorSetting(stCarInfos[i].id);
                // colors must be set to this car's palette before UpdateCarColor, because that
                // method reads the field rather than taking the palette as an argument.
                colors = new[] { sccs.color1, sccs.color2, sccs.color3, sccs.color4, sccs.color5 };
                curCar = carList[i];
                UpdateCarColor(go, dyCar);
            }
        }
        // Waits one fixed update, after the deferred Destroy calls have run, before placing the
        // player's car.
        yield return new WaitForFixedUpdate();

        // playerInfo.carid must be between 1 and carList.Count, because it indexes the list as
        // carid - 1.
        carList[UIManager.instance.playerInfo.carid - 1].transform.localPosition = Vector3.zero;
        carList[UIManager.instance.playerInfo.carid - 1].transform.localEulerAngles = Vector3.zero;
        curCar = carList[UIManager.instance.playerInfo.carid - 1];
        MainMenu3DUICtrl.instance.rotateCamera.rotTarget = curCar.transform;
        lastId = UIManager.instance.playerInfo.carid;
        // A fixed camera pose and field of view of 55, kept in lastPos, lastRot and lastFOV and
        // applied to Camera3D.
        lastPos = new Vector3(0.2562943f, 0.968109f, 3.409849f);
        lastRot = new Vector3(11.35431f, -175.334f, 0);
        lastFOV = 55;
        MainMenu3DUICtrl.instance["Camera3D"].target.transform.localPosition = lastPos;
        MainMenu3DUICtrl.instance["Camera3D"].target.transform.localEulerAngles = lastRot;
        MainMenu3DUICtrl.instance["Camera3D"].target.GetComponent<Camera>().fieldOfView = lastFOV;
    }

    /// <summary>
    /// 切换车辆
    /// </summary>
    public void ChangeCar(int tempId, int id)
    {
        // Parks every other model at (1000,1000,1000) and puts the model for the 1-based id at the
        // origin with zero rotation. The orbit camera then follows it and curCar points to it for
        // recolouring.
        for (int i = 0; i < carList.Count; i++)
        {
            if (i != id - 1) carList[i].transform.localPosition = Vector3.one * 1000;
        }
        carList[id - 1].transform.localPosition = Vector3.zero;
        carList[id - 1].transform.localEulerAngles = Vector3.zero;
        curCar = carList[id - 1];
        lastId = id;
        MainMenu3DUICtrl.instance.rotateCamera.rotTarget = curCar.transform;
    }


    /// <summary>
    /// 更新显示界面
    /// </summary>
    public void UpdateInterface()
    {
        // The car comes from carId during arrow browsing. After a selector drag it is the car
        // LocalDataService returns for the chosen quality letter, and carId is switched to it.
        if (!isDirection)
        {
            if (isFirst)
            {
                car = LocalDataService.GetStCarInfoById(carId);
                // The btn_C sprite name is the quality plus "ico", so quality "A" gives "Aico".
                this["btn_C"].target.GetComponent<UISprite>().spriteName = car.quality + "ico";
            }
            else
            {
                car = LocalDataService.GetStCarInfoById(carId);
                this["btn_C"].target.GetComponent<UISprite>().spriteName = car.quality + "ico";
            }
        }
        else
        {
            // clSelectedName "btn_S" yields the letter "S".
            car = LocalDataService.GetStCarInfoByQuality(clSelectedName.Substring(4, 1));
            this["btn_C"].target.GetComponent<UISprite>().spriteName = car.quality + "ico";
            carId = car.id;
        }

        // Ownership is re-read on every refresh; null selects the locked branch below.
        hasCar = LocalDataService.GetDyCarInfoByStId(carId);
        if (hasCar != null)
        {
            // Star 9 is the cap, so the upgrade and compose buttons hide once a car reaches it.
            this["btn_plus"].target.gameObject.SetActive(hasCar.star == 9 ? false : true);
            this["btn_buycar"].target.gameObject.SetActive(false);
            this["btn_compose"].target.gameObject.SetActive(hasCar.star == 9 ? false : true);
            this["lock"].target.gameObject.SetActive(false);
            this["cvspeed"].Set(hasCar.speed.ToString());
            this["cvhp"].Set(hasCar.hp.ToString());
            this["cvmana"].Set(hasCar.mana.ToString());
            // Bar fill is the stat over a fixed maximum: speed / 600, hp / 700, mana / 550. A
            // speed of 300 fills half the bar.
            this["speedexp"].Set(hasCar.speed / 600f);
            this["hpexp"].Set(hasCar.hp / 700f);
            this["manaexp"].Set(hasCar.mana / 550f);
            if (UIManager.instance.playerInfo.language.Equals("中文")) this["carname"].Set(car.name + "");
            else this["carname"].Set(car.enname + "");
            FlashCtrl.OpenFlash(this["carname"].target.gameObject, 40f, 1f, FlashCtrl.FlashType.center);
            this["carlevel"].Set(string.Format(" {0}", hasCar.star));
            // Browsing onto an owned car makes it the player's current car and saves it; browsing
            // locked cars leaves the saved carid unchanged.
            UIManager.instance.playerInfo.carid = hasCar.st_id;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        }
        else
        {
            this["btn_plus"].target.gameObject.SetActive(false);
            this["btn_buycar"].target.gameObject.SetActive(true);
            this["btn_compose"].target.gameObject.SetActive(false);
            this["lock"].target.gameObject.SetActive(true);
            this["locktext"].Set(UIManager.instance.playerInfo.language.Equals("中文") ? "尚未拥有" : "Lock");
            this["cvspeed"].Set(car.speed.ToString());
            this["cvhp"].Set(car.hp.ToString());
            this["cvmana"].Set(car.mana.ToString());
            this["speedexp"].Set(car.speed / 600f);
            this["hpexp"].Set(car.hp / 700f);
            this["manaexp"].Set(car.mana / 550f);
            if (UIManager.instance.playerInfo.language.Equals("中文")) this["carname"].Set(car.name + "");
            else this["carname"].Set(car.enname + "");
            FlashCtrl.OpenFlash(this["carname"].target.gameObject, 40f, 1f, FlashCtrl.FlashType.center);
            this["carlevel"].Set("0");
            // The price label follows money bands: above 500 it shows coins (800 gives "800Coins"
            // in English), 100 to 500 shows diamonds, and 1 to 49 shows a dollar amount. Any other
            // value leaves the previous label text in place.
            if (car.money > 500)
            {
                if (UIManager.instance.playerInfo.language.Equals("中文")) this["price"].Set(string.Format("{0}金币", car.money));
                else this["price"].Set(string.Format("{0}Coins", car.money));
            }
            else if (car.money >= 100 && car.money <= 500)
            {
                if (UIManager.instance.playerInfo.language.Equals("中文")) this["price"].Set(string.Format("{0}钻石", car.money));
                else this["price"].Set(string.Format("{0}Diamonds", car.money));
            }
            else if (car.money > 0 && car.money < 50)
            {
                this["price"].Set(string.Format("$ {0}", car.money));
            }
        }
        UpdateCombatnum();
    }
    /// <summary>
    /// Shows the total car count (static entries minus 5) and the owned count, and reports the
    /// owned count to achievement 23. It then reloads sccs and colors for carId, so the colour
    /// buttons and recolouring match the car now shown.
    /// </summary>
    public void CheckCarComponent()
    {
        if (!isDirection && isFirst) car = LocalDataService.GetStCarInfoById(carId);
        StCarInfo[] tempcars = LocalDataService.GetAllStCarInfo();
        DyCarInfo[] tempdycars = LocalDataService.GetAllDyCarInfo();
        this["totalcarnum"].Set((tempcars.Length - 5).ToString());
        this["hascarnum"].Set(tempdycars.Length.ToString());
        //成就系统-拥有车の数量
        AchievementManager.UpdateAchievementState(23, tempdycars.Length);
        if (!AchievementBox.isShow) AchievementManager.OpenAchievementBox();

        sccs = CarColorSettingManager.InitCarHighModelColorSetting(carId);
        colors = new[] { sccs.color1, sccs.color2, sccs.color3, sccs.color4, sccs.color5 };
    }

    /// <summary>
    /// 更新车辆信息
    /// </summary>
    public void UpdateCarInfo()
    {
        // Refreshes the rank first, then the showroom labels, the counts and the colour palette;
        // UpdateCombatnum ends up running twice.
        RankManager.UpdateFightPointRank();
        UpdateInterface();
        CheckCarComponent();
        UpdateCombatnum();
    }

    /// <summary>
    /// 更新车辆颜色
    /// </summary>
    public void UpdateCarColor(GameObject car, DyCarInfo dyCar)
    {
        // For an owned car, this moves the colour frame to the button named by the saved colour
        // index and applies that colour. For an unowned car it hides the frame and applies colour
        // 0.
        if (dyCar != null)
        {
            this["cselectframe"].target.transform.localPosition = this[dyCar.color.ToString()].target.transform.localPosition;
            Tools.ChangeCarHighModelColor1(car, dyCar, colors, dyCar.color);
        }
        else
        {
            NGUITools.SetActive(this["cselectframe"].target.gameObject, false);
            Tools.ChangeCarHighModelColor1(car, dyCar, colors, 0);
        }
    }

    /// <summary>
    /// A one-star upgrade for 50 diamonds. It does nothing when the browsed car is not owned or is
    /// already at star 9.
    /// </summary>
    public void Compose()
    {
        if (hasCar == null) return;
        starNum = hasCar.star;
        if (starNum < 9)
        {
            if (UIManager.instance.playerInfo.diamond >= 50)
            {
                GameAudioManager.PlayAudio("ui_level_up");
                // UpdateDyCarInfo saves and then reloads playerInfo, so the 50 diamonds are taken
                // from the reloaded record and saved again.
                UpdateDyCarInfo(1);
                UIManager.instance.playerInfo.diamond -= 50;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                UpdateUIFortuneInfo();
                //钻石消费记录
                AchievementManager.UpdateAchievementState(35, 50);
                AchievementManager.OpenAchievementBox();
            }
            else
            {
                // The Chinese message is text only; the English one adds a button that opens the
                // shop.
                if (UIManager.instance.playerInfo.language.Equals("中文"))
                    MessageBoxCtrl.ShowUp("钻石不足!");
                else
                    MessageBoxCtrl.ShowUp("you need more Diamonds", "Get more", OpenShopUI, null);
                GameAudioManager.PlayAudio("ui_window");
            }
        }
    }

    /// <summary>
    /// For 300 diamonds, raises the player's saved current car (playerInfo.carid, not necessarily
    /// the browsed carId) straight to star 9. The diamonds are charged and saved before the car is
    /// loaded.
    /// </summary>
    public void SuperCompose()
    {
        GameAudioManager.PlayAudio("ui_window");
        if (UIManager.instance.playerInfo.diamond >= 300)
        {
            GameAudioManager.PlayAudio("ui_level_up");
            UIManager.instance.playerInfo.diamond -= 300;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            UpdateUIFortuneInfo();
            int index = 0;
            int star = 0;
            StCarInfo sci = LocalDataService.GetStCarInfoById(UIManager.instance.playerInfo.carid);
            DyCarInfo dci = LocalDataService.GetDyCarInfoByStId(UIManager.instance.playerInfo.carid);
            // Qualities other than S, A, B and C leave the row at 0, the S row.
            if (sci.quality == "S") index = 0;
            else if (sci.quality == "A") index = 1;
            else if (sci.quality == "B") index = 2;
            else if (sci.quality == "C") index = 3;

            //折算过程
            for (int i = dci.star; i < 9; i++)
            {
                // Each step first raises the star and then picks the tier: stars 1 to 3 use tier
                // 0, 4 to 6 tier 1, 7 and 8 tier 2, and 9 tier 3. For an S car at star 7, the
                // steps to 8 and 9 add 12+18=30 speed and 46+52=98 hp.
                dci.star++;
                if (dci.star < 4) star = 0;
                else if (dci.star < 7) star = 1;
                else if (dci.star < 9) star = 2;
                else star = 3;
                dci.speed += Mathf.CeilToInt(data[index][0][star]);
                dci.hp += Mathf.CeilToInt(data[index][1][star]);
                dci.mana += Mathf.CeilToInt(data[index][2][star]);
            }
            // The stat changes are saved once after the loop, and UpdateCarInfo then redraws the
            // showroom from storage.
            LocalDataService.UpdateDyCar(dci);
            UpdateCarInfo();
            //成就系统-一键升级
            AchievementManager.UpdateAchievementState(36, 1);
            // The three star-milestone achievements each get 1, matching the milestones
            // UpdateDyCarInfo reports one by one.
            AchievementManager.UpdateAchievementState(37, 1);
            AchievementManager.UpdateAchievementState(38, 1);
            //钻石消费记录
            AchievementManager.UpdateAchievementState(35, 300);
            if (!AchievementBox.isShow) AchievementManager.OpenAchievementBox();
        }
        else
        {
            if (UIManager.instance.playerInfo.language.Equals("中文"))
                MessageBoxCtrl.ShowUp("钻石不足!");
            else
                MessageBoxCtrl.ShowUp("you need more Diamonds", "Get more", OpenShopUI, null);
            GameAudioManager.PlayAudio("ui_window");
        }
    }

    /// <summary>
    /// The purchase bands are prices above 500 paid in coins and prices above 50 up to 500 paid in
    /// diamonds. Any other price only plays the sound.
    /// </summary>
    public void BuyCar()
    {
        GameAudioManager.PlayAudio("ui_buy");
        // The selector name is taken from the quality of the car held before car is reloaded for
        // carId.
        clSelectedName = string.Format("btn_{0}", car.quality);
        car = LocalDataService.GetStCarInfoById(carId);
        //金币结算
        if (car.money > 500 && UIManager.instance.playerInfo.money >= car.money)
        {
            // For a price of 800 and 1000 coins, the player is left with 200. The deduction is
            // already in playerInfo when UpdateDyCarInfo saves it.
            UIManager.instance.playerInfo.money -= (int)car.money;
            hasCar = new DyCarInfo();
            // hasCar is a fresh record, and UpdateDyCarInfo(0) fills it from the static car and
            // inserts it as owned at star 0.
            UpdateDyCarInfo(0);
            UpdateInterface();
            CheckCarComponent();
            UpdateUIFortuneInfo();
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            //购买紀錄
            AchievementManager.UpdateAchievementState(29, (int)car.money);
            AchievementManager.UpdateAchievementState(30, (int)car.money);
            if (!AchievementBox.isShow)
            {
                AchievementManager.OpenAchievementBox();
            }
        }
        else if (car.money > 500 && UIManager.instance.playerInfo.money < car.money)
        {
            if (UIManager.instance.playerInfo.language.Equals("中文"))
                MessageBoxCtrl.ShowUp("金币不足!");
            else
                MessageBoxCtrl.ShowUp("you need more Coins", "Get more", OpenShopUI, null);
            GameAudioManager.PlayAudio("ui_window");
        }
        //钻石结算
        else if (car.money > 50 && car.money <= 500 && UIManager.instance.playerInfo.diamond >= car.money)
        {
            UIManager.instance.playerInfo.diamond -= (int)car.money;
            hasCar = new DyCarInfo();
            UpdateDyCarInfo(0);
            UpdateInterface();
            CheckCarComponent();
            UpdateUIFortuneInfo();
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            //钻石消费记录
            AchievementManager.UpdateAchievementState(35, (int)car.money);
            if (!AchievementBox.isShow)
            {
                AchievementManager.OpenAchievementBox();
            }
        }
        else if (car.money > 50 && car.money <= 500 && UIManager.instance.playerInfo.diamond < car.money)
        {
            if (UIManager.instance.playerInfo.language.Equals("中文"))
                MessageBoxCtrl.ShowUp("钻石不足!");
            else
                MessageBoxCtrl.ShowUp("you need more Diamonds", "Get more", OpenShopUI, null);
            GameAudioManager.PlayAudio("ui_window");
        }
    }

    /// <summary>
    /// Camera pose and field of view set by InitAllCars for Camera3D.
    /// </summary>
    public Vector3 lastPos = Vector3.zero;
    public Vector3 lastRot = Vector3.zero;
    public int lastFOV;
    //成本系数
    public static float[][][] data = null;

    /// <summary>
    /// With num 0, this builds a newly bought car from the static stats. With any other value, it
    /// adds one star, increasing each stat by the data entry for the car's quality and its current
    /// tier. Both paths save, make the car the player's current car and refresh the UI.
    /// </summary>
    public void UpdateDyCarInfo(int num)
    {
        this["lock"].target.gameObject.SetActive(false);
        // Qualities other than S, A, B and C leave index at its previous value.
        if (car.quality == "S") index = 0;
        else if (car.quality == "A") index = 1;
        else if (car.quality == "B") index = 2;
        else if (car.quality == "C") index = 3;
        // The tier comes from the star before the increment: 0 to 2 gives tier 0, 3 to 5 tier 1, 6
        // and 7 tier 2, 8 tier 3. A B car at star 5 gains 6 speed, 30 hp and 15 mana and moves to
        // star 6.
        if (hasCar.star < 3) lstarNum = 0;
        else if (hasCar.star < 6) lstarNum = 1;
        else if (hasCar.star < 8) lstarNum = 2;
        else lstarNum = 3;
        hasCar.st_id = car.id;
        hasCar.star = num == 0 ? 0 : hasCar.star + 1;
        hasCar.speed = num == 0 ? car.speed : hasCar.speed + Mathf.CeilToInt(data[index][0][lstarNum]);
        hasCar.hp = num == 0 ? car.hp : hasCar.hp + Mathf.CeilToInt(data[index][1][lstarNum]);
        hasCar.mana = num == 0 ? car.mana : hasCar.mana + Mathf.CeilToInt(data[index][2][lstarNum]);
        // A newly bought car starts with colour 0; an upgrade keeps its colour.
        hasCar.color = num == 0 ? 0 : hasCar.color;
        // These three fields are always copied from the static car and never grow with stars.
        hasCar.turto = car.turto;
        hasCar.smart = car.smart;
        hasCar.power = car.power;
        if (num == 0)
        {
            // Inserts the new ownership row and plays the unlock flash.
            LocalDataService.InsertDyCarInfo(hasCar);
            LockDisappearAnim();
            //成就系统-购买车辆的数量
            AchievementManager.UpdateAchievementState(22, 1);
            AchievementManager.UpdateAchievementState(23, 1);
            AchievementManager.OpenAchievementBox();
            RankManager.UpdateFightPointRank();
        }
        else
        {
            LocalDataService.UpdateDyCar(hasCar);
            // Reloads the saved row by its id, then reports the star milestones 1, 5 and 9 to
            // achievements 36, 37 and 38.
            hasCar = LocalDataService.GetDyCarInfoById(hasCar.id);
            if (hasCar.star == 1) AchievementManager.UpdateAchievementState(36, 1);
            else if (hasCar.star == 5) AchievementManager.UpdateAchievementState(37, 1);
            else if (hasCar.star == 9) AchievementManager.UpdateAchievementState(38, 1);
            AchievementManager.OpenAchievementBox();
            RankManager.UpdateFightPointRank();
        }
        // The car becomes the player's current car. playerInfo is saved and reloaded, so callers
        // that change it afterwards work on the reloaded object.
        UIManager.instance.playerInfo.carid = carId;
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateCarInfo();
        this["carlevel"].Set(string.Format(" {0}", hasCar.star));
        // btn_plus is toggled through Set here, while UpdateInterface uses SetActive for the same
        // button.
        this["btn_plus"].Set(hasCar.star == 9 ? false : true);
        this["btn_compose"].target.gameObject.SetActive(hasCar.star == 9 ? false : true);
    }
    /// <summary>
    /// Clears earlier finish callbacks so they don't pile up, rewinds the alpha tween and adds one
    /// callback. That callback hides the white light and re-enables the tween component when the
    /// flash ends. Activating the object then starts the flash.
    /// </summary>
    public void LockDisappearAnim()
    {
        this["whitelight"].target.GetComponent<TweenAlpha>().onFinished.Clear();
        this["whitelight"].target.GetComponent<TweenAlpha>().ResetToBeginning();
        this["whitelight"].target.GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(() =>
         {
             this["whitelight"].target.gameObject.SetActive(false);
             this["whitelight"].target.GetComponent<TweenAlpha>().enabled = true;
         }));
        this["whitelight"].target.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves selector mode and steps to the previous id, wrapping from 1 to the static count minus
    /// 5. With 20 static entries, id 1 goes to 15.
    /// </summary>
    public void LeftArrow()
    {
        isDirection = false;
        GameAudioManager.PlayAudio("ui_change");
        int id = carId;
        if (carId > 1)
        {
            carId -= 1;
        }
        else
        {
            StCarInfo[] tempArr = LocalDataService.GetAllStCarInfo();
            carId = tempArr.Length - 5;
        }
        UpdateInterface();
        CheckCarComponent();
        ChangeCar(id, carId);
    }

    /// <summary>
    /// Steps to the next id, wrapping from the static count minus 5 back to 1, then refreshes and
    /// swaps the model like LeftArrow.
    /// </summary>
    public void RightArrow()
    {
        isDirection = false;
        GameAudioManager.PlayAudio("ui_change");
        int id = carId;
        StCarInfo[] tempArr = LocalDataService.GetAllStCarInfo();
        if (carId < tempArr.Length - 5)
        {
            carId += 1;
        }
        else
        {
            carId = 1;
        }
        UpdateInterface();
        CheckCarComponent();
        ChangeCar(id, carId);
    }

    /// <summary>
    /// 跳转到商场
    /// </summary>
    public void OpenShopUI()
    {
        // Works only when the shop is enabled. It hides both the main menu and the 3D panel, and
        // the shop's close callback reopens them.
        if (PurchaseManager.shopControl == 1)
        {
            GameAudioManager.PlayAudio("ui_button");
            isEnter3D = false;
            CloseMainMenuUI();
            MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
            ShopUI.OpenShoppUICtrl(UIManager.instance.ui, () =>
            {
                OpenMainMenuUI();
                MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
            }
            );
        }
    }

    /// <summary>
    /// The same hide-and-restore pattern as the shop, used again by OpenRankUI and StartGame;
    /// isEnter3D false means the 3D colour view is not entered.
    /// </summary>
    public void OpenAchievementUI()
    {
        GameAudioManager.PlayAudio("ui_button");
        isEnter3D = false;
        CloseMainMenuUI();
        MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
        AchievementManager.OpenAchievementPanel(UIManager.instance.ui, () =>
        {
            OpenMainMenuUI();
            MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
            GameAudioManager.PlayAudio("ui_button");
        });
    }

    public void OpenRankUI()
    {
        GameAudioManager.PlayAudio("ui_button");
        isEnter3D = false;
        CloseMainMenuUI();
        MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
        RankManager.OpenRankPanel(UIManager.instance.ui, () =>
        {
            OpenMainMenuUI();
            MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
            GameAudioManager.PlayAudio("ui_button");
        });
    }

    /// <summary>
    /// Opens the sign-up panel on top without hiding the menu.
    /// </summary>
    public void OpenSignUpUI()
    {
        SignUpManager.OpenSignUpPanel(UIManager.instance.ui);
    }

    public void OpenPrintUI()
    {
        // With isEnter3D set, CloseMainMenuUI switches to the 3D colour view instead of simply
        // hiding the menu.
        isEnter3D = true;
        CloseMainMenuUI();
    }
    /// <summary>
    /// 计算战力
    /// </summary>
    public void UpdateCombatnum()
    {
        // Power is ceil((6*speed + 4*hp + 4*mana) * 2), using the static stats when the car is not
        // owned. Speed 300, hp 400 and mana 200 give (1800+1600+800)*2 = 8400.
        if (hasCar == null) tcombatnum = Mathf.CeilToInt((6f * car.speed + 4 * car.hp + 4 * car.mana) * 2f);
        else tcombatnum = Mathf.CeilToInt((6f * hasCar.speed + 4 * hasCar.hp + 4 * hasCar.mana) * 2f);
        this["combatnum"].Set(tcombatnum);
        // Saves and reloads the player record even though this method changes only the static
        // field.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
    }

    /// <summary>
    /// 更新钱包的信息
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        this["tmoney"].Set(UIManager.instance.playerInfo.money.ToString());
        // An sp of 999 shows "MAX" and hides the total label; the other branch does not show it
        // again.
        if (UIManager.instance.playerInfo.sp == 999)
        {
            this["vit"].Set("MAX");
            this["totalsp"].target.gameObject.SetActive(false);
        }
        else
        {
            this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
        this["tdiamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        //判断是否拥有该车
        if (hasCar == null)
        {
            // A car the player does not own can't be raced; the method returns after the message.
            GameAudioManager.PlayAudio("ui_window");
            MessageBoxCtrl.ShowUp("您尚未拥有该车!");
            return;
        }
        // Hides the menu and 3D panel for role selection, and the back callback restores both.
        isEnter3D = false;
        CloseMainMenuUI();
        MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
        SelectRoleUICtrl.OpenSelectRoleUICtrl(UIManager.instance.ui, () =>
        {
            GameAudioManager.PlayAudio("ui_back");
            OpenMainMenuUI();
            MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
        });
    }

    /// <summary>
    /// index is a button parameter parsed with int.Parse, which throws on non-numeric text. The
    /// reward is granted inside the popup's callback. Only gifts 1 and 2 set a claimed flag, which
    /// hides their button through RefreshGiftGrid.
    /// </summary>
    public void OpenGift(string index)
    {
        GiftPopup.OpenGiftPopup(UIManager.instance.ui, int.Parse(index), () =>
        {
            switch (int.Parse(index))
            {
                case 1:
                    // Gift 1 adds one each of nos and magnet and marks gift1 claimed. The
                    // achievement update runs only if the achievement box isn't already showing.
                    UIManager.instance.playerInfo.nos++;
                    UIManager.instance.playerInfo.magnet++;
                    UIManager.instance.playerInfo.gift1 = true;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    MessageBoxCtrl.ShowUp("获得氮气x1,磁铁x1!", () =>
                    {
                        //成就系统-道具的获取
                        if (!AchievementBox.isShow)
                        {
                            AchievementManager.UpdateAchievementState(24, 1);
                            AchievementManager.OpenAchievementBox();
                        }
                    });
                    RefreshGiftGrid();
                    break;
                case 2:
                    UIManager.instance.playerInfo.nos += 5;
                    UIManager.instance.playerInfo.magnet += 5;
                    UIManager.instance.playerInfo.diamond += 20;
                    UIManager.instance.playerInfo.gift2 = true;
                    // Gifts 2, 4 and 5 each include a car by static id (3, 5 and 10). If the
                    // player already owns it, 10000 money is given instead.
                    DyCarInfo hasTempCar = LocalDataService.GetDyCarInfoByStId(3);
                    if (hasTempCar != null)
                    {
                        UIManager.instance.playerInfo.money += 10000;
                        MessageBoxCtrl.ShowUp("获得氮气x5,磁铁x5,钻石x20,奥迪R8(该车辆已拥有,自动转化为10000金币)!", () =>
                        {
                            //成就系统-道具的获取
                            if (!AchievementBox.isShow)
                            {
                                AchievementManager.UpdateAchievementState(24, 1);
                                AchievementManager.OpenAchievementBox();
                            }
                        });
                    }
                    else
                    {
                        // Builds the ownership row the way UpdateDyCarInfo(0) does, with base
                        // stats and star and colour 0, but it does not change the player's current
                        // car.
                        hasTempCar = new DyCarInfo();
                        StCarInfo carInfo = LocalDataService.GetStCarInfoById(3);
                        hasTempCar.st_id = carInfo.id;
                        hasTempCar.hp = carInfo.hp;
                        hasTempCar.mana = carInfo.mana;
                        hasTempCar.power = carInfo.power;
                        hasTempCar.smart = carInfo.smart;
                        hasTempCar.turto = carInfo.turto;
                        hasTempCar.speed = carInfo.speed;
                        hasTempCar.star = 0;
                        hasTempCar.color = 0;
                        LocalDataService.InsertDyCarInfo(hasTempCar);
                        MessageBoxCtrl.ShowUp("获得氮气x5,磁铁x5,钻石x20,奥迪R8!", () =>
                        {
                            //成就系统-道具的获取
                            if (!AchievementBox.isShow)
                            {
                                AchievementManager.UpdateAchievementState(22, 1);
                                AchievementManager.UpdateAchievementState(23, 1);
                                AchievementManager.UpdateAchievementState(24, 1);
                                AchievementManager.OpenAchievementBox();
                            }
                        });
                    }
                    // Saves the rewards, then refreshes gifts, wallet, showroom and counts. The
                    // unlock flash plays whether or not the browsed car is the one granted.
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    RefreshGiftGrid();
                    UpdateUIFortuneInfo();
                    UpdateCarInfo();
                    LockDisappearAnim();
                    break;
                case 3:
                    // Gift 3 changes only nos and fix, so the wallet and the gift buttons are not
                    // refreshed.
                    UIManager.instance.playerInfo.nos += 2;
                    UIManager.instance.playerInfo.fix += 2;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    MessageBoxCtrl.ShowUp("获得氮气x2,修理x2", () =>
                    {
                        //成就系统-道具的获取
                        if (!AchievementBox.isShow)
                        {
                            AchievementManager.UpdateAchievementState(24, 1);
                            AchievementManager.OpenAchievementBox();
                        }
                    });
                    break;
                case 4:
                    // Gift 4 also adds 1000 money on top of any 10000 paid for an already-owned
                    // car.
                    UIManager.instance.playerInfo.nos += 10;
                    UIManager.instance.playerInfo.magnet += 10;
                    UIManager.instance.playerInfo.fix += 1;
                    UIManager.instance.playerInfo.money += 1000;
                    DyCarInfo hasTempCar1 = LocalDataService.GetDyCarInfoByStId(5);
                    if (hasTempCar1 != null)
                    {
                        UIManager.instance.playerInfo.money += 10000;
                        MessageBoxCtrl.ShowUp("获得氮气x10,磁铁x10,修理x1,金币x1000,捷豹F-TYPE(该车辆已拥有,自动转化为10000金币)!", () =>
                        {
                            //成就系统-道具的获取
                            if (!AchievementBox.isShow)
                            {
                                AchievementManager.UpdateAchievementState(24, 1);
                                AchievementManager.OpenAchievementBox();
                            }
                        });
                    }
                    else
                    {
                        hasTempCar1 = new DyCarInfo();
                        StCarInfo carInfo = LocalDataService.GetStCarInfoById(5);
                        hasTempCar1.st_id = carInfo.id;
                        hasTempCar1.hp = carInfo.hp;
                        hasTempCar1.mana = carInfo.mana;
                        hasTempCar1.power = carInfo.power;
                        hasTempCar1.smart = carInfo.smart;
                        hasTempCar1.turto = carInfo.turto;
                        hasTempCar1.speed = carInfo.speed;
                        hasTempCar1.star = 0;
                        hasTempCar1.color = 0;
                        LocalDataService.InsertDyCarInfo(hasTempCar1);
                        MessageBoxCtrl.ShowUp("获得氮气x10,磁铁x10,修理x1,金币x1000,捷豹F-TYPE!", () =>
                        {
                            //成就系统-道具的获取
                            if (!AchievementBox.isShow)
                            {
                                AchievementManager.UpdateAchievementState(22, 1);
                                AchievementManager.UpdateAchievementState(23, 1);
                                AchievementManager.UpdateAchievementState(24, 1);
                                AchievementManager.OpenAchievementBox();
                            }
                        });
                    }
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    UpdateUIFortuneInfo();
                    UpdateCarInfo();
                    LockDisappearAnim();
                    break;
                case 5:
                    // Gift 5 adds nos, magnet and 100 diamonds before the car check.
                    UIManager.instance.playerInfo.nos += 12;
                    UIManager.instance.playerInfo.magnet += 12;
                    UIManager.instance.playerInfo.diamond += 100;
                    DyCarInfo hasTempCar2 = LocalDataService.GetDyCarInfoByStId(10);
                    if (hasTempCar2 != null)
                    {
                        UIManager.instance.playerInfo.money += 10000;
                        MessageBoxCtrl.ShowUp("获得氮气x12,磁铁x12,钻石x100,法拉利enzo(该车辆已拥有,自动转化为10000金币)!", () =>
                        {
                            //成就系统-道具的获取
                            if (!AchievementBox.isShow)
                            {
                                AchievementManager.UpdateAchievementState(24, 1);
                                AchievementManager.OpenAchievementBox();
                            }
                        });
                    }
                    else
                    {
                        hasTempCar2 = new DyCarInfo();
                        StCarInfo carInfo = LocalDataService.GetStCarInfoById(10);
                        hasTempCar2.st_id = carInfo.id;
                        hasTempCar2.hp = carInfo.hp;
                        hasTempCar2.mana = carInfo.mana;
                        hasTempCar2.power = carInfo.power;
                        hasTempCar2.smart = carInfo.smart;
                        hasTempCar2.turto = carInfo.turto;
                        hasTempCar2.speed = carInfo.speed;
                        hasTempCar2.star = 0;
                        hasTempCar2.color = 0;
                        LocalDataService.InsertDyCarInfo(hasTempCar2);
                        MessageBoxCtrl.ShowUp("获得氮气x12,磁铁x12,钻石x100,法拉利enzo!", () =>
                        {
                            //成就系统-道具的获取
                            if (!AchievementBox.isShow)
                            {
                                AchievementManager.UpdateAchievementState(22, 1);
                                AchievementManager.UpdateAchievementState(23, 1);
                                AchievementManager.UpdateAchievementState(24, 1);
                                AchievementManager.OpenAchievementBox();
                            }
                        });
                    }
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    UpdateUIFortuneInfo();
                    UpdateCarInfo();
                    LockDisappearAnim();
                    break;
            }
        }, null);

    }

    /// <summary>
    /// The gift1 and gift2 buttons stay visible until their claimed flags are set.
    /// </summary>
    public void RefreshGiftGrid()
    {
        this["gift1"].target.gameObject.SetActive(!UIManager.instance.playerInfo.gift1);
        this["gift2"].target.gameObject.SetActive(!UIManager.instance.playerInfo.gift2);
        this["gift"].Set(true);
    }

    /// <summary>
    /// Reverses CloseMainMenuUI. It closes the 3D camera controller if the 3D colour view was open,
    /// refreshes all data, shows the menu parts again and restores carBoxCollider's first collider.
    /// </summary>
    public void OpenMainMenuUI()
    {
        isOut = false;
        if (isEnter3D) MainMenu3DUICtrl.instance.CloseCamera3DCtrl();
        UpdateCarInfo();
        UpdateInterface();
        CheckCarComponent();
        UpdateUIFortuneInfo();
        NGUITools.SetActive(this["top"].target.gameObject, true);
        NGUITools.SetActive(this["middle"].target.gameObject, true);
        NGUITools.SetActive(this["bottom"].target.gameObject, true);
        NGUITools.SetActive(this["3DPos"].target.gameObject, false);
        this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = true;
        this["carBoxCollider"].target.GetComponents<BoxCollider>()[1].enabled = false;
        isEnter3D = false;
        isMainMenuOn = true;
        if (!AchievementBox.isShow) AchievementManager.OpenAchievementBox();
    }

    /// <summary>
    /// In 3D mode, this turns on the mask collider for 1.2 seconds, opens the 3D camera controller,
    /// shows the colour buttons and swaps carBoxCollider to its second collider. Otherwise it
    /// disables that collider and hides the 3D controls. Both paths hide the menu parts and set
    /// isOut.
    /// </summary>
    public void CloseMainMenuUI()
    {
        if (isEnter3D)
        {
            this["mask"].target.GetComponent<BoxCollider>().enabled = true;
            MainMenu3DUICtrl.instance.OpenCamera3DCtrl();
            NGUITools.SetActive(this["3DPos"].target.gameObject, true);
            // The colour buttons use hasCar and sccs, which the last refresh left pointing at
            // carId.
            InitCarColorBtn();
            this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = false;
            this["carBoxCollider"].target.GetComponents<BoxCollider>()[1].enabled = true;
            StartCoroutine(CloseBoxCollider());
        }
        else
        {
            this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = false;
            NGUITools.SetActive(this["3DPos"].target.gameObject, false);
        }
        NGUITools.SetActive(this["top"].target.gameObject, false);
        NGUITools.SetActive(this["middle"].target.gameObject, false);
        NGUITools.SetActive(this["bottom"].target.gameObject, false);
        isOut = true;
        isMainMenuOn = false;
    }

    /// <summary>
    /// 初始化车辆颜色按钮
    /// </summary>
    public void InitCarColorBtn()
    {
        // For an unowned car, the five colour buttons named "0" to "4" and the frame are hidden.
        if (hasCar == null)
        {
            for (int i = 0; i < 5; i++)
            {
                NGUITools.SetActive(this[i + ""].target.gameObject, false);
            }
            NGUITools.SetActive(this["cselectframe"].target.gameObject, false);
            return;
        }
        NGUITools.SetActive(this["cselectframe"].target.gameObject, true);
        // The frame takes the x of the button for the saved colour; its y and z become zero.
        this["cselectframe"].target.transform.localPosition = Vector3.right * this[hasCar.color + ""].target.transform.localPosition.x;
        // This local array of button colours hides the colors field, which holds model colours.
        string[] colors = new string[] { sccs.btn_color1, sccs.btn_color2, sccs.btn_color3, sccs.btn_color4, sccs.btn_color5 };
        List<float[]> colorsRGB = new List<float[]>();

        foreach (var item in colors)
        {
            colorsRGB.Add(Tools.ParseStringToColorRGB(item));
        }
        for (int i = 0; i < 5; i++)
        {
            // A colour string that ParseStringToColorRGB returns null for hides its button.
            if (colorsRGB[i] != null)
            {
                NGUITools.SetActive(this[i + ""].target.gameObject, true);
                this[i + ""].Set(new Color(colorsRGB[i][0], colorsRGB[i][1], colorsRGB[i][2]));
            }
            else
            {
                NGUITools.SetActive(this[i + ""].target.gameObject, false);
            }
            // Each of the five button tweens replays from the start every time the view opens.
            colorTps[i].ResetToBeginning();
            colorTps[i].PlayForward();
        }
    }

    /// <summary>
    /// 更改车辆颜色
    /// </summary>
    /// <param name="index"></param>
    public void ChangeCarColour(string index)
    {
        //车光晕动态色
        GameAudioManager.PlayAudio("ui_select_map");
        // Reloads ownership and the palette for carId, moves the frame to the pressed button and
        // starts the coroutine that recolours curCar. index is the button name "0" to "4".
        hasCar = LocalDataService.GetDyCarInfoByStId(carId);
        sccs = CarColorSettingManager.InitCarHighModelColorSetting(carId);
        colors = new string[] { sccs.color1, sccs.color2, sccs.color3, sccs.color4, sccs.color5 };
        this["cselectframe"].target.transform.localPosition = Vector3.right * this[index].target.transform.localPosition.x;
        StartCoroutine(Tools.ChangeCarHighModelColor2(curCar, hasCar, colors, int.Parse(index)));
    }

    /// <summary>
    /// InitAllCars spawns the models only while this is false.
    /// </summary>
    public bool isInit;
    /// <summary>
    /// Star count read by Compose to enforce the cap of 9.
    /// </summary>
    int starNum;
    /// <summary>
    /// Static car list from the last InitAllCars call.
    /// </summary>
    public StCarInfo[] stCarInfos;
    /// <summary>
    /// Ownership row of the car being coloured in the InitAllCars loop.
    /// </summary>
    public DyCarInfo dyCar;
    /// <summary>
    /// Model most recently spawned by InitAllCars.
    /// </summary>
    public GameObject go;
    /// <summary>
    /// Model at the origin, and the target of colour changes.
    /// </summary>
    public GameObject curCar;

    /// <summary>
    /// Turns the mask collider off again once the 1.2 second 3D transition has passed.
    /// </summary>
    private IEnumerator CloseBoxCollider()
    {
        yield return new WaitForSeconds(1.2f);
        this["mask"].target.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Opens the logo panel first, then closes the 3D panel and this panel.
    /// </summary>
    public void BackToLogo()
    {
        Logo.OpenLogoPanel(UIManager.instance.ui);
        MainMenu3DUICtrl.instance.Close();
        Close();
    }

    /// <summary>
    /// Toggles the settings panel through the setup field; it does not quit.
    /// </summary>
    public void ApplicationQuit()
    {
        GameAudioManager.PlayAudio("ui_button");
        if (setup == null)
        {
            setup = SetChild.OpenSetChildCtrl(UIManager.instance.ui);
        }
        else
        {
            setup.GetComponent<SetChild>().Close();
            setup = null;
        }
    }

    /// <summary>
    /// Gets UnityPlayer's currentActivity over JNI and calls its "Quit" method. The using blocks
    /// dispose both Java references.
    /// </summary>
    public void Exit()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Quit");
            }
        }
    }

    /// <summary>
    /// Unloads assets no longer referenced once the panel is destroyed, such as the loaded car
    /// prefabs.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }
}
