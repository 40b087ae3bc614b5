/*
 * Keeps the state of one race session in static fields. StartGame stores the player, map, car and
 * role records, resets the settlement counters through RaceManager.InitGameData and moves to the
 * loading scene. When the scene holding this component starts, Start clears the per-race lists.
 * Only when the build index is 3 does it read the player record and run GameInit, which sets mode
 * data from the map record and then loads the scene, render settings, effects, player car, AI
 * cars, camera, minimap and UI in that order. RaceManager reads and reorders the car lists built
 * here, and SetData copies the stored records into settlement data.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

public class GameManager : GameCtrlBase
{
	public enum GameType{
		Racing,
		Chase,
		KnockOut,
		Crash,
		TimeLimit
	}

	/// <summary>
	/// Assigned in Start. RaceManager and NPCSpawnManager reach this object's named nodes and
	/// DestroyAllCars through it.
	/// </summary>
	public static GameManager instance;
	public static CarCtrl currentCar = null;
	/// <summary>
	/// Holds only the AI controllers, in spawn order. DestroyAllCars walks this list.
	/// </summary>
	public static List<CarAICtrl> carAIs = new List<CarAICtrl>();

	/// <summary>
	/// The player car is added first, then each AI car. RaceManager re-sorts this list into rank
	/// order every frame and removes its last entry at each knockout.
	/// </summary>
	public static List<CarBase> cars = new List<CarBase>();
	/// <summary>
	/// Cars are appended here as they complete their final lap. A car's index plus one becomes its
	/// fixed rank.
	/// </summary>
	public static List<CarBase> carRanks = new List<CarBase>();

	/// <summary>
	/// RaceManager updates ranks and timers only while this is true, and it clears the flag once a
	/// result is reached.
	/// </summary>
	public static bool isGaming = false; //是否开始比赛
	public static GameType gameType;

	public static bool isFirstGame = true; //是否首次游戏

	//基本联系数据
	public static int laps = 1; //总圈数

	//淘汰赛联系数据
	public static float knockOutStartTime = 0;
	/// <summary>
	/// Length of the current knockout round in seconds. RaceManager shortens it as the remaining
	/// rounds fall.
	/// </summary>
	public static float knockOutTime = 15;//default time span : 15sec
	/// <summary>
	/// Knockout rounds still to run. RaceManager counts it down and stops knockout processing at 0.
	/// </summary>
	public static int knockOutTimes = 5; //default total times : 5
	public static int maxKnockOutTimes = 5; //max total times : 5

	//限时竞速大师联系数据
	public static float timeLimit = 180f; //default time limit
	/// <summary>
	/// A value of 0 means the timer has not started. RaceManager stamps Time.time into it on the
	/// first timed frame.
	/// </summary>
	public static float timeLimitStartTime = 0;

	//碰撞联系数据
	public static int playerCrashItemNum = 0;
	/// <summary>
	/// Crash mode succeeds only when playerCrashItemNum reaches 30 within the time limit.
	/// </summary>
	public static int aiCrashItemNum = 0;

	/// <summary>
	/// Stores one parsed array per spawned AI. Index 0 is compared to "B" and "N", index 1 is
	/// passed to the AI, and index 2 is the car id.
	/// </summary>
	public static List<string[]> enemyInfos = new List<string[]> ();

	public static List<GameObject> aiInfos = new List<GameObject>();

	public static PlayerInfo playerInfo;

	public static StMapInfo stMapInfo;
	public static DyMapInfo dyMapInfo;

	public static StCarInfo stCarInfo;
	public static DyCarInfo dyCarInfo;

	public static StRoleInfo stRoleInfo;
	public static DyRoleInfo dyRoleInfo;

	/// <summary>
	/// Set by InitScene. RaceManager calls FinishControl on it when the player enters the last lap.
	/// </summary>
	public static Play curPlay;

	//DEBUG_DATA
	public int playId = 0; //赛道ID
	public int levelId = 2; //关卡ID
	public int carId = 1;  //车辆ID

	public static GameObject snow = null;
	public static GameObject gamebgm = null;

	//暂停菜单专用
	public static bool isPauseToMainmenu = false;
	//试驾专用
	public static bool isTestDriveMode = false;

	//UI节点
	public static GameObject uiroot = null;

	void Start ()
	{
		// A value of 2 makes Unity wait two vertical blanks per frame, which halves the display
		// refresh rate.
		QualitySettings.vSyncCount = 2;
		instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		//Reset data
		currentCar = null;
		// Static lists survive scene loads. Without these resets, cars from the previous race
		// would stay in the rank and knockout lists.
		carAIs = new List<CarAICtrl> ();
		cars = new List<CarBase> ();
		carRanks = new List<CarBase> ();
		enemyInfos = new List<string[]> ();
		aiInfos = new List<GameObject> ();
		snow = null;
	
		// This node is the parent for message boxes and the in-game UI.
		uiroot = this ["uiroot"].target.gameObject;

		// In any other scene only the resets above run, and no race is built.
		if (SceneManager.GetActiveScene ().buildIndex == 3) {
			playerInfo = LocalDataService.GetPlayerInfo ();

			MessageBoxCtrl.parent = uiroot;
			GameInit ();
		}
	}

	/// <summary>
	/// Stores the chosen records before the scene change so that GameInit can read them after
	/// loading.
	/// </summary>
	public static void StartGame(PlayerInfo _playerInfo, StMapInfo _stMapInfo, DyMapInfo _dyMapInfo, StCarInfo _stCarInfo, DyCarInfo _dyCarInfo, StRoleInfo _stRoleInfo, DyRoleInfo _dyRoleInfo) {

		playerInfo = _playerInfo;
		stMapInfo = _stMapInfo;
		dyMapInfo = _dyMapInfo;
		stCarInfo = _stCarInfo;
		dyCarInfo = _dyCarInfo;
		stRoleInfo = _stRoleInfo;
		dyRoleInfo = _dyRoleInfo;

		//初始化结算界面回顾信息数据
		RaceManager.InitGameData();

		//Enter game
		Loading.LoadingSceneName = "MainGame";
		Loading.EnterLoadingScene();
	}

	//Start Game
	void GameInit ()
	{

		//===============START:Level Data Init===============
		InitLevelData();

		//从级别中读取场景并添加到场景节点下
		InitScene ();

		//初始化场景渲染（光源、雾设置等）
		InitRenderSettings();

		//初始化场景特效内容
		InitSceneEffect();

		//===============END:Scene Init===============

		//从用户配件中读取角色车辆信息并添加到车辆节点下
		InitCar ();

		//从级别中读取AI车队信息
		InitCarAI ();

		//初始化摄像机位置
		InitCamera();

		//Init MiniMap
		InitMiniMap();

		//Init UI
		InitUI();
	}

	void InitLevelData() {
		// A type string matching no case leaves gameType at the value it had from the previous
		// race.
		switch (stMapInfo.type) {
		case "Racing":
			gameType = GameType.Racing;
			break;
		case "Chase":
			gameType = GameType.Chase;
			break;
		case "KnockOut":
			gameType = GameType.KnockOut;
			break;
		case "Crash":
			gameType = GameType.Crash;
			break;
		case "TimeLimit":
			gameType = GameType.TimeLimit;
			break;
		}
		laps = stMapInfo.laps;

		// These defaults are restored because a previous knockout race leaves the statics
		// decremented or shortened.
		knockOutStartTime = 0;
		knockOutTime = 15;//default time span : 15sec
		knockOutTimes = 5; //default total times : 5
		maxKnockOutTimes = 5; //max total times : 5

		timeLimit = stMapInfo.timelimit;
		timeLimitStartTime = 0;

		playerCrashItemNum = 0;
		aiCrashItemNum = 0;
	}
	
	//修改场景渲染
	void InitRenderSettings() {
		RenderSettingManager.InitRenderSetting(stMapInfo.st_id);
	}

	//初始化级别
	void InitScene ()
	{
		//Init Scene
		GameObject scene = Tools.LoadDataObject (this ["sceneroot"].target.gameObject, DataType.Scene, string.Format ("Scene{0}", stMapInfo.st_id));
		scene.name = "Scene";

		//Init Play
		curPlay = Play.OpenPlay (this ["sceneroot"].target.gameObject, stMapInfo);
	}

	//初始化场景环境特效
	void InitSceneEffect() {
		// Only map st_id 8 gets snow. The effect is parented to the main camera at local (0, 3,
		// 10) so it follows the view.
		if (stMapInfo.st_id == 8) {
			snow = Tools.LoadDataObject (this ["sceneroot"].target.gameObject, DataType.Effect, "Snow");
			snow.name = "Snow";
			snow.transform.parent = Camera.main.transform;
			snow.transform.localPosition = new Vector3(0, 3, 10);
			snow.transform.localEulerAngles = new Vector3(90, 90, 0);
		}
	}

	//初始化玩家汽车
	void InitCar ()
	{
		//Init Car
 		GameObject car = Tools.LoadDataObject (this ["carroot"].target.gameObject, DataType.Car, string.Format ("Car{0}", stCarInfo.id));
		car.transform.localScale = Vector3.one * 1.5f;
		car.name = "Car";
		car.GetComponent<CarCtrl> ().enabled = true;

		currentCar = car.GetComponent<CarCtrl> ();
		// Adding the player car before the AIs makes it the first entry in cars until the first
		// sort.
		cars.Add (currentCar);
		car.GetComponent<CarCtrl> ().InitCar ();
	}

	//初始化场景车辆（最多5辆车）
	void InitCarAI ()
	{
		GameObject ai;
		// There are five fixed enemy slots, and the string "null" marks an empty one.
		string[] enemyStrings = { stMapInfo.enemy_1, stMapInfo.enemy_2, stMapInfo.enemy_3, stMapInfo.enemy_4, stMapInfo.enemy_5 };
		string[] enemyInfo = null;
		bool isBlocking = false; //是否拦截
		bool isBaoJi = false; //是否爆击
		for (int i = 0; i < enemyStrings.Length; i++)
		{
			if (enemyStrings [i].Equals ("null"))
			{
				continue;
			}
			enemyInfo = Tools.ParseEnemyInfo (enemyStrings [i]);
			enemyInfos.Add (enemyInfo);

			// For example, slot 0 with type "N" gets isBlocking and isBaoJi both true. Slot 2 with
			// "N" gets both false, and any slot with "B" blocks.
			isBlocking = (enemyInfo [0].Equals ("B") || i==0) ? true : false;
			isBaoJi = (enemyInfo [0].Equals ("N") && i == 0) ? true : false;

			// The same id picks the prefab and, after int.Parse, the static car record. A
			// non-numeric id throws a FormatException.
			ai = Tools.LoadDataObject (this ["carroot"].target.gameObject, DataType.Car, string.Format ("Car{0}", enemyInfo [2]));
			ai.transform.localScale = Vector3.one * 1.5f;
			ai.name = "CarAI";
	
			ai.GetComponent<CarAICtrl>().enabled = true;
			carAIs.Add (ai.GetComponent<CarAICtrl> ());

			CarBase aiCar = ai.GetComponent<CarAICtrl>();
			cars.Add (aiCar);

			ai.GetComponent<CarAICtrl> ().InitCar (isBlocking, isBaoJi, enemyInfo [1], LocalDataService.GetStCarInfoById (int.Parse(enemyInfo [2])), "D");

		}
	}

	//Init Camera
	void InitCamera() {
		CarCamera.instance.InitGameCarema();
	}

	//Init Car Light
	void InitCarLight() {
		GameObject headLight = Tools.LoadDataObject (this ["sceneroot"].target.gameObject, DataType.CarLight, "Light");
		CarLightSettingManager.InitCarLightSetting(stMapInfo.st_id, headLight.GetComponent<Light>());
	}
	//Init UI
	void InitUI() {
		MainGameUICtrl.OpenMainGameUICtrl(uiroot);
	}

	//Init MiniMap
	void InitMiniMap() {
		MiniMapManager.OpenMiniMap(this["minimaproot"].target.gameObject, stMapInfo.st_id);
	}
		
	/// <summary>
	/// Only AI objects are deactivated, not destroyed. The player car is left to GameResult.
	/// </summary>
	public void DestroyAllCars() {

		foreach (CarAICtrl ai in carAIs) {
			NGUITools.SetActive(ai.gameObject, false);
		}
	}

	//设置完成游戏时保存数据
	public static void SetData(SettlementData sd) {
		sd.playerinfo = playerInfo;
		sd.stMapInfo = stMapInfo;
		sd.dyMapInfo = dyMapInfo;
		sd.stCarInfo = stCarInfo;
		sd.dyCarInfo = dyCarInfo;
		sd.stRoleInfo = stRoleInfo;
		sd.dyRoleInfo = dyRoleInfo;
	}

	void OnDestroy() {
		// Frees assets that are no longer referenced once this scene's manager goes away.
		Resources.UnloadUnusedAssets();
	}

	void OnApplicationQuit() {
		// On quit, a gameguide value below 7 is reset to 0 and saved.
		if (playerInfo.gameguide < 7) {
			playerInfo.gameguide = 0;
			LocalDataService.UpdatePlayerInfo(playerInfo);
		}
	}
}
