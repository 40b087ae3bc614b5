/*
 * Applies race rules every frame while GameManager.isGaming is true. It sorts GameManager.cars
 * into ranks, ends knockout rounds by removing the last car, and fails timed modes when the limit
 * passes. Cars crossing the line call RaceFinished, which counts laps, records finishing order and
 * decides the player's result from the medal targets. RaceSuccessed and RaceFailed both end in
 * GameResult, which stops the player car, deactivates the AIs, fills settlement data and starts
 * the result display. The Event methods then hide the race UI and open the result screen.
 */
using UnityEngine;

public class RaceManager : MonoBehaviour
{
	public enum FailedType {
		HPTruck, //卡车血量为0时
		HP, //自己血量为0时
		KnockOut, //淘汰赛规定时间到后未取得第一名
		Crash, //限时撞翻比赛，规定时间内没有撞翻目标数量的AI
		TimeLimit, //限时竞速大师，不能在规定时间内完成比赛
		Rank, //正常比赛模式，完成比赛后不是规定名次内（专属ID = 1除外）
		Null
	}

	/// <summary>
	/// Set just before RaceFailed so that the result screen can tell why the race was lost.
	/// InitGameData resets it to Null.
	/// </summary>
	public static FailedType failedType = FailedType.Null;

	public static RaceManager instance;
	CarCompare carComparer;//计算排名的比较器

	public static int coin;
	public static float totalTime;
	/// <summary>
	/// Counts knockout rounds that ended with the player ranked first. It drives target2 and
	/// target3.
	/// </summary>
	public static int no1Num;

	public static bool target ;//1档内
	public static bool target1 ;
	public static bool target2 ;
	public static bool target3 ;

	public static bool isGameOver;  //是否到下一圈

	public SettlementData sd;
	private string tempTime;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		instance = this;

		// The comparer must exist before the first LateUpdate sorts with it.
		carComparer = new CarCompare ();

