/*
 * Drives the world-map level-select panel. The static opener instantiates the panel prefab, stores
 * the close callback and calls Init. Init builds the row of level entries through InitiaMapLevel,
 * slides the map so the chosen level is in view and fills the track details. Picking a level goes
 * through SelectLevel, which tweens the map, swaps the highlight frame in mapnames and replays the
 * staggered detail reveal of DyUpdateTrackInfo. The static levelId, mapnames and instance are
 * shared by every caller and outlive the panel. The top, middle and bot groups are toggled as a
 * set when moving to the menu or configure screens and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMapUICtrl : GameCtrlBase {

    /// <summary>
    /// Set in Init, so other screens can reach the open panel through it.
    /// </summary>
    public static MainMapUICtrl instance;
    /// <summary>
    /// Level entry objects, indexed by level id minus 2 in SelectLevel; cleared at the start of
    /// every rebuild in InitiaMapLevel.
    /// </summary>
    public static List<GameObject> mapnames = new List<GameObject>();
    /// <summary>
    /// Currently shown level id, static so it survives the panel; SelectLevel parses it from the
    /// entry name and InitiaMapLevel resets it to selectmapId.
    /// </summary>
    public static int levelId = 0;
    /// <summary>
    /// Level whose frame is highlighted; it starts at 0 and is compared with levelId so
    /// re-selecting the same level does nothing.
    /// </summary>
    public int selectmapId = 0;
    public DyMapInfo dymapInfo;
    public StMapInfo stmapInfo;
    /// <summary>
    /// Written by RefreshSmallMap with the level id at the time of the rebuild.
    /// </summary>
    public int mapId = 0;
    public static int rankSmallMap = 0;
    /// <summary>
    /// False until the first OpenMainMapUI; every later open plays the back sound instead of the
    /// button sound.
    /// </summary>
    public bool smallMenu = false;
    /// <summary>
    /// Degrees per second that the location marker spins in Update.
    /// </summary>
    private int rotationSpeed = 50;
    private bool isFirst = true;
    /// <summary>
    /// Instantiates the panel prefab under parent, stores onClose and runs Init before returning
    /// the new object.
    /// </summary>
    public static GameObject OpenMainMapUICtrl(GameObject parent, System.Action onClose)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMapUI/MainMapUIPanel"));
        go.name = "MainMapUIPanel";
        MainMapUICtrl _mainMapUICtrl = go.GetComponent<MainMapUICtrl>();
        _mainMapUICtrl.onClose = onClose;
        _mainMapUICtrl.Init();
        return go;
    }
    protected override void Init()
    {
        instance = this;
        // A stamina value of 999 is treated as unlimited and shown as MAX, as in
        // UpdateUIFortuneInfo and the pause screen's reload check.
        if(UIManager.instance.playerInfo.sp==999)
        this["vit"].Set("MAX");
        else
        this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
        // StartCoroutine runs InitiaMapLevel up to its first yield straight away, so levelId is
        // already reset to selectmapId and its records loaded before ZoomRatio and the map tween
        // below read levelId.
        this.StartCoroutine(InitiaMapLevel());
        OpenMainMapUI();

        ZoomRatio();
        TweenPosition tp = UITweener.Begin<TweenPosition>(this["mapPos"].target.gameObject, 0.5f);
        tp.from = this["mapPos"].target.transform.localPosition;
        // The target is the negated marker position plus (190, -50, 0). A marker at (100, 20, 0)
        // therefore moves the map to (-290, 30, 0).
        tp.to = -1 * (this[string.Format("{0}Pos", levelId)].target.transform.localPosition+ new Vector3(190, -50, 0));
        UpdateMapPos();
        // Guide step 3 chains two guide panels: the first selects the entry named map02 (id 2),
        // then the second opens the configure screen.
        if (UIManager.instance.playerInfo.uiguide == 3)
        {
            UIGuideManager.OpenUIGuidePanel(UIManager.instance.ui, 4, () =>
            {
                SelectLevel("map02");
                UIGuideManager.OpenUIGuidePanel(UIManager.instance.ui, 5, OpenMainConfigureUI);
            });
        }
        base.Init();
    }
    void Update()
    {
        // The marker only spins while the middle group is visible.
        if (this["middle"].target.gameObject.activeSelf)
            this["location"].target.GetComponentInChildren<UISprite>().transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
    }
    /// <summary>
    /// Entry names carry the level id in characters 3 and 4, so map02 parses to 2. The mask blocks
    /// input while the move tween plays. It is cleared when the tween ends, or at once when the
    /// level is already selected.
    /// </summary>
    public void SelectLevel(string name)//change map
    {
			this ["mask"].target.gameObject.SetActive (true);
			levelId = int.Parse (name.Substring (3, 2));
			dymapInfo = LocalDataService.GetDyMapInfoById (levelId);
			// Only a level different from the highlighted one triggers the sound, move, highlight
			// swap and detail replay.
			if (levelId != selectmapId || (isFirst && levelId != selectmapId)) {
                GameAudioManager.PlayAudio("ui_select_map");
            isFirst = false;
				TweenPosition tp = UITweener.Begin<TweenPosition>(this["mapPos"].target.gameObject, 0.5f);
				// With the id minus 2 offset, level 2 sits in slot 0. The new frame is lit and the
				// old one cleared before selectmapId takes the new id.
				mapnames [levelId-2] .GetComponent<MapChildLevel> () ["cframe"].Set (true);
				mapnames [selectmapId - 2].GetComponent<MapChildLevel>() ["cframe"].Set (false);
				selectmapId = levelId;
				this.StartCoroutine (DyUpdateTrackInfo ());
				ZoomRatio ();
				
				tp.from = this["mapPos"].target.transform.localPosition;
				tp.to = -1 * (this [string.Format ("{0}Pos", levelId)].target.transform.localPosition + new Vector3 (190, -50, 0));
				// When the map settles, the location marker fades back, the coordinates and map
				// point are refreshed and input is released.
				tp.AddOnFinished (() => {
					this ["location"].target.GetComponent<TweenAlpha> ().PlayReverse ();
					UpdateMapPos ();
					this ["mask"].target.gameObject.SetActive (false);
				});
			} else {
				this ["mask"].target.gameObject.SetActive (false);
			}
    }
    /// <summary>
    /// Reads the static record for levelId. Its pos field is split on underscores, with longitude
    /// first and latitude second.
    /// </summary>
    public void UpdateMapPos()
    {
        stmapInfo = LocalDataService.GetStMapInfoById(levelId);
        string[] pos = stmapInfo.pos.Split('_');
        this["longitudelb"].Set(pos[0]);
        this["latitudelb"].Set(pos[1]);
        // The map point shrinks from 8x to normal size over half a second, and its TweenScale is
        // destroyed when the tween finishes.
        TweenScale tp = UITweener.Begin<TweenScale>(this["mappoint"].target.gameObject, 0.5f);
        tp.from = new Vector3(8, 8, 1);
        tp.to = new Vector3(1, 1, 1);
        tp.AddOnFinished(() => {
            Destroy(this["mappoint"].target.GetComponent<TweenScale>());
        });
        this.StartCoroutine(MapDetail2());
    }
    /// <summary>
    /// Blinks the second detail block out, in, out and in, 0.1 s apart, so it ends visible.
    /// </summary>
    IEnumerator MapDetail2()
    {
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0, 0.1f, 1, 0);
        yield return new WaitForSeconds(0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0, 0.1f, 0, 1);
        yield return new WaitForSeconds(0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0, 0.1f, 1, 0);
        yield return new WaitForSeconds(0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0, 0.1f, 0, 1);
    }
    /// <summary>
    /// Slides the fourth detail block along x in proportion to the level marker. Adding 640 and
    /// dividing by 1280 maps marker x from -640..640 onto 0..290. A marker at 0 gives 145, and one
    /// at 320 gives 960 / 1280 * 290 = 217.5.
    /// </summary>
    public void ZoomRatio()
    {
        float result = 0;
        float x = 0;
        x = this[string.Format("{0}Pos", levelId)].target.transform.localPosition.x + 640;
        result = (x / 1280) * 290;
        TweenPosition tp = UITweener.Begin<TweenPosition>(this["mapDetail4"].target.gameObject, 0.5f);
        tp.from = this["mapDetail4"].target.transform.localPosition;
        tp.to = new Vector3(result, this["mapDetail4"].target.transform.localPosition.y, 0);
        tp.AddOnFinished(() =>
        {
            Destroy(this["mapDetail4"].target.GetComponent<TweenPosition>());
        });
    }
    /// <summary>
    /// Fills every detail label at once with no animation; InitiaMapLevel calls it after a rebuild.
    /// </summary>
    public void UpdateTrackInfo()
    {
        dymapInfo = LocalDataService.GetDyMapInfoById(levelId);
        // Map state 2 swaps the start button and stamina cost for the unlock button and diamond
        // cost; any other state shows start and stamina.
        this["start"].target.gameObject.SetActive(dymapInfo.state != 2 ? true : false);
        this["unlock"].target.gameObject.SetActive(dymapInfo.state != 2 ? false : true);
        this["vitinfo"].target.gameObject.SetActive(dymapInfo.state != 2 ? true : false);
        this["diamondinfo"].target.gameObject.SetActive(dymapInfo.state != 2 ? false : true);
		this["btime"].Set(dymapInfo.btime.ToString());
		stmapInfo = LocalDataService.GetStMapInfoById(levelId);
		this["vitnum"].Set(stmapInfo.vitnum.ToString());
		// The language setting is compared with a fixed Chinese label, and any other value gets
		// English text.
		bool cn = UIManager.instance.playerInfo.language.Equals("中文");
		this["target"].Set(cn ? stmapInfo.target_cn : stmapInfo.target_en);
        this["cityenname"].Set(stmapInfo.cityname);
        // A type outside the four listed cases leaves the type label unchanged.
        switch (stmapInfo.type) {
        case "Chase":
            this["type"].Set(cn ? "追逐赛" : "Pursuit");
            break;
        case "Racing":
            this["type"].Set(cn ? "竞速赛" : "Racing");
            break;
        case "TimeLimit":
            this["type"].Set(cn ? "限时赛" : "Time Trial");
            break;
        case "KnockOut":
            this["type"].Set(cn ? "淘汰赛" : "KnockOut");
            break;
        }
        this["rewardmoney"].Set(stmapInfo.rewardmoney);
        this["rewarddiamond"].Set(5);
        // KnockOut targets get no prefix; every other type prefixes all three targets with a
        // finish-time label.
        string timeLabel = stmapInfo.type.Equals("KnockOut") ? "" : cn ? "通关时间:  " : "finsh time:  ";
        this["target1"].Set(timeLabel + (cn ? stmapInfo.target1_cn : stmapInfo.target1_en));
        this["target2"].Set(timeLabel + (cn ? stmapInfo.target2_cn : stmapInfo.target2_en));
        this["target3"].Set(timeLabel + (cn ? stmapInfo.target3_cn : stmapInfo.target3_en));
        this["btime"].Set(dymapInfo.btime);
	}
    public void SelectLevelAnim()
    {
        this.StartCoroutine(DyUpdateTrackInfo());
    }
    /// <summary>
    /// Loads the same data as UpdateTrackInfo, but fills the nine labels in gos in list order. Each
    /// label is followed by a flash sweep and a 0.05 s pause, so the whole reveal takes about 0.45
    /// s.
    /// </summary>
    public IEnumerator DyUpdateTrackInfo()
    {
        dymapInfo = LocalDataService.GetDyMapInfoById(levelId);
        stmapInfo = LocalDataService.GetStMapInfoById(levelId);

        this["start"].target.gameObject.SetActive(dymapInfo.state != 2 ? true : false);
        this["unlock"].target.gameObject.SetActive(dymapInfo.state != 2 ? false : true);
        this["vitinfo"].target.gameObject.SetActive(dymapInfo.state != 2 ? true : false);
        this["diamondinfo"].target.gameObject.SetActive(dymapInfo.state != 2 ? false : true);
        this["vitnum"].Set(stmapInfo.vitnum.ToString());
        List<GameObject> gos = new List<GameObject>();
        gos.Add(this["cityenname"].target.gameObject);
        gos.Add(this["target"].target.gameObject);
        gos.Add(this["type"].target.gameObject);
        gos.Add(this["target1"].target.gameObject);
        gos.Add(this["target2"].target.gameObject);
        gos.Add(this["target3"].target.gameObject);
        gos.Add(this["rewardmoney"].target.gameObject);
        gos.Add(this["rewarddiamond"].target.gameObject);
        gos.Add(this["btime"].target.gameObject);
        int tempWidth = 0;
        for (int i = 0; i < gos.Count; i++)
        {
            // The width is read before this pass sets the new text. A 200-wide label gives a flash
            // offset of 20 + 100 = 120.
            tempWidth = gos[i].GetComponent<UILabel>().width/2;
            if (i == 0)
            {
                this["cityenname"].Set(stmapInfo.cityname);
            }
            else if (i == 1)
            {
                if (UIManager.instance.playerInfo.language.Equals("中文"))
                {
                    this["target"].Set(stmapInfo.target_cn);
                }
                else
                {
                    this["target"].Set(stmapInfo.target_en);
                }
            }
            else if (i == 2)
            {
                switch (stmapInfo.type)
                {
                    case "Chase":
                        if (UIManager.instance.playerInfo.language.Equals("中文"))
                        {
                            this["type"].Set("追逐赛");
                        }
                        else
                        {
                            this["type"].Set("Pursuit");
                        }
                        break;
                    case "Racing":
                        if (UIManager.instance.playerInfo.language.Equals("中文"))
                        {
                            this["type"].Set("竞速赛");
                        }
                        else
                        {
                            this["type"].Set("Racing");
                        }
                        break;
                    case "TimeLimit":
                        if (UIManager.instance.playerInfo.language.Equals("中文"))
                        {
                            this["type"].Set("限时赛");
                        }
                        else
                        {
                            this["type"].Set("Time Trial");
                        }
                        break;
                    case "KnockOut":
                        if (UIManager.instance.playerInfo.language.Equals("中文"))
                        {
                            this["type"].Set("淘汰赛");
                        }
                        else
                        {
                            this["type"].Set("KnockOut");
                        }
                        break;
                }
            }
            else if (i == 3)
            {
                if (UIManager.instance.playerInfo.language.Equals("中文"))
                {
                    this["target1"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target1_cn.ToString() : "通关时间:  " + stmapInfo.target1_cn.ToString());
                }
                else
                {
                    this["target1"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target1_en.ToString() : "finsh time:  " + stmapInfo.target1_en.ToString());
                }
            }
            else if (i == 4)
            {
                if (UIManager.instance.playerInfo.language.Equals("中文"))
                {
                    this["target2"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target2_cn.ToString() : "通关时间:  " + stmapInfo.target2_cn.ToString());
                }
                else
                {
                    this["target2"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target2_en.ToString() : "finsh time:  " + stmapInfo.target2_en.ToString());
                }
            }
            else if (i == 5)
            {
                if (UIManager.instance.playerInfo.language.Equals("中文"))
                {
                    this["target3"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target3_cn.ToString() : "通关时间:  " + stmapInfo.target3_cn.ToString());
                }
                else
                {
                    this["target3"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target3_en.ToString() : "finsh time:  " + stmapInfo.target3_en.ToString());
                }
            }
            else if (i == 6)
            {
                this["rewardmoney"].Set(stmapInfo.rewardmoney);
            }
            else if (i == 7)
            {
                this["rewarddiamond"].Set(5);
            }
            else if (i == 8)
            {
                this["btime"].Set(dymapInfo.btime.ToString());
            }
            FlashCtrl.OpenFlash(gos[i], 20+tempWidth, 1, FlashCtrl.FlashType.right);

            yield return new WaitForSeconds(0.05f);
        }
    }
    /// <summary>
    /// Takes hours from characters 0-1, minutes from 3-4 and seconds from the three characters at
    /// 6, ignoring whatever sits between them, and returns h * 3600 + m * 60 + s. For example,
    /// 01:02:003 gives 3600 + 120 + 3 = 3723.
    /// </summary>
    private int ReturnBancTime(string times)
    {
        int h = int.Parse(times.Substring(0, 2));
        int m = int.Parse(times.Substring(3, 2));
        int s = int.Parse(times.Substring(6, 3));
        int result = (h * 60 * 60) + (m * 60) + s;
        return result;
    }
    #region 
    /// <summary>
    /// Rebuilds the level row. Old entries are destroyed, and one entry is created for each static
    /// map record after the first. Each entry calls SelectLevel when clicked.
    /// </summary>
    private IEnumerator InitiaMapLevel()
    {
        mapnames.Clear();
        if (this["maprank"].target.transform.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed while this
            // loop runs; the WaitForEndOfFrame below lets the removals land before the grid is
            // repositioned.
            for (int i = 0; i < this["maprank"].target.transform.childCount; i++)
            {
                GameObject temp = this["maprank"].target.transform.GetChild(i).gameObject;
                GameObject.Destroy(temp);
            }
        }
            StMapInfo[] stMapInfos = LocalDataService.GetAllStMapInfo();
            // The loop starts at index 1 of the record array, so the first record gets no entry.
            for (int i = 0; i < stMapInfos.Length - 1; i++)
            {
                MapChildLevel.OpenMapChildCtrl(this["maprank"].target.gameObject, stMapInfos[i + 1], SelectLevel);
            }

		    // Restores the shown level to the highlighted one before its records are loaded.
		    levelId = selectmapId;

            stmapInfo = LocalDataService.GetStMapInfoById(selectmapId);
            dymapInfo = LocalDataService.GetDyMapInfoById(selectmapId);
            yield return new WaitForEndOfFrame();

       // From level 5 on, the scroll panel is shifted with p = -115 - 220 * (levelId - 5). The
       // clip offset becomes -p and the panel x becomes p - 115. For level 7, p = -555, so the
       // offset is 555 and x is -670.
       if(levelId >= 5)
       {
           int p = -115 + -220 * (levelId - 5);
           this["mapPanel"].Set(new Vector2(-p, 0));
           this["mapPanel"].target.transform.localPosition = new Vector3(p-115, -281, 0);
       }
        this["maprank"].target.transform.GetComponent<UIGrid>().Reposition();
        UpdateTrackInfo();
    }
    /// <summary>
    /// Hands CloseMainMapUI to the base dismiss hook, then reopens both main-menu layers.
    /// </summary>
    public void BackMainMenu()
    {
        onDismiss = CloseMainMapUI;
        MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
        MainMenuUICtrl.instance.OpenMainMenuUI();
    }
    /// <summary>
    /// Shows the three groups, fades the map in and refreshes the money, stamina and diamond
    /// labels.
    /// </summary>
    public void OpenMainMapUI()
    {
        if (smallMenu)
        {
            GameAudioManager.PlayAudio("ui_back");
        }
        else
        {
            GameAudioManager.PlayAudio("ui_button"); 
        }
        NGUITools.SetActive(this["top"].target.gameObject, true);
        NGUITools.SetActive(this["middle"].target.gameObject, true);
        NGUITools.SetActive(this["bot"].target.gameObject, true);
        this["mapPos"].target.GetComponent<TweenAlpha>().PlayForward();
        UpdateUIFortuneInfo();
        smallMenu = true;
    }
    /// <summary>
    /// Remembers the level in mapId and rebuilds the entries. After 0.2 s, it puts the entry row
    /// back at its resting position.
    /// </summary>
    IEnumerator RefreshSmallMap()
    {
        mapId = levelId;
        this.StartCoroutine(InitiaMapLevel());
        yield return new WaitForSeconds(0.2f);
        this["maprank"].target.transform.localPosition = new Vector3(0,-7.4f,0);
    }

    /// <summary>
    /// Restores the groups on return from configure; after 0.1 s the grid is repositioned and
    /// re-enabled.
    /// </summary>
    public void ConfigureToMainMap()
    {
        NGUITools.SetActive(this["top"].target.gameObject, true);
        NGUITools.SetActive(this["middle"].target.gameObject, true);
        NGUITools.SetActive(this["bot"].target.gameObject, true);
        this.StartCoroutine(YieldRefresh());
    }
    IEnumerator YieldRefresh()
    {
        yield return new WaitForSeconds(0.1f);
        this["maprank"].target.GetComponent<UIGrid>().Reposition();
        this["maprank"].target.GetComponent<UIGrid>().enabled = true;
    }
    /// <summary>
    /// Hides the groups and fades the map out while the level row is rebuilt.
    /// </summary>
    public void CloseMainMapUI()
    {
        this.StartCoroutine(RefreshSmallMap());
        NGUITools.SetActive(this["top"].target.gameObject, false);
        NGUITools.SetActive(this["middle"].target.gameObject, false);
        NGUITools.SetActive(this["bot"].target.gameObject, false);
        this["mapPos"].target.GetComponent<TweenAlpha>().PlayReverse();
    }
    /// <summary>
    /// Same as CloseMainMapUI, except that it leaves the map's fade untouched.
    /// </summary>
    public void MainMapToConfigure()
    {
        this.StartCoroutine(RefreshSmallMap());
        NGUITools.SetActive(this["top"].target.gameObject, false);
        NGUITools.SetActive(this["middle"].target.gameObject, false);
        NGUITools.SetActive(this["bot"].target.gameObject, false);
    }
    public void OpenMainConfigureUI()
    {
        GameAudioManager.PlayAudio("ui_button");
        MainMapToConfigure();
        // The configure screen's close callback rebuilds the level row once more.
        MainConfigureUI.OpenMainConfigureUICtrl(UIManager.instance.ui, () =>
        {
            this.StartCoroutine(RefreshSmallMap());
        });
    }

    /// <summary>
    /// With 300 or more diamonds, spends 300 and saves the player. It then writes state 0 to every
    /// map record except id 22, which gets state 1, and rebuilds the row. Without enough diamonds
    /// nothing is charged and only a message is shown.
    /// </summary>
    public void UnlockAllLevels()//解锁300钻
    {
        if (UIManager.instance.playerInfo.diamond >= 300)
        {
            UIManager.instance.playerInfo.diamond -= 300;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            UpdateUIFortuneInfo();
            DyMapInfo[] dys = LocalDataService.GetAllDyMapInfo();
            foreach (DyMapInfo temp in dys)
            {
                temp.state = 0;
				if (temp.id == 22) {
					temp.state = 1;
				}
                LocalDataService.UpdateDyMap(temp);
            }
            this.StartCoroutine(RefreshSmallMap());
            GameAudioManager.PlayAudio("ui_buy");
            // Reports achievement 28 with 1 and achievement 35 with the 300 spent.
            AchievementManager.UpdateAchievementState(28, 1);
            AchievementManager.UpdateAchievementState(35, 300);
        }
        else //钻石不足提示
        {
            // Only the English message offers a button that leads to OpenGift1Box; the Chinese one
            // only informs.
            if (UIManager.instance.playerInfo.language.Equals("中文"))
            {
                MessageBoxCtrl.ShowUp("钻石不足!", null);
            }
            else
            {
                MessageBoxCtrl.ShowUp("you need more Diamonds", "Get more", OpenGift1Box, null);
            }
            GameAudioManager.PlayAudio("ui_window");
        }
    }
    public void OpenGift1Box()
    {
        // The shop opens only when the purchase manager's shop switch is 1, and it refreshes the
        // currency labels when it closes.
        if (PurchaseManager.shopControl == 1)
        {
            GameAudioManager.PlayAudio("ui_button");
            ShopUI.OpenShoppUICtrl(UIManager.instance.ui, UpdateUIFortuneInfo);
        }
    }

    /// <summary>
    /// Unlimited stamina (999) shows MAX and hides totalsp. Otherwise the number is shown and
    /// totalsp is left as it is.
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        if (UIManager.instance.playerInfo.sp == 999)
        {
            this["vit"].Set("MAX");
            this["totalsp"].target.gameObject.SetActive(false);
        }
        else
        {
            this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
            this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }

 #endregion 
}
