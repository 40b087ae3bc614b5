/*
 * Drives the in-race HUD: on opening it builds the panel, shows the lap, rank, speed, hit points,
 * coin and power-point widgets, and runs a three-two-one countdown. The countdown coroutine sets
 * GameManager.isGaming and stamps the start time, and from then on Update redraws the race clock
 * each frame. Other systems push values in through the Show and Update methods. Several results
 * are written back to shared statics (rank, speed, RaceManager.coin, RaceManager.totalTime) for
 * the result screen to read. The class also handles pause and resume, the item and skill buttons,
 * the glass-crack and damage overlays, and the final success or failure panels.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainGameUICtrl : GameCtrlBase
{
    public enum TipsType
    {
        police,
        truck,
        taxi,
        bus,
        ai,
        wall,
        speedup,
        drift
    }

    /// <summary>
    /// Reset to false by Init each time the panel is opened.
    /// </summary>
    public static bool isShown = false;

    /// <summary>
    /// Single live instance, set in Awake; other code and ShowKnockOutTarget reach the HUD through
    /// it.
    /// </summary>
    public static MainGameUICtrl instance;
    /// <summary>
    /// Mirrors the last value passed to ShowGameRank so SetUpResultData can put it into the
    /// settlement data.
    /// </summary>
    public static int rank; //排名
    public static int speed;//速度
    /// <summary>
    /// Fill of the energy bar, kept in the range 0 to 1; each time it overflows, one power point is
    /// granted (see ShowGameEnergybar).
    /// </summary>
    float energy; //能量
    GameObject parent; //父物体
    GameObject pause;//暂停GUI
    public bool isPause;//是否暂停
    /// <summary>
    /// Pending drive-info popups; DriveInfoThread always plays the entry at index 0 and closes them
    /// all when the race ends.
    /// </summary>
    public static List<DriveInfo> driveInfos = new List<DriveInfo>();
	/// <summary>
	/// Crack overlays on screen; ShowGameHp caps them at three, and GlassThread clears them after a
	/// quiet spell.
	/// </summary>
	public static List<GlassCtrl> glasses = new List<GlassCtrl> ();

    /// <summary>
    /// Starting colours of the three countdown labels, captured in ShowAllGameUI; the time-limit
    /// methods set them to red so the warning tween is created only once.
    /// </summary>
    public Color curTimeColor;
    public Color knockoutTimeColor;
    public Color timeColor;

    public Vector3 coinTextPos;
    bool giftIsShow = false;

    /// <summary>
    /// Hit points from the previous ShowGameHp call. It starts at 0, so the first call counts as a
    /// baseline rather than as a hit.
    /// </summary>
    private int tempHp;
    private int damage = 0;
    private bool isHpLosing = false;

    /// <summary>
    /// Time.time at the moment the race clock started, set by RecordTime; ShowGameTime measures
    /// elapsed time from here.
    /// </summary>
    public float startTime;
    private string startGameTime;
    private int tempMinuteTime;
    private int second;
    private string secondTime;
    private int minute;
    private string minuteTime;

    #region Unity回调

    /// <summary>
    /// Static lists live longer than a scene, so they are replaced here; otherwise popups or cracks
    /// from an earlier race would survive a ReloadLevel.
    /// </summary>
    void Awake()
    {
        instance = this;
        pause = null;
        driveInfos = new List<DriveInfo>();
		glasses = new List<GlassCtrl>();
    }

    void Update()
    {
        ShowGameTime();

		// Escape is ignored on map 1 and outside a running race. While paused, a second press
		// hides the pause panel through PauseUICtrl instead of calling Pause again.
		if (GameManager.stMapInfo.id != 1 && GameManager.isGaming && Input.GetKeyDown(KeyCode.Escape))
        {
			if (isPause == false)
				Pause ();
			else PauseUICtrl.instance.HidePauseUICtrl ();
        }
    }
    #endregion
    #region 自有函数

    /// <summary>
    /// Creates the HUD from the MainGameUI/MainGameUIPanel resource under the given parent and
    /// initialises it. Call this, rather than adding the prefab by hand, because Init needs parent
    /// set first.
    /// </summary>
    public static GameObject OpenMainGameUICtrl(GameObject _parent)
    {
        GameObject go = NGUITools.AddChild(_parent.gameObject, Resources.Load<GameObject>("MainGameUI/MainGameUIPanel"));
        go.name = "MainGameUIPanel";
        MainGameUICtrl ctrl = go.GetComponent<MainGameUICtrl>();
        ctrl.parent = _parent;
        ctrl.Init();
        return go;
    }

    /// <summary>
    /// The HUD is built before base.Init runs, and the coin label's resting position is recorded
    /// after ShowAllGameUI has run.
    /// </summary>
    protected override void Init()
    {
        pause = null;
        isShown = false;
        ShowAllGameUI();
        coinTextPos = this["gold"].target.transform.localPosition;
        base.Init();
    }
   
  
   
    /// <summary>
    /// Puts every widget into its start-of-race state and then starts the countdown. Widgets shown
    /// depend on game type: Crash shows the time limit and other modes show the rank; KnockOut
    /// shows the round counter and other modes show the lap counter.
    /// </summary>
    public void ShowAllGameUI()
    {
        ShowUIComingAnim();

        ShowItemCount();

        ShowGameRace(1, GameManager.laps);//圈数
        InitPowerPoint();
        ShowGameEnergybar(0);//初始化能量条
        // Power points are zeroed on the car first; UpdatePowerPoint(0) then refreshes the pips
        // and the skill button without playing the gain animation.
        GameManager.currentCar.curPowerPoint = 0;
        UpdatePowerPoint(0);
        ShowSkillIcon();
        ShowGameHp(GameManager.currentCar.curHp);//血量
        ShowGameSpeed(0);//显示速度
        ShowGameRank(GameManager.cars.Count, GameManager.cars.Count);//排名
        ShowGameMoney(0);//游戏中获得的金币
        ShowTarget();
        if(GameManager.gameType == GameManager.GameType.Crash)
        {
            this["timelimit"].target.gameObject.SetActive(true);
        }
        else
        {
            this["rank"].target.gameObject.SetActive(true);
        }
        if(GameManager.gameType == GameManager.GameType.KnockOut)
        {
            this["round"].target.gameObject.SetActive(true);
            // Round shown is max minus remaining plus one: with 3 rounds and knockOutTimes still
            // 3, it reads "1 / 3".
            ShowKnockOutRound(GameManager.maxKnockOutTimes - GameManager.knockOutTimes + 1, GameManager.maxKnockOutTimes);
        }
        else//跑圈模式
        {
            this["race"].target.gameObject.SetActive(true);
        }

        // These colours are read only after the labels exist, and the red checks in the time-limit
        // methods compare against them.
        curTimeColor = this["curtime"].target.GetComponent<UILabel>().color;
        knockoutTimeColor = this["knockouttime"].target.GetComponent<UILabel>().color;
        timeColor = this["time"].target.GetComponent<UILabel>().color;

        StartCoroutine(ShowGameStartUI());//游戏开始面板显示
    }

    public void ShowUIComingAnim()
    {
        this["top"].Set(true);
        this["bottom"].Set(true);
    }

    /// <summary>
    /// Slides the top and bottom bars back out by reversing the same TweenPosition that brought
    /// them in.
    /// </summary>
    public void ShowUIDismissAnim()
    {
        if(this["top"].target.gameObject != null)
        {
            this["top"].target.GetComponent<TweenPosition>().PlayReverse();
            this["bottom"].target.GetComponent<TweenPosition>().PlayReverse();
        }
    }

    /// <summary>
    /// 获得游戏中的实时金币
    /// </summary>
    public void ShowGameMoney(int num)
    {
		// In test-drive mode the label shows "-" and RaceManager.coin is left as it was.
		if (GameManager.isTestDriveMode) {
			this["gold"].Set("-");
			return;
		}
        // Negative totals are shown and stored as 0.
        num = num <= 0 ? 0 : num;
        this["gold"].Set(num.ToString());
        RaceManager.coin = num;
    }

    /// <summary>
    /// 显示排名
    /// </summary>
    public void ShowGameRank(int ranknum, int totalranknum)
    {
        this["ranknum"].Set(ranknum.ToString());
        this["totalranknum"].Set(totalranknum.ToString());
        rank = ranknum;
    }

    /// <summary>
    /// 显示速度
    /// </summary>
    public void ShowGameSpeed(int num)
    {
        // Pads to three digits: 7 becomes "007", 42 becomes "042", and 123 or more is shown as is.
        if (num < 10)
            this["speed"].Set("00" + num.ToString());
        else if (num < 100)
            this["speed"].Set("0" + num.ToString());
        else this["speed"].Set(num.ToString());
        speed = num;
    }

    public void ShowGameRace(int racenum, int totalracenum)
    {
        this["racenum"].Set(racenum.ToString());
        this["totalracenum"].Set(totalracenum.ToString());
    }

    public void ShowKnockOutRound(int roundnum, int totalroundnum)
    {
        this["roundnum"].Set(roundnum.ToString());
        this["totalroundnum"].Set(totalroundnum.ToString());
    }

    /// <summary>
    /// Restarts the slide-in tween and shows the elimination notice in the player's language. When
    /// no knockouts remain (knockOutTimes is 0), it waits 1.5 s, declares the race won, blanks the
    /// knockout clock and removes its pulsing TweenScale.
    /// </summary>
    public IEnumerator ShowKnockOutTarget(int rank)
    {
        this["knocktarget"].target.GetComponent<TweenPosition>().ResetToBeginning();
        this["knocktarget"].target.GetComponent<TweenPosition>().enabled = true;

        if (UIManager.instance.playerInfo.language.Equals("中文"))
        {
            this["knocktarget"].Set(string.Format("第{0}名被淘汰了！", rank.ToString()));
        }
        else
        {
            this["knocktarget"].Set(string.Format("No.{0} is eliminated！", rank.ToString()));
        }

        if (GameManager.knockOutTimes == 0)
        {
            yield return new WaitForSeconds(1.5f);
            RaceManager.instance.RaceSuccessed();
            MainGameUICtrl.instance["knockouttime"].Set("--:--.---");
            Destroy(MainGameUICtrl.instance["knockouttime"].target.GetComponent<TweenScale>());
        }

    }

    /// <summary>
    /// 得分初始化
    /// </summary>
    public void InitPowerPoint()
    {
        // Every GameCtrlBase under "energy" is one pip slot; only the first maxPowerPoint slots
        // stay active, e.g. 3 of 5 for a car with a maximum of 3.
        GameCtrlBase[] gcbs = this["energy"].target.transform.GetComponentsInChildren<GameCtrlBase>();
        for (int i = 0; i < gcbs.Length; i++)
        {
            NGUITools.SetActive(gcbs[i].gameObject, i < GameManager.currentCar.maxPowerPoint);
        }
    }

    /// <summary>
    /// 显示能量
    /// </summary>
    public void ShowGameEnergybar(float num)
    {
        // Overflow becomes a power point and the remainder carries over: energy 0.8 plus 0.5 gives
        // one point and leaves 0.3. When points are already full, the bar is held at 1 and the
        // excess is dropped.
        if (energy + num >= 1f)
        {
            if (GameManager.currentCar.curPowerPoint >= GameManager.currentCar.maxPowerPoint)
            {
                energy = 1f;
            }
            else
            {
                UpdatePowerPoint(1);
                energy = energy + num - 1f;
            }
        }
        else
        {
            energy += num;
        }
		this["energybar"].Set(energy);
    }

    /// <summary>
    /// 显示积分
    /// </summary>
    public void UpdatePowerPoint(int num)
    {
        // Adds num and clamps the result to the range 0 to maxPowerPoint: 0 plus -1 stays 0, and 3
        // plus 1 with a maximum of 3 stays 3.
        GameManager.currentCar.curPowerPoint = GameManager.currentCar.curPowerPoint + num <= 0 ? 0 : GameManager.currentCar.curPowerPoint + num;

        if (GameManager.currentCar.curPowerPoint > GameManager.currentCar.maxPowerPoint)
        {
            GameManager.currentCar.curPowerPoint = GameManager.currentCar.maxPowerPoint;
        }
        GameCtrlBase[] gcbs = this["energy"].target.transform.GetComponentsInChildren<GameCtrlBase>();

        // The skill button is enabled only while at least one point is banked.
        if (GameManager.currentCar.curPowerPoint >= 1)
        {
            this["skillBtn"].Set(true);
        }
        else
        {
            this["skillBtn"].Set(false);
        }

        for (int i = 0; i < gcbs.Length; i++)
        {
            // Child 0 of each pip slot is its lit fill; the first curPowerPoint slots are lit.
            NGUITools.SetActive(gcbs[i].transform.GetChild(0).gameObject, i < GameManager.currentCar.curPowerPoint);
        }

        // On a gain, the alpha tween of the highest lit pip is replayed; if the count was already
        // at maximum, that is the last pip again.
        if (num > 0)
        {
            gcbs[GameManager.currentCar.curPowerPoint - 1].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
            gcbs[GameManager.currentCar.curPowerPoint - 1].GetComponentInChildren<TweenAlpha>().PlayForward();
        }
    }
    /// <summary>
    /// 显示游戏血量
    /// </summary>
    public void ShowGameHp(int num)
    {
        // Negative damage means hit points went down, e.g. 100 to 85 gives -15.
        damage = num - tempHp;

		// Starts the clean-up watcher when the crack list is empty and a race is running.
		if (glasses.Count == 0 && GameManager.isGaming)
			StartCoroutine (GlassThread ());

		// A single drop of 11 or more points adds a crack while fewer than three are showing. The
		// tempHp check skips the first reading after spawn.
		if (tempHp != 0 && damage < 0 && (glasses.Count + 1) <= 3)
		{
			if(Mathf.Abs(damage) >= 11)
			{
				GlassCtrl.OpenGlassCtrl(this["glasses"].target.gameObject);
			}
		}
        
        this["hp"].Set(num);
        if (damage < 0)
        {
			// The bar coroutine is started and stopped by name so a new hit can cancel the running
			// one. This restarts its one-second display instead of letting the earlier one hide
			// the bar mid-flash.
			if (isHpLosing) {
				StopCoroutine ("ShowHpLoseBar");
			}
			StartCoroutine ("ShowHpLoseBar");
        }
        
        tempHp = num;
    }

    /// <summary>
    /// Spawns the HpLose effect under the HUD's parent and removes it after half a second.
    /// </summary>
    public IEnumerator ShowHpLosingAnim()
    {
        GameObject hplose = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/HpLose"));
        yield return new WaitForSeconds(0.5f);
        Destroy(hplose);
    }

	/// <summary>
	/// Shows the damage bar for one second with a floating damage label. isHpLosing tells
	/// ShowGameHp whether there is a running copy to stop.
	/// </summary>
	public IEnumerator ShowHpLoseBar() {
		isHpLosing = true;
		this ["hpbar"].target.gameObject.SetActive (true);
		// For car ids 4 and 5 the bar sits 30 units higher; other cars use the origin.
		this ["hpbar"].target.transform.localPosition = GameManager.stCarInfo.id == 4 || GameManager.stCarInfo.id == 5 ? Vector3.up * 30f : Vector3.zero;
		// Width is the share of hit points left times 190, e.g. 60 of 100 gives 114.
		this ["hpbarfg"].Set ((float)GameManager.currentCar.curHp / GameManager.currentCar.maxHp * 190f);
		HpLoseLabel.OpenHpLoseLabel (parent, damage);
		yield return new WaitForSeconds (1f);
		this ["hpbar"].target.gameObject.SetActive (false);
		isHpLosing = false;
	}

    /// <summary>
    /// Builds the race clock from elapsed time using string slicing; it runs only while a race is
    /// live.
    /// </summary>
    public void ShowGameTime()//ms
    {
        if (GameManager.isGaming)
        {
            // Formats elapsed seconds with three decimals; below 10 s a leading zero is added so
            // the integer part is always at least two characters, e.g. 7.25 gives "07.250" and
            // 75.1234 gives "75.123".
            startGameTime = Time.time - startTime >= 10 ? string.Format("{0:N3}", (Time.time - startTime)) : string.Format("0{0:N3}", Time.time - startTime);//seconds
            // Reads the first two characters, or three from 100 s on, as whole seconds modulo 60:
            // "75.123" gives 15.
            second = (int.Parse(Time.time - startTime < 100 ? startGameTime.Substring(0, 2) : startGameTime.Substring(0, 3))) % 60;
            secondTime = second < 10 ? string.Format("0{0}", second) : second.ToString();
            this["second"].Set(string.Format("{0}", secondTime.Substring(0, 2)));
            // The milliseconds are the three digits after the point, which starts one character
            // later once elapsed time reaches 100 s.
            this["millisecond"].Set(Time.time - startTime < 100 ? startGameTime.Substring(3, 3) : startGameTime.Substring(4, 3));
            // The minute label is rewritten only when the seconds read 0 and the minute count
            // differs from tempMinuteTime, which RecordTime sets to 1.
            if (int.Parse(secondTime) % 60 == 0 && (int.Parse(startGameTime.Substring(0, 2))) / 60 != tempMinuteTime)
            {
                tempMinuteTime++;
                minute = Time.time - startTime < 100 ? (int.Parse(startGameTime.Substring(0, 2))) / 60 : (int.Parse(startGameTime.Substring(0, 3))) / 60;
                minuteTime = minute < 10 ? string.Format("0{0}", minute) : minute.ToString();
                this["minute"].Set(minuteTime.ToString().Substring(0, 2));
            }
            // totalTime is rebuilt from the label texts: minute "01", second "15" and millisecond
            // "123" give (15123 + 60000) / 1000 = 75.123 seconds.
            if (int.Parse(this["minute"].target.GetComponent<UILabel>().text) >= 1)
            {
                RaceManager.totalTime = (float.Parse(this["second"].target.GetComponent<UILabel>().text + this["millisecond"].target.GetComponent<UILabel>().text) + float.Parse(this["minute"].target.GetComponent<UILabel>().text) * 60 * 1000) / 1000;
            }
            else
            {
                RaceManager.totalTime = float.Parse(this["second"].target.GetComponent<UILabel>().text + this["millisecond"].target.GetComponent<UILabel>().text) / 1000;
            }

            // giftIsShow is set once, the first time the total reaches 15 seconds.
            if (RaceManager.totalTime >= 15f && !giftIsShow)
            {
                giftIsShow = true;
            }
        }
    }

    /// <summary>
    /// time is the time left in Crash mode. At 5 s or less the label turns red and a ping-pong
    /// scale from 1 to 1.2 is added; because the stored colour is set to red as well, the tween is
    /// created only once.
    /// </summary>
    public void CrashTimeLimit(float time)
    {
        if (time <= 5 && timeColor != Color.red)
        {
            timeColor = Color.red;
            this["time"].target.GetComponent<UILabel>().color = Color.red;
            TweenScale ts = UITweener.Begin<TweenScale>(this["time"].target.gameObject, 0.5f);
            ts.from = Vector3.one;
            ts.to = Vector3.one * 1.2f;
            ts.style = UITweener.Style.PingPong;
        }
        string timespan = Tools.ParseTimeToString((int)(time * 1000));
        this["time"].Set(timespan);
        if (!GameManager.isGaming) this["time"].Set("--:--.---");
    }

    /// <summary>
    /// Here time is elapsed time, so the warning compares the remainder against the map limit: with
    /// a 60 s limit, 55.2 s elapsed leaves 4.8 s and triggers it.
    /// </summary>
    public void TimeLimit(float time)
    {
        if (GameManager.stMapInfo.timelimit - time <= 5 && curTimeColor != Color.red)
        {
            curTimeColor = Color.red;
            this["curtime"].target.GetComponent<UILabel>().color = Color.red;
            TweenScale ts = UITweener.Begin<TweenScale>(this["curtime"].target.gameObject, 0.5f);
            ts.from = Vector3.one;
            ts.to = Vector3.one * 1.2f;
            ts.style = UITweener.Style.PingPong;
        }
        string timespan = Tools.ParseTimeToString((int)(time * 1000));
        this["curtime"].Set(timespan);
        if (!GameManager.isGaming) this["curtime"].Set("--:--.---");
    }

    /// <summary>
    /// Same warning as CrashTimeLimit, applied to the knockout countdown label.
    /// </summary>
    public void KnockOutTimeLimit(float time)
    {
        if (time <= 5 && knockoutTimeColor != Color.red)
        {
            knockoutTimeColor = Color.red;
            this["knockouttime"].target.GetComponent<UILabel>().color = Color.red;
            TweenScale ts = UITweener.Begin<TweenScale>(this["knockouttime"].target.gameObject, 0.5f);
            ts.from = Vector3.one;
            ts.to = Vector3.one * 1.2f;
            ts.style = UITweener.Style.PingPong;
        }
        string timespan = Tools.ParseTimeToString((int)(time * 1000));
        this["knockouttime"].Set(timespan);
        if (!GameManager.isGaming) this["knockouttime"].Set("--:--.---");
    }

    /// <summary>
    /// The part before the first yield runs at once inside StartCoroutine, so isGaming and
    /// startTime are already set when ShowGameStartUI moves to its next line. The tutorial opens
    /// half a second later, and only on map 1 while gameguide is 0.
    /// </summary>
    public IEnumerator RecordTime()
    {
        GameManager.isGaming = true;
        startTime = Time.time;
        second = 0;
        minute = 0;
        tempMinuteTime = 1;
        if (GameManager.playerInfo.gameguide == 0 && GameManager.stMapInfo.id == 1)
        {
            yield return new WaitForSeconds(0.5f);
            ShowTutorials();
        }
    }

    public void ShowTutorials()
    {
        GameTutorialManager.OpenGameTutorial(GameManager.instance["uiroot"].target.gameObject);
    }

    /// <summary>
    /// Countdown: the 3, 2, 1 and "go" widgets appear one second apart with their sounds. Only
    /// after that does the race clock start. The looping engine sound starts at pitch 0.5, and only
    /// when sound is on.
    /// </summary>
    public IEnumerator ShowGameStartUI()
    {
        GameAudioManager.PlayBGM("game_environment");
        this["3"].target.gameObject.SetActive(true);
        GameAudioManager.PlayAudio("game_count_down");
        yield return new WaitForSeconds(1f);
        this["2"].target.gameObject.SetActive(true);
        GameAudioManager.PlayAudio("game_count_down");
        yield return new WaitForSeconds(1f);
        this["1"].target.gameObject.SetActive(true);
        GameAudioManager.PlayAudio("game_count_down");
        yield return new WaitForSeconds(1f);
        this["go"].target.gameObject.SetActive(true);
        GameAudioManager.PlayBGM("game_go");
        yield return new WaitForSeconds(1f);
        if (GameManager.playerInfo.sound)
        {
            var runningBgm = GameAudioManager.PlayLoopBGM("game_speed");
            GameManager.currentCar.runningBgm = runningBgm.GetComponent<AudioSource>();
            GameManager.currentCar.runningBgm.pitch = 0.5f;
        }

        // Every car gets the same start stamp, taken after the countdown.
        foreach (var car in GameManager.cars)
        {
            car.racingStartTime = Time.time;
        }

        // RecordTime must come before DriveInfoThread, because that loop's first pass already
        // depends on isGaming being true.
        StartCoroutine(RecordTime());
        ShowGameModeUI();

        StartCoroutine(DriveInfoThread());
    }

    public void ShowGameModeUI()
    {
        if (GameManager.gameType == GameManager.GameType.Crash)
        {
            this["crashmode"].target.gameObject.SetActive(true);
        }
        else if (GameManager.gameType == GameManager.GameType.TimeLimit)
        {
            // The cast applies to timelimit before the multiplication, so a limit of 90.7 s is
            // shown as 90 000 ms.
            this["targettime"].Set(Tools.ParseTimeToString((int)GameManager.stMapInfo.timelimit * 1000));
            this["timelimitmode"].target.gameObject.SetActive(!GameManager.isTestDriveMode);
        }
        else if (GameManager.gameType == GameManager.GameType.KnockOut)
        {
            this["knockoutmode"].target.gameObject.SetActive(true);
        }
    }

    public void DisableGameModeUI()
    {
        this["timelimitmode"].target.gameObject.SetActive(false);
        this["knockoutmode"].target.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays queued popups one at a time, waiting for each animation to finish, and polls every
    /// half second when the list is empty. After each pass it checks for game over, and then closes
    /// and clears every remaining entry before it exits.
    /// </summary>
    public IEnumerator DriveInfoThread()
    {
        while (true)
        {
            if (driveInfos.Count != 0)
            {
                yield return StartCoroutine(driveInfos[0].PlayAnim());
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
            if (RaceManager.isGameOver)
            {
                if (driveInfos.Count > 0)
                {
                    for (int i = 0; i < driveInfos.Count; i++)
                    {
                        driveInfos[i].Close();
                    }
                    driveInfos.Clear();
                }
                break;
            }
        }
    }

	/// <summary>
	/// Samples the crack count every 0.25 s (scaled time, so it pauses with the game). A change
	/// while fewer than three cracks are showing resets the counter. On the eighth sample, if
	/// nothing changed or the count was three, all cracks are closed and the watcher ends, so
	/// ShowGameHp can start a new one.
	/// </summary>
	public IEnumerator GlassThread() {
		int temp = 0;
		int tempCount = 0;
		while (true) {
			temp = glasses.Count;
			yield return new WaitForSeconds (0.25f);
			tempCount++;

			if(temp != glasses.Count && (temp < 3))
			{
				tempCount = 0;
			}
			if(tempCount == 8)
			{
				if (temp == glasses.Count || temp == 3) {
					for (int i = 0; i < glasses.Count; i++) {
						glasses [i].OnClose ();
					}
					glasses.Clear ();
					break;
				}
			}
		}
	}

    /// <summary>
    /// 显示目标
    /// </summary>
    private void ShowTarget()
    {
		// The goal text is hidden in test-drive mode and chosen by the player's language.
		this["target"].target.gameObject.SetActive(!GameManager.isTestDriveMode);
        if (UIManager.instance.playerInfo.language.Equals("中文"))
        {
            this["targettext"].Set(GameManager.stMapInfo.target_cn);
        }
        else
        {
            this["targettext"].Set(GameManager.stMapInfo.target_en);
        }
    }
    public void UpdateCrashUI()
    {
        this["enemytargetnum"].Set(GameManager.aiCrashItemNum);
        this["playertargetnum"].Set(GameManager.playerCrashItemNum);
    }

    public void ShowWarningInfo(bool isShow)
    {
        this["warning"].target.gameObject.SetActive(isShow);
    }
    #region 点击事件函数

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        // Toggles pause and timeScale rather than setting them, so a call while paused resumes
        // play. The pause panel is created once with the Resume, BackToMenu and ReloadLevel
        // callbacks and is only shown again on later calls. The minimap camera drops to depth 0
        // behind it.
        GameAudioManager.PlayAudio("ui_button");
			if(MiniMapManager.minimapCamera != null)
				MiniMapManager.minimapCamera.depth = 0;
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
        if (pause == null)
        {
            pause = PauseUICtrl.OpenPauseUICtrl(parent, Resume, BackToMenu, ReloadLevel);
        }
        else
        {
            PauseUICtrl.ShowPauseUICtrl();
        }
        NGUITools.SetActive(this["operate"].target.gameObject, !isPause);
    }

    /// <summary>
    /// Same toggle as Pause but without the sound or the pause panel, for pauses opened by other
    /// popups.
    /// </summary>
    public void PauseByPopup()
    {
		if(MiniMapManager.minimapCamera != null)
			MiniMapManager.minimapCamera.depth = 0;
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
        NGUITools.SetActive(this["operate"].target.gameObject, !isPause);
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void Resume()
    {
		// Puts the minimap camera back to depth 1 and flips the pause state back; the on-screen
		// controls are shown again when unpaused.
		if(MiniMapManager.minimapCamera != null)
			MiniMapManager.minimapCamera.depth = 1;
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
        NGUITools.SetActive(this["operate"].target.gameObject, !isPause);
    }

    /// <summary>
    /// 回主菜单
    /// </summary>
    public void BackToMenu()
    {
        // timeScale survives a scene load in Unity, so it is reset to 1 before leaving; otherwise
        // the next scene would start frozen.
        isPause = false;
        Time.timeScale = isPause ? 0 : 1;
        GameManager.isGaming = false;
        Loading.LoadingSceneName = "UIGame";
        Loading.EnterLoadingScene();
    }

    /// <summary>
    /// 再来一次
    /// </summary>
    public void ReloadLevel()
    {
        isPause = false;
        Time.timeScale = isPause ? 0 : 1;
        GameManager.isGaming = false;
        // Reloads the race scene the same way BackToMenu loads the menu scene; Awake then resets
        // the static lists.
        Loading.LoadingSceneName = "MainGame";
        Loading.EnterLoadingScene();
    }

    /// <summary>
    /// 左转
    /// </summary>
    public void TurnLeft()
    {
        GameManager.currentCar.isTurningLeft = true;
    }

    /// <summary>
    /// 右转
    /// </summary>
    public void TurnRight()
    {
        GameManager.currentCar.isTurningRight = true;
    }

    /// <summary>
    /// 不左转
    /// </summary>
    public void StopTurnLeft()
    {
        GameManager.currentCar.isTurningLeft = false;
        // Releasing a turn also records the time, on the car's lastTurnTime.
        GameManager.currentCar.lastTurnTime = Time.time;
    }

    /// <summary>
    /// 不右转
    /// </summary>
    public void StopTurnRight()
    {
        GameManager.currentCar.isTurningRight = false;
        GameManager.currentCar.lastTurnTime = Time.time;
    }
	
	public void Reset()
	{
		// Recovering the car is allowed only during a running race.
		if(GameManager.isGaming)
		{
			GameManager.currentCar.RecoverCar();
		}
	}

    public void ShowItemCount()
    {
        // On map 2, the masks over the item slots depend on tutorial progress: gameguide up to 3
        // masks all three, 4 masks two, and 5 masks one.
        if(GameManager.stMapInfo.id == 2)
        {
            if (GameManager.playerInfo.gameguide <= 3)
            {
                this["mask1"].target.gameObject.SetActive(true);
                this["mask2"].target.gameObject.SetActive(true);
                this["mask3"].target.gameObject.SetActive(true);
            }
            else if (GameManager.playerInfo.gameguide <= 4)
            {
                this["mask2"].target.gameObject.SetActive(true);
                this["mask3"].target.gameObject.SetActive(true);
            }
            else if (GameManager.playerInfo.gameguide <= 5)
            {
                this["mask3"].target.gameObject.SetActive(true);
            }
        }

        this["num1"].Set(GameManager.playerInfo.nos);
        this["num2"].Set(GameManager.playerInfo.magnet);
        this["num3"].Set(GameManager.playerInfo.fix);

        // From map 3 on, every item slot shows; before that each slot unlocks past its own
        // gameguide step (2, 3, 5 or 6).
        this["item0"].target.gameObject.SetActive(GameManager.playerInfo.gameguide > 2 || GameManager.stMapInfo.id > 2);
        this["item3"].target.gameObject.SetActive(GameManager.playerInfo.gameguide > 3 || GameManager.stMapInfo.id > 2);
        this["item2"].target.gameObject.SetActive(GameManager.playerInfo.gameguide > 5 || GameManager.stMapInfo.id > 2);
        this["item1"].target.gameObject.SetActive(GameManager.playerInfo.gameguide > 6 || GameManager.stMapInfo.id > 2);
    }

    public void ShowSkillIcon()
    {
        // Clearing the handlers first keeps repeated calls from stacking several skill actions on
        // one click.
        this["skill"].target.GetComponent<UIButton>().onClick.Clear();
        this["skill"].Set("skill"+GameManager.stRoleInfo.skill1);
        switch (GameManager.stRoleInfo.skill1)
        {
            case 1:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(Dash));
                break;
            case 2:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(SpeedUp));
                break;
            case 3:
				// Freeze takes an optional parameter, so it cannot be passed as a parameterless
				// method group and is wrapped in a lambda.
				this["skill"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate { Freeze(); }));
                break;
            case 4:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(Shield));
                break;
        }
    }

    // 使用道具
    public void NOS(bool isTutorial = false)
    {
        StartCoroutine(UseNOS(isTutorial));
    }

    /// <summary>
    /// A tutorial use still needs at least one NOS owned but does not spend it. The count is saved
    /// through LocalDataService before the effect fires. With none owned, the coroutine only waits
    /// briefly.
    /// </summary>
    IEnumerator UseNOS(bool isTutorial = false)
    {
        if (GameManager.isGaming && GameManager.playerInfo.nos > 0)
        {
            GameManager.playerInfo.nos -= isTutorial ? 0 : 1;
            LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
            GameManager.currentCar.UseNOS();
            GameAudioManager.PlayBGM("game_item_rushing");
        }
        else if (GameManager.isGaming && GameManager.playerInfo.nos <= 0)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Magnet(bool isTutorial = false)
    {

        StartCoroutine(UseMagnet(isTutorial));
    }

    /// <summary>
    /// Same pattern as UseNOS for the magnet item: check the count, spend one unless in the
    /// tutorial, save, apply, then play the sound.
    /// </summary>
    IEnumerator UseMagnet(bool isTutorial = false)
    {
        if (GameManager.isGaming && GameManager.playerInfo.magnet > 0)
        {
            GameManager.playerInfo.magnet -= isTutorial ? 0 : 1;
            LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
            GameManager.currentCar.UseMagnet();
            GameAudioManager.PlayBGM("game_item_magnet");
        }
        else if (GameManager.isGaming && GameManager.playerInfo.magnet <= 0)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Fix(bool isTutorial = false)
    {

        StartCoroutine(UseFix(isTutorial));
    }

    /// <summary>
    /// Same pattern as UseNOS for the repair item.
    /// </summary>
    IEnumerator UseFix(bool isTutorial = false)
    {
        if (GameManager.isGaming && GameManager.playerInfo.fix > 0)
        {
            GameManager.playerInfo.fix -= isTutorial ? 0 : 1;
            LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
            GameManager.currentCar.UseFix();
            GameAudioManager.PlayBGM("game_item_fix_up");
        }
        else if (GameManager.isGaming && GameManager.playerInfo.fix <= 0)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Each skill spends one power point through UpdatePowerPoint, so the pips and the skill button
    /// update before the effect runs.
    /// </summary>
    public void Dash()
    {
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            UpdatePowerPoint(-1);
            GameManager.currentCar.UseDash();
            GameAudioManager.PlayBGM("game_skill_dash");
        }
    }

    public void SpeedUp()
    {
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            UpdatePowerPoint(-1);
            GameManager.currentCar.UseSpeedUp();
            GameAudioManager.PlayBGM("game_skill_speed_up");
        }
    }

    /// <summary>
    /// The tutorial path skips both the race check and the point check and spends nothing;
    /// UpdatePowerPoint(0) just refreshes the display. Every AI car is then frozen.
    /// </summary>
    public void Freeze(bool isTutorial = false)
    {
        if ((GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1) || isTutorial)
        {
            UpdatePowerPoint(isTutorial ? 0 : -1);
            GameManager.currentCar.UseFreeze();
            GameAudioManager.PlayBGM("game_skill_freeze");
            for (int j = 0; j < GameManager.carAIs.Count; j++)
            {
                GameManager.carAIs[j].Freezed();
            }
        }
    }

    public void Shield()
    {
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            UpdatePowerPoint(-1);
            GameManager.currentCar.UseShield();
            GameAudioManager.PlayBGM("game_skill_shield");
        }
    }

    #endregion

    /// <summary>
    /// Lowers the game music to 0.2 for 4.6 s, then raises it to 0.5.
    /// </summary>
    public IEnumerator GameBGMVolumnCtrl()
    {
        if (GameManager.gamebgm != null)
        {
            GameManager.gamebgm.GetComponent<AudioSource>().volume = 0.2f;
            yield return new WaitForSeconds(4.6f);
            GameManager.gamebgm.GetComponent<AudioSource>().volume = 0.5f;
        }
    }

    public void SkillMask(float time)
    {
        StartCoroutine(ShowSkillCD(time));
    }

    /// <summary>
    /// rate is the number of 0.05 s ticks, e.g. 3 s gives 60 ticks, each taking 1/60 off the fill.
    /// Slots still locked by tutorial progress are skipped. The loop ends when the fourth sprite's
    /// fill reaches 0, so the "cds" object needs at least four sprites. At the end, every collider
    /// is turned off and every sprite is activated.
    /// </summary>
    public IEnumerator ShowSkillCD(float time)
    {
        var rate = time / 0.05f;
        UISprite[] sprites = this["cds"].target.transform.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            if ((i == 0 && GameManager.playerInfo.gameguide <= 6) 
            || (i == 1 && GameManager.playerInfo.gameguide <= 5)
            || (i == 2 && GameManager.playerInfo.gameguide <= 3))
            { continue; }
            sprites[i].fillAmount = 1f;
            sprites[i].GetComponent<Collider>().enabled = true;
        }

        while (true)
        {
            yield return new WaitForSeconds(0.05f);
           
            for (int i = 0; i < sprites.Length; i++)
            {
                if ((i == 0 && GameManager.playerInfo.gameguide <= 6)
				|| (i == 1 && GameManager.playerInfo.gameguide <= 5)
				|| (i == 2 && GameManager.playerInfo.gameguide <= 3))
                { continue; }
                sprites[i].fillAmount -= 1f / rate;
            }
            if (sprites[3].fillAmount == 0)
            {
                break;
            }
        }
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].GetComponent<Collider>().enabled = false;
            NGUITools.SetActive(sprites[i].gameObject, true);
        }
    }

    /// <summary>
    /// 生成比赛结果数据
    /// </summary>
    public static SettlementData SetUpResultData()
    {
        // Turns the minimap off before building the result.
        if (MiniMapManager.minimapCamera != null)
            MiniMapManager.minimapCamera.enabled = false;
        // Coins are scaled by the car's passive bonus and truncated, e.g. 200 × 1.5 = 300; time is
        // given in whole milliseconds, followed by the last rank shown.
        SettlementData sd = new SettlementData(null, null, null, null, 
			null, null, null, 
			(int)(RaceManager.coin * GameManager.currentCar.coinPassiveBonus), 
			(int)(RaceManager.totalTime * 1000), rank);
        return sd;
    }

    /// <summary>
    /// Shows the success panel for 1.5 s. A test drive then returns to the menu; any other race
    /// raises RaceManager's success event.
    /// </summary>
    public IEnumerator ShowSuccessedInfo()
    {
        this["successedpanel"].target.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
		if (GameManager.isTestDriveMode) 
		{
			BackToMenu ();
		} 
		else RaceManager.instance.RaceSuccessedEvent();
    }

    /// <summary>
    /// Shows the failure panel with the reason that matches RaceManager.failedType. After 1.5 s it
    /// returns to the menu in test drive, and otherwise raises the failure event.
    /// </summary>
    public IEnumerator ShowFailedInfo()
    {
        this["failedpanel"].target.gameObject.SetActive(true);
        this["failedbg"].target.gameObject.SetActive(true);
        switch(RaceManager.failedType)
        {
            case RaceManager.FailedType.HPTruck:
                this["failed_hptruck"].target.gameObject.SetActive(true);
                break;
            case RaceManager.FailedType.HP:
                this["failed_hp"].target.gameObject.SetActive(true);
                break;
            case RaceManager.FailedType.KnockOut:
                this["failed_knockout"].target.gameObject.SetActive(true);
                break;
            case RaceManager.FailedType.Crash:
                this["failed_crash"].target.gameObject.SetActive(true);
                break;
            case RaceManager.FailedType.TimeLimit:
                this["failed_timelimit"].target.gameObject.SetActive(true);
                break;
            case RaceManager.FailedType.Rank:
                this["failed_rank"].target.gameObject.SetActive(true);
                break;
        }
        yield return new WaitForSeconds(1.5f);
		if (GameManager.isTestDriveMode) 
		{
			BackToMenu ();
		} 
		else RaceManager.instance.RaceFailedEvent();
    }

    /// <summary>
    /// Destroys the looping friction, drift and engine sources, then mutes every AudioSource under
    /// the audio root.
    /// </summary>
    public void DisableGameAudios()
    {
        if (EffectManager.frictionBgm != null)
        {
            Destroy(EffectManager.frictionBgm);
        }
        if (EffectManager.driftBgm != null)
        {
            Destroy(EffectManager.driftBgm);
        }
        if (GameManager.currentCar.runningBgm != null)
        {
            Destroy(GameManager.currentCar.runningBgm);
        }
        AudioSource[] bgms = GameManager.instance["audioroot"].target.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < bgms.Length; i++)
        {
            bgms[i].mute = true;
        }
    }

    /// <summary>
    /// Stamps sptime with the current local time as a string and saves the player info when the
    /// application quits.
    /// </summary>
    void OnApplicationQuit()
    {
        GameManager.playerInfo.sptime = System.DateTime.Now.ToString();
        LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
    }
    #endregion
}