		InitGameData ();
	}

	/// <summary>
	/// Late the update.
	/// </summary>
	void LateUpdate ()
	{
		if (GameManager.isGaming)
		{
			CalcRankByDistance ();

			if (GameManager.gameType == GameManager.GameType.KnockOut) {
				CalcKnockOutByTime ();
			} else if (GameManager.gameType == GameManager.GameType.TimeLimit || GameManager.gameType == GameManager.GameType.Crash) {
				CalcTimeLimit ();
			}
		}
	}

	public static void InitGameData() {
		coin = 0;
		totalTime = 0f;
		no1Num = 0;
		target = false;
		target1 = false;
		target2 = false;
		target3 = false;
		isGameOver = false;
		failedType = FailedType.Null;
	}

	void CalcRankByDistance ()
	{
		// Cars already in carRanks take their finishing index plus one. All other cars take their
		// sorted position plus one.
		GameManager.cars.Sort (0, GameManager.cars.Count, carComparer);

		for (int i = 0; i < GameManager.cars.Count; i++)
		{
			if (GameManager.carRanks.Contains(GameManager.cars [i])) {
				GameManager.cars [i].rank = GameManager.carRanks.IndexOf(GameManager.cars[i]) + 1;
			} else {
				GameManager.cars [i].rank = i + 1;
			}
		}

		// Shows the player's rank against the current car count, which falls as knockouts remove
		// cars.
		MainGameUICtrl.instance.ShowGameRank(GameManager.currentCar.rank, GameManager.cars.Count);
	}

	void CalcKnockOutByTime () {
		if (GameManager.knockOutTimes == 0 && GameManager.isGaming) {
			return;
		}

		// A start time of 0 marks the first frame of a round.
		if (GameManager.knockOutStartTime == 0) {
			GameManager.knockOutStartTime = Time.time;
		}
		if (Time.time - GameManager.knockOutStartTime >= GameManager.knockOutTime) {
			GameManager.knockOutTimes --;
			// The round shown is max minus remaining plus one. After the first round, 5 − 4 + 1
			// shows round 2 of 5.
			MainGameUICtrl.instance.ShowKnockOutRound(GameManager.maxKnockOutTimes - GameManager.knockOutTimes + 1, GameManager.maxKnockOutTimes);
			if (GameManager.currentCar.rank == GameManager.cars.Count) {
				GameManager.currentCar.isKonckOut = true;
				failedType = FailedType.KnockOut;
				RaceFailed();
			} else {
				StartCoroutine(MainGameUICtrl.instance.ShowKnockOutTarget(GameManager.cars.Count));
				// After this frame's sort, the last entry is the lowest-ranked car. It is the one
				// eliminated.
				CarBase car = GameManager.cars [GameManager.cars.Count - 1];				
				GameManager.cars.RemoveAt(GameManager.cars.Count - 1);
				Destroy(car.gameObject);	
				GameManager.knockOutStartTime = Time.time;
				// The next round's length depends on the rounds left: 3 to 5 rounds give 15 s, 2
				// gives 10 s, 1 gives 5 s, and 0 gives 0.
				GameManager.knockOutTime = GameManager.knockOutTimes >= 3 && GameManager.knockOutTimes <= 5 ? 15 : 
										   GameManager.knockOutTimes == 2 ? 10 :
										   GameManager.knockOutTimes == 1 ? 5 : 0;

				MainGameUICtrl.instance.knockoutTimeColor = Color.white;
				MainGameUICtrl.instance["knockouttime"].target.GetComponent<UILabel>().color = Color.white;
				Destroy(MainGameUICtrl.instance["knockouttime"].target.GetComponent<TweenScale>());

				//统计自己的数据
				if (GameManager.currentCar.rank == 1) {
					no1Num ++;
				}
			}
		}
		MainGameUICtrl.instance.KnockOutTimeLimit(GameManager.knockOutTime - (Time.time - GameManager.knockOutStartTime));
	}

	void CalcTimeLimit() {
		if (GameManager.timeLimitStartTime == 0) {
			GameManager.timeLimitStartTime = Time.time;
		}

		// The check is strictly greater than, so reaching exactly the limit still counts as in
		// time.
		if (Time.time - GameManager.timeLimitStartTime > GameManager.timeLimit) {
			//比赛时间结束，比赛结束，检查是否已经完成，未完成显示锁车逃跑界面，退出场景
			//限时竞速游戏未完成,游戏失败
			if (GameManager.gameType == GameManager.GameType.TimeLimit) {
				failedType = FailedType.TimeLimit;
			} else if (GameManager.gameType == GameManager.GameType.Crash) {
				failedType = FailedType.Crash;
			}
			// Multiplying by 1000 converts the limit to milliseconds, so the label shows the full
			// limit as the final time.
			MainGameUICtrl.instance["curtime"].Set(Tools.ParseTimeToString((int)GameManager.stMapInfo.timelimit * 1000));
			RaceFailed();
		} else {
			//比赛时间未结束，UI实时显示剩余时间
			if (GameManager.gameType == GameManager.GameType.TimeLimit) {
				// TimeLimit mode shows elapsed time, while Crash mode shows time remaining.
				MainGameUICtrl.instance.TimeLimit (Time.time - GameManager.timeLimitStartTime);
			} else {
				MainGameUICtrl.instance.CrashTimeLimit (GameManager.timeLimit - (Time.time - GameManager.timeLimitStartTime));
			}
		}
	}

	/// <summary>
	/// Races the finished.
	/// </summary>
	/// <param name="car">Car.</param>
	public void RaceFinished (CarBase car)
	{
		if (!GameManager.isGaming) {
			return;
		}

		isGameOver = true;

		// When the player finishes on map id 1, the race goes straight to GameResult(0), which
		// loads UIGame without counting laps or medals.
		if (GameManager.stMapInfo.id == 1 && car.tag.Equals ("Car")) {  //检查是否为专属赛道，则将正常比赛模式强制转为竞速大师比赛形式

			MainGameUICtrl.instance.DisableGameAudios();
			GameResult(0);

		} else {

			// With laps = 3, crossings one and two give lap 1 and lap 2. Lap 2 reveals the finish
			// and shows "3/3", and the third crossing finishes the race.
			car.lap ++;

			if (car.lap >= GameManager.laps) {				
				
				GameManager.carRanks.Add(car);

				// The "Car" tag identifies the player's car.
				if (car.tag.Equals ("Car")) { //检查是否为玩家
					MainGameUICtrl.instance.DisableGameAudios();
					GameAudioManager.PlayBGM("game_end_of_game");

					CalcTarget ();

					if (GameManager.gameType == GameManager.GameType.Racing || GameManager.gameType == GameManager.GameType.Chase) {  //检查是否为普通比赛或追逐战模式，若为普通比赛或追逐战模式
						if (target) {  //检查是否在名次范围内
							RaceSuccessed();
						} else {  //否则不在名次范围内，显示锁车界面
							failedType = FailedType.Rank;
							RaceFailed();
						}
					}

					// In Crash mode, or when the target is false in these modes, no result is
					// triggered here. The timers decide the outcome instead.
					if (GameManager.gameType == GameManager.GameType.TimeLimit || GameManager.gameType == GameManager.GameType.KnockOut) {  //若非普通比赛或追逐战模式
						if (target) {
							RaceSuccessed();
						}
					}
				}

			} else {
				if (car.lap == GameManager.laps - 1) {
					if (car.tag.Equals ("Car")) {
						GameManager.curPlay.FinishControl (true);
					}
					MainGameUICtrl.instance.ShowGameRace (car.lap + 1, GameManager.laps);
				}
			}
		}
	}

	public void CalcTarget() {  //计算奖章

		switch (GameManager.gameType) {
		case GameManager.GameType.Chase:
			target = GameManager.currentCar.rank == 1 ? true : false ;
			break;
		case GameManager.GameType.Racing:
			// Racing passes when the player's rank is 3 or better, so rank 3 passes and rank 4
			// fails.
			target = GameManager.currentCar.rank <= 3 ? true : false ;
			break;
		case GameManager.GameType.Crash:
			target = GameManager.playerCrashItemNum >= 30 && totalTime <= GameManager.timeLimit ? true : false;
			break;
		case GameManager.GameType.KnockOut:
			target = !GameManager.currentCar.isKonckOut ? true : false;
			break;
		case GameManager.GameType.TimeLimit:
			target = totalTime <= GameManager.timeLimit ? true : false;
			break;
		default:
			break;

		}
		
	}

	public void CalcTarget1() {  //计算奖章1
		
		if (GameManager.gameType == GameManager.GameType.KnockOut) {
			target1 = target;
		} else {
			// The parsed target is in milliseconds and is divided by 1000 to compare with
			// totalTime in seconds. For example, 90000 becomes 90 s.
			target1 = (totalTime <= (Tools.ParseStringToTime (GameManager.stMapInfo.target1_cn)/1000f)) ? true : false;
		}
	}

	public void CalcTarget2() {  //计算奖章2
		
		if (GameManager.gameType == GameManager.GameType.KnockOut) {
			// In knockout mode the medals count rounds won: at least 2 for target2 and at least 3
			// for target3.
			target2 = no1Num >= 2 ? true : false;
		} else {
			target2 = totalTime <= (Tools.ParseStringToTime (GameManager.stMapInfo.target2_cn)/1000f) ? true : false;
		}
	}

	public void CalcTarget3() {  //计算奖章3
		
		if (GameManager.gameType == GameManager.GameType.KnockOut) {
			target3 = no1Num >= 3 ? true : false;
		} else {
			target3 = totalTime <= (Tools.ParseStringToTime (GameManager.stMapInfo.target3_cn)/1000f) ? true : false;
		}
	}

	public void RaceSuccessed() {

		if (!GameManager.isGaming) {
			return;
		}

		//禁用UI按钮事件
		MainGameUICtrl.instance.DisableGameAudios();

		// Clearing the flag first makes any repeat call to RaceSuccessed or RaceFailed return
		// early.
		GameManager.isGaming = false;

		MainGameUICtrl.instance["endingmask"].target.gameObject.SetActive(true);

		//1、计算结算数据
		CalcTarget ();
		CalcTarget1 ();
		CalcTarget2 ();
		CalcTarget3 ();

		GameResult (1);
	}

	public void RaceFailed() {

		if (!GameManager.isGaming) {
			return;
		}

		//禁用UI按钮事件
		MainGameUICtrl.instance.DisableGameAudios();

		GameManager.isGaming = false;

		MainGameUICtrl.instance["knockouttime"].Set("--:--.---");
		MainGameUICtrl.instance["curtime"].Set("--:--.---");
		MainGameUICtrl.instance["time"].Set("--:--.---");

		GameResult (2);
	}

	/// <summary>
	/// State 0 is a direct exit to UIGame, 1 is success and 2 is failure.
	/// </summary>
	void GameResult(int state) {

		GameManager.isGaming = false;
		GameManager.currentCar.isDead = true;
		StartCoroutine(GameManager.currentCar.CarStopping());

		StartCoroutine(MainGameUICtrl.instance.GameBGMVolumnCtrl());

		//关闭对控手柄的操作
		GameManager.instance.DestroyAllCars();

		//设置通知数据
		sd = MainGameUICtrl.SetUpResultData();
		GameManager.SetData(sd);

		// Freezing all position axes holds the player car in place while the result plays.
		GameManager.currentCar.curRigidbody.constraints = RigidbodyConstraints.FreezePositionX
			| RigidbodyConstraints.FreezePositionY
			| RigidbodyConstraints.FreezePositionZ;

		switch (state) {
		case 0:
			GameAudioManager.PlayBGM("game_victory");
			GameManager.isGaming = false;
			Loading.LoadingSceneName = "UIGame";
			Loading.EnterLoadingScene();
			break;
		case 1:
			GameAudioManager.PlayBGM("game_victory");
			StartCoroutine(MainGameUICtrl.instance.ShowSuccessedInfo());
			break;
		case 2:
			GameAudioManager.PlayBGM("game_defeat");
			StartCoroutine(MainGameUICtrl.instance.ShowFailedInfo());
			break;
		}
	}

	public void RaceSuccessedEvent()  {
		//结算动画
		MainGameUICtrl.instance.ShowUIDismissAnim();
		//隐藏根节点内所有节点
		MainGameUICtrl.instance.DisableGameModeUI();
		MainGameUICtrl.instance["successedpanel"].target.gameObject.SetActive(false);

		//检查成就
		int mileage = sd.stMapInfo.mileage + Random.Range(1, 1000);
		sd.dyRoleInfo.mileage += mileage;
		AchievementManager.UpdateAchievementState(25, mileage);
		AchievementManager.UpdateAchievementState(26, mileage);
		AchievementManager.UpdateAchievementState(27, mileage);
		LocalDataService.UpdateDyRole(sd.dyRoleInfo);

		// The result screen opens here only when UpdateMileageRank returns false.
		if (!RankManager.UpdateMileageRank()) {
			OpenGameResultUI();
		}
	}

	public void RaceFailedEvent()  {
		//结算动画
		MainGameUICtrl.instance.ShowUIDismissAnim();
		//隐藏根节点内所有节点
		MainGameUICtrl.instance.DisableGameModeUI();
		MainGameUICtrl.instance["failedpanel"].target.gameObject.SetActive(false);

		OpenGameResultUI();
	}

	public void OpenGameResultUI() {

		MainGameResultUICtrl.OpenMainGameResultUI(GameManager.instance ["uiroot"].target.gameObject, sd);
	}
}
