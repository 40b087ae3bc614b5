/*
 * Drives the menu scene through the static instance. Start loads the player record, seeds a new
 * player, opens the logo or main menu, credits stamina earned while away, resets the daily sign-in
 * flag and starts the shared background music. A coroutine then adds stamina over time and
 * refreshes open menus. The leaving time is saved on quit or destroy for the next Start to credit,
 * and static helpers tween panels and remove the tween when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIManager : GameCtrlBase
{
	public static UIManager instance = null;
	
	public PlayerInfo playerInfo = null;
	
	public static float screenwidth;
	public static float screenhigth;
	
	public GameObject ui;
	
	private DateTime leaveTime;
	
	private int rewardTime = 60;
	private int rewardSp = 60;
	
	public static bool firstGame = true;
	
	public static Action OnMusicLockChange;
	public static bool musicLock = false;
	public static bool soundLock = false;
	
	/// <summary>
	/// Unlike SoundLock, setting this notifies OnMusicLockChange listeners.
	/// </summary>
	public static bool MusicLock
	{
		get{return UIManager.musicLock;}
		set{
			musicLock = value;
			if(OnMusicLockChange != null)
				OnMusicLockChange();
		}
	}
	public static bool SoundLock
	{
		get{return UIManager.soundLock;}
		set{ 
			soundLock = value;
		}
	}
	private void Awake()
	{
		instance = this;
		
		screenwidth = Screen.width;
		screenhigth = Screen.height;
		QualitySettings.vSyncCount = 0;
	}
	
	// Use this for initialization
	void Start ()
	{		
		instance = this;
		
		playerInfo = LocalDataService.GetPlayerInfo ();
		
		MusicLock = playerInfo.music;
		SoundLock = playerInfo.sound;
		MessageBoxCtrl.parent = ui;
		
		// A roleid of -1 marks a new player: role 1 is given and unlocked, the fight point is set,
		// and starting rows are added to both rank tables.
		if (playerInfo.roleid == -1) 
		{
			playerInfo.roleid = 1;
			playerInfo.fightpoint = 6540;
			LocalDataService.UpdatePlayerInfo (playerInfo);
			DyRoleInfo tempRole = LocalDataService.GetDyRoleById (1);
			tempRole.unlock = 1;
			tempRole.gain = 1;
			tempRole.level = 1;
			LocalDataService.UpdateDyRole (tempRole);
			LocalDataService.InsertStFightPointRank(new StFightPointRank()
			                                        {  name = instance.playerInfo.teamname_cn,
															car = instance.playerInfo.carid.ToString(),
															quality = 0,
															fightpoint = 6540,
															rank = 47262
			});
			LocalDataService.InsertStMileageRank(new StMileageRank()
			                                     {  name =instance.playerInfo.teamname_cn,
															mileage = 0,
															rank = 132254
			});			
		}
		
		// 新玩家首次启动: 先进入首个赛道的新手教学, 教学完成后才清除标记
		if (GameManager.isFirstGame && playerInfo.isFirstGame)
		{
			GameManager.isFirstGame = false;
			GameManager.StartGame(playerInfo, LocalDataService.GetStMapInfoById(1), LocalDataService.GetDyMapInfoById(1), LocalDataService.GetStCarInfoById(playerInfo.carid), LocalDataService.GetDyCarInfoByStId(playerInfo.carid), LocalDataService.GetStRoleById(playerInfo.roleid), LocalDataService.GetDyRoleById(playerInfo.roleid));
			return;
		}
		
		// Static, so only the first Start in a run shows the logo; later scene loads open the main
		// menu.
		if (firstGame) 
		{
			firstGame = false;
			Logo.OpenLogoPanel(this["2DUI"].target.gameObject);
		} 
		else 
		{
			MainMenuUICtrl.OpenMainMenuUICtrl (this["2DUI"].target.gameObject);
		}
		
		UpdateSpTime ();
		
		// GetInt returns 0 for a missing key and DayOfYear starts at 1, so the first launch counts
		// as a new day. The day count restarts only when the last day was signed and the count had
		// reached 10.
		if(PlayerPrefs.GetInt("lastLoginDay") != DateTime.Now.DayOfYear)
		{
			needSignUp = true;
			PlayerPrefs.SetInt("lastLoginDay",DateTime.Now.DayOfYear);
			if(playerInfo.isSign == true && playerInfo.currentDay >= 10)
			{
				playerInfo.currentDay = 0;
			}
			playerInfo.isSign = false;
			LocalDataService.UpdatePlayerInfo(playerInfo);
		}
		
		OpenBGM();

		WebService.GetDeviceMacAddress();
		StartCoroutine(WebService.FastRegister());
	}
	
	public static GameObject uibgm;
	
	private void OpenBGM()
	{
		// uibgm is static and kept across scene loads, and a destroyed object tests false, so only
		// one music object exists however often the scene starts.
		if(!uibgm)
		{
			uibgm = new GameObject();
			uibgm.name = "ui_bgm";
			AudioSource audio = uibgm.AddComponent<AudioSource>();
			audio.mute = !playerInfo.music;
			audio.volume = 0.5f;
			audio.loop = true;
			audio.clip = Resources.Load<AudioClip>("Audios/ui_bgm");
			audio.playOnAwake = false;
			audio.Play();
			DontDestroyOnLoad(uibgm);
		}
	}
	
	/// <summary>
	/// Needs uibgm from OpenBGM; mutes it to match the stored music setting.
	/// </summary>
	public static void UpdateBGMVolume()
	{
		PlayerInfo playerInfo = LocalDataService.GetPlayerInfo();
		AudioSource audio = uibgm.GetComponent<AudioSource>();
		audio.mute = !playerInfo.music;
	}

	#region Sp Operate
	
	private void UpdateSpTime()
	{
		if (!playerInfo.sptime.Equals (string.Empty)) {
			leaveTime = Convert.ToDateTime (playerInfo.sptime);
		} else {
			leaveTime = DateTime.Now;
		}
		// Grants one stamina per whole minute since the saved leaving time, capped at 99: after 30
		// minutes, sp 50 becomes 80 and sp 80 becomes 99. An empty sptime gives 0 minutes.
		rewardSp = (int)DateTime.Now.Subtract (leaveTime).TotalMinutes;
		if (rewardSp > 0 && playerInfo.sp < 99) {
			if (rewardSp + playerInfo.sp > 99) {
				playerInfo.sp = 99;
			} else {
				playerInfo.sp += rewardSp;
			}
			LocalDataService.UpdatePlayerInfo (playerInfo);
		}
		StartCoroutine (WaitOneSecond ());
	}
	
	/// <summary>
	/// When rewardTime reaches 0, a point is granted without yielding and the count restarts at
	/// 120. The first point therefore comes after 60 seconds and later ones every 120.
	/// </summary>
	IEnumerator WaitOneSecond ()
	{
		while (true) {
			if (rewardTime <= 0) {
				rewardTime = 120;
				UpdateUISp ();
			} else {
				yield return new WaitForSeconds (1);
				rewardTime--;
			}
		}
	}
	
	public void UpdateUISp ()
	{
		// A value of 999 is left as is; other values rise by one, are clamped to 99, and the open
		// menus redraw.
		if (playerInfo.sp != 999) {
			playerInfo.sp++;
			if (playerInfo.sp >= 99)
				playerInfo.sp = 99;
			LocalDataService.UpdatePlayerInfo (playerInfo);
			if (MainMenuUICtrl.instance != null) 
			{
				MainMenuUICtrl.instance.UpdateUIFortuneInfo ();
			}
			if (MainMapUICtrl.instance != null) 
			{
				MainMapUICtrl.instance.UpdateUIFortuneInfo ();
			}
			if (MainConfigureUI.instance != null) 
			{
				MainConfigureUI.instance.UpdateUIFortuneInfo ();
			}
		}
	}
	#endregion
	
	private void OnApplicationQuit ()
	{
		if (instance != null) {
			if (playerInfo != null) {
				// Stored as default DateTime text, which Convert.ToDateTime parses back in
				// UpdateSpTime.
				playerInfo.sptime = DateTime.Now.ToString ();
				LocalDataService.UpdatePlayerInfo (playerInfo);
			}
		}
	}
	
	private void OnDestroy ()
	{
		if (instance != null) {
			if (playerInfo != null) {
				playerInfo.sptime = DateTime.Now.ToString ();
				LocalDataService.UpdatePlayerInfo (playerInfo);
			}
		}
	}
	
	public static bool needSignUp = false;
	
	/// <summary>
	/// Panel的tween动画.
	/// </summary>
	/// <param name="panel">需要控制的Panel.</param>
	/// <param name="time">动画执行的时长.</param>
	/// <param name="from">位置动画的起始位置.</param>
	/// <param name="to">位置动画的终点位置.</param>
	/// <param name="action">执行玩动画后的回调函数.</param>
	public static void PanelTweenPosition(GameObject panel,float time,Vector3 from, Vector3 to, Action action = null)
	{
		// Runs for time seconds starting now. On finish, action runs and the tween component is
		// destroyed so the next call starts a fresh one.
		TweenPosition tween = UITweener.Begin<TweenPosition>(panel,time,0f);
		tween.from = from;
		tween.to = to;
		tween.AddOnFinished(()=>{
			if (action != null)
			{
				action();
			}
			Destroy(panel.GetComponent<TweenPosition>());
		});		
	}
	
	public static void PanelTweenAlpha(GameObject panel, float time, float delay, float from, float to, Action action = null)
	{
		// Same pattern as PanelTweenPosition, waiting delay seconds before the fade starts.
		TweenAlpha tween = UITweener.Begin<TweenAlpha>(panel,time,0f);
		tween.from = from;
		tween.to = to;
		tween.delay = delay;
		tween.AddOnFinished(()=>{
			if (action != null)
			{
				action();
			}
			Destroy(panel.GetComponent<TweenAlpha>());
		});		
	}
	
	public static void PanelTweenScale(GameObject panel, float time, Vector3 from, Vector3 to, Action action = null)
	{
		TweenScale tween = UITweener.Begin<TweenScale>(panel,time,0f);
		tween.from = from;
		tween.to = to;
		tween.AddOnFinished(()=>{
			if (action != null)
			{
				action();
			}
			Destroy(panel.GetComponent<TweenScale>());
		});		
	}

}
