/*
 * Drives an AI-controlled opponent car on top of CarBase. Update makes the per-frame decisions:
 * waypoint steering, stuck-car recovery, and wheel and gear visuals. FixedUpdate applies the
 * physics: downforce, center of mass, engine power, throttle and steering. Both use a car-local
 * velocity that each recomputes. InitCar must run once after the car is in GameManager.carAIs,
 * because its list position picks the spawn slot, lane offset and HUD widget. Touching a
 * 'Car'-tagged collider damages both this car and GameManager.currentCar. A destroyed AI car
 * respawns after three seconds with a short speed boost.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarAICtrl : CarBase
{
	/// <summary>
	/// Does nothing while GameManager.isGaming is false, so the AI neither steers nor auto-recovers
	/// outside a race. relativeVelocity is car-local: its z component is forward speed and is
	/// negative when rolling backwards.
	/// </summary>
	private void Update()
	{
		if (!GameManager.isGaming)
		{
			return;
		}
		this.relativeVelocity = base.transform.InverseTransformDirection(base.GetComponent<Rigidbody>().velocity);
		this.AiSimulation();
		this.CheckAutoRecover();
		this.CheckCarOnAir();
		this.UpdateWheelGraphics(this.relativeVelocity);
		this.UpdateGear(this.relativeVelocity);
	}

	/// <summary>
	/// RecoverRigidState runs first so the rigidbody is dynamic before any force is added.
	/// UpdateSmart reads tempSpeed before it is recomputed below, so it uses the previous step's
	/// value.
	/// </summary>
	private void FixedUpdate()
	{
		if (!GameManager.isGaming)
		{
			return;
		}
		this.relativeVelocity = base.transform.InverseTransformDirection(base.GetComponent<Rigidbody>().velocity);
		this.RecoverRigidState();
		this.UpdateDrag(this.relativeVelocity);
		this.UpdateSmart();
		this.UpdateCenterOfMass();
		this.CalculateEnginePower(this.relativeVelocity);
		// Reverse motion counts as 0. Otherwise the converted forward speed is multiplied by 2.625
		// (2.5 × 1.05) and truncated toward zero to an int.
		this.tempSpeed = (int)((this.relativeVelocity.z < 0f) ? 0f : (CarTools.ConvertMetersPerSecondToMilesPerHour(this.relativeVelocity.z) * 2.5f * 1.05f));
		this.ApplyThrottle(this.canDrive, this.relativeVelocity);
		this.ApplySteering(this.canSteer, this.relativeVelocity);
	}

	/// <summary>
	/// Precondition: this car is already in GameManager.carAIs. Otherwise IndexOf returns -1, which
	/// picks spawn point 0 and an index of -1 for the HUD lookups.
	/// </summary>
	public void InitCar(bool _isBoss, bool _isSpEnemy, string aiId, StCarInfo _stCarInfo, string _aiType)
	{
		this.isBoss = _isBoss;
		this.isSpEnemy = _isSpEnemy;
		this.stCarInfo = _stCarInfo;
		this.aiType = CarBase.AIType.Normal;
		this.index = GameManager.carAIs.IndexOf(this);
		// Lanes alternate sides: even indices get positive offsets and odd ones negative. With
		// spacing 1.5, index 2 gives xOffset 3 and index 3 gives -4.5. Maps with st_id 9 pack the
		// cars 0.1 apart instead.
		float spacing = (GameManager.stMapInfo.st_id != 9) ? 1.5f : 0.1f;
		this.xOffset = ((this.index % 2 == 0) ? this.index : (-this.index)) * spacing;
		// The spawn slot is index + 1, so AI cars never take slot 0.
		base.transform.localPosition = SpawnPointManager.instance.spawnPoints[this.index + 1].position;
		base.transform.localEulerAngles = SpawnPointManager.instance.spawnPoints[this.index + 1].eulerAngles;
		base.SetUpCar(true, this.isBoss, this.isSpEnemy, false, this.stCarInfo, this.aiType);
		this.tic = TargetIconCtrl.OpenTargetIcon(GameManager.instance["minimaproot"].target.gameObject, this);
		base.tag = "CarAI";
		// Every child transform is moved to the CarAI layer as well, because colliders on child
		// objects use their own layer rather than the root's.
		foreach (Transform child in base.GetComponentsInChildren<Transform>())
		{
			child.gameObject.layer = LayerMask.NameToLayer("CarAI");
		}
		base.gameObject.layer = LayerMask.NameToLayer("CarAI");
		SysCarHighModelColorSettings sysCarHighModelColorSettings = CarColorSettingManager.InitCarHighModelColorSetting(this.stCarInfo.id);
		string[] colors = new string[]
		{
			sysCarHighModelColorSettings.color1,
			sysCarHighModelColorSettings.color2,
			sysCarHighModelColorSettings.color3,
			sysCarHighModelColorSettings.color4,
			sysCarHighModelColorSettings.color5
		};
		// One of the five configured colors is picked at random; Random.Range with int bounds
		// excludes 5.
		Tools.ChangeCarHighModelColor1(base.gameObject, null, colors, Random.Range(0, 5));
		Tools.ChangeCarShader(this);
		base.StartCoroutine(this.DisablePathFindingOnStart());
	}

	/// <summary>
	/// Reloads the rank texture only when rank has changed since the last call, so Resources.Load
	/// is not repeated. The path is 'Effects/' followed by the rank number.
	/// </summary>
	public void UpdateRank()
	{
		if (this.temprank != this.rank)
		{
			this.ps.GetComponent<Renderer>().material.SetTexture("_MainTex", Resources.Load<Texture2D>("Effects/" + this.rank.ToString()));
			this.temprank = this.rank;
		}
	}

	/// <summary>
	/// Starts a timer whenever tempWPIndex is not ahead of currentWPIndex, or currentWPIndex is 1.
	/// If that state lasts past 1.5 s the car is respawned with RecoverCar, and any return to the
	/// ahead condition clears the timer. A start time of 0 means no timer is running.
	/// </summary>
	private void CheckInverseDirection()
	{
		if (this.tempWPIndex > this.currentWPIndex && this.currentWPIndex != 1)
		{
			this.inverseStartTime = 0f;
			this.inverseRecoverTime = 0f;
		}
		else
		{
			if (this.inverseStartTime == 0f)
			{
				this.inverseStartTime = Time.time;
			}
			this.inverseRecoverTime = Time.time - this.inverseStartTime;
			if (this.inverseRecoverTime > 1.5f)
			{
				base.RecoverCar();
				this.inverseStartTime = 0f;
				this.inverseRecoverTime = 0f;
			}
		}
	}

	private void AiSimulation()
	{
		if (this.isDead)
		{
			return;
		}
		// Wraps to 0 at the last waypoint so the track loops.
		if (this.currentWPIndex >= WayPointManager.instance.wayPointArray.Length - 1)
		{
			this.nextWPIndex = 0;
		}
		else
		{
			this.nextWPIndex = this.currentWPIndex + 1;
		}
		// The target is the current waypoint. With 10 waypoints and currentWPIndex 4, next is 5
		// and the target is 4; at index 9, next wraps to 0 and the target is 0.
		int targetIndex = (this.nextWPIndex != 0) ? (this.nextWPIndex - 1) : 0;
		this.distance = Vector3.Distance(base.transform.position, WayPointManager.instance.wayPointArray[targetIndex].position);
		// The aim point is shifted sideways by xOffset so each car holds its own lane. It is then
		// converted to car-local space, where negative x means the point is to the left.
		this.relativeWPPosition = base.transform.InverseTransformPoint(WayPointManager.instance.wayPointArray[targetIndex].position + Vector3.right * this.xOffset);
		this.throttle = 0.5f;
		// Steering ramps 0.1 per frame toward the target side and snaps to 0 first when the
		// direction flips, so it never unwinds through the old side. Growth stops once the
		// magnitude passes 1. The roundaxis child is mirrored to the turning side.
		if (this.canSteer && this.relativeWPPosition.x < 0f)
		{
			this["roundaxis"].target.transform.localPosition = new Vector3(-this.roundaxisx, 0f, this.roundaxisz);
			if (this.steer >= -1f)
			{
				if (this.steer >= 0f)
				{
					this.steer = 0f;
				}
				this.steer -= 0.1f;
			}
		}
		else if (this.canSteer && this.relativeWPPosition.x > 0f)
		{
			this["roundaxis"].target.transform.localPosition = new Vector3(this.roundaxisx, 0f, this.roundaxisz);
			if (this.steer <= 1f)
			{
				if (this.steer <= 0f)
				{
					this.steer = 0f;
				}
				this.steer += 0.1f;
			}
		}
		else
		{
			// Also reached when canSteer is false or the target lies dead ahead.
			this.steer = 0f;
		}
	}

	/// <summary>
	/// Respawns the car after it has moved forward at 1 unit/s or less, including reversing, for 3
	/// continuous seconds. Being frozen, being dead or regaining speed clears both this timer and
	/// the contact timer used by OnTriggerEnter.
	/// </summary>
	private void CheckAutoRecover()
	{
		if (this.isFreezed)
		{
			this.recoverStartTime = 0f;
			this.autoRecoverTime = 0f;
			this.touchStartTime = 0f;
			this.touchTime = 0f;
			return;
		}
		if (this.isDead)
		{
			this.recoverStartTime = 0f;
			this.autoRecoverTime = 0f;
			this.touchStartTime = 0f;
			this.touchTime = 0f;
			return;
		}
		if (this.relativeVelocity.z <= 1f)
		{
			if (this.recoverStartTime == 0f)
			{
				this.recoverStartTime = Time.time;
			}
			this.autoRecoverTime = Time.time - this.recoverStartTime;
			if (this.autoRecoverTime >= 3f)
			{
				base.RecoverCar();
				this.recoverStartTime = 0f;
				this.autoRecoverTime = 0f;
				this.touchStartTime = 0f;
				this.touchTime = 0f;
			}
		}
		else
		{
			this.recoverStartTime = 0f;
			this.autoRecoverTime = 0f;
			this.touchStartTime = 0f;
			this.touchTime = 0f;
		}
	}

	/// <summary>
	/// Places this car's NGUI info widget over its screen position. The widget is hidden when the
	/// car is behind the camera, or when it is 5 or more waypoints from the player's car in either
	/// direction.
	/// </summary>
	private void ShowAIHUD()
	{
		if (this.isDead)
		{
			return;
		}
		this.tempVector = Camera.main.WorldToScreenPoint(base.transform.localPosition);
		if (this.tempVector.z >= 0f)
		{
			// WorldToScreenPoint measures from the bottom-left corner; subtracting half the screen
			// size converts that to a center-origin local position.
			GameManager.aiInfos[this.index].transform.localPosition = new Vector3(this.tempVector.x - Screen.width / 2, this.tempVector.y - Screen.height / 2, this.tempVector.z);
			if (this.currentWPIndex - GameManager.currentCar.currentWPIndex >= 5 || GameManager.currentCar.currentWPIndex - this.currentWPIndex >= 5)
			{
				NGUITools.SetActive(GameManager.aiInfos[this.index], false);
			}
			else
			{
				NGUITools.SetActive(GameManager.aiInfos[this.index], true);
			}
		}
		else
		{
			NGUITools.SetActive(GameManager.aiInfos[this.index], false);
		}
	}

	/// <summary>
	/// Holds drag at 1.5 on a curve and at 0 elsewhere, writing only when the current value is on
	/// the wrong side.
	/// </summary>
	private void UpdateTurnDrag()
	{
		if (this.isCurveRoad && base.GetComponent<Rigidbody>().drag <= 1.5f)
		{
			base.GetComponent<Rigidbody>().drag = 1.5f;
		}
		else if (!this.isCurveRoad && base.GetComponent<Rigidbody>().drag > 0f)
		{
			base.GetComponent<Rigidbody>().drag = 0f;
		}
	}

	/// <summary>
	/// Pins the center of mass at (0, 0.1, 0) every physics step, writing only when it differs.
	/// </summary>
	private void UpdateCenterOfMass()
	{
		if (base.GetComponent<Rigidbody>().centerOfMass != new Vector3(0f, 0.1f, 0f))
		{
			base.GetComponent<Rigidbody>().centerOfMass = new Vector3(0f, 0.1f, 0f);
		}
	}

	/// <summary>
	/// Once tempSpeed reaches 10, adds a downward force of smart / 4 per unit of mass. AddForce
	/// defaults to ForceMode.Force, so the push is applied continuously each step.
	/// </summary>
	private void UpdateSmart()
	{
		if (this.tempSpeed >= 10f)
		{
			this.curRigidbody.AddForce(Vector3.down * (this.smart / 4f) * this.curRigidbody.mass);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Crash handling only runs in the scene at build index 3.
		if (SceneManager.GetActiveScene().buildIndex != 3)
		{
			return;
		}
		// Each entry into a non-invincible 'Car' collider plays the crash sound and applies damage
		// while this car is alive. After 2 s of contact the car respawns, and the stuck timer is
		// cleared as well.
		if (other.tag.Equals("Car") && !other.GetComponent<CarBase>().isInvincible)
		{
			if (!this.isDead)
			{
				GameAudioManager.PlayBGM("game_crash_strike");
				this.CarKnockDown();
			}
			if (this.touchStartTime == 0f)
			{
				this.touchStartTime = Time.time;
			}
			this.touchTime = Time.time - this.touchStartTime;
			if (this.touchTime >= 2f)
			{
				base.RecoverCar();
				this.touchStartTime = 0f;
				this.touchTime = 0f;
				this.recoverStartTime = 0f;
				this.autoRecoverTime = 0f;
			}
		}
	}

	/// <summary>
	/// Leaving contact with a 'Car' collider restarts the contact timer.
	/// </summary>
	private void OnTriggerExit(Collider other)
	{
		if (other.tag.Equals("Car"))
		{
			this.touchStartTime = 0f;
			this.touchTime = 0f;
		}
	}

	/// <summary>
	/// Resolves a hit between this AI car and GameManager.currentCar. The player's car first loses
	/// 20% of its velocity, then both cars take damage unless the map id is 1.
	/// </summary>
	private void CarKnockDown()
	{
		if (!GameManager.isGaming)
		{
			return;
		}
		GameManager.currentCar.GetComponent<Rigidbody>().velocity *= 0.8f;
		int curHp = GameManager.currentCar.curHp;
		if (GameManager.stMapInfo.id != 1)
		{
			int[] damage = this.CalcDamage(GameManager.currentCar, this);
			// A dashing player destroys the AI outright; a shielded player takes no damage.
			if (GameManager.currentCar.isDash)
			{
				this.curHp = 0;
			}
			else
			{
				this.curHp -= damage[1];
			}
			if (!GameManager.currentCar.isShield)
			{
				GameManager.currentCar.curHp -= (int)(damage[0] * GameManager.currentCar.damagePassiveBonus);
			}
			// Both HP values are clamped at 0 before the UI is updated.
			this.curHp = ((this.curHp >= 0) ? this.curHp : 0);
			GameManager.currentCar.curHp = ((GameManager.currentCar.curHp >= 0) ? GameManager.currentCar.curHp : 0);
			GameManager.currentCar.OnHPChange();
			base.StartCoroutine(MainGameUICtrl.instance.ShowHpLosingAnim());
			MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
			// Energy gained is half the HP the player just lost, times the passive bonus, divided
			// by 60. Losing 30 HP with a bonus of 1 gives 0.25.
			MainGameUICtrl.instance.ShowGameEnergybar((curHp - GameManager.currentCar.curHp) * 0.5f * GameManager.currentCar.energyPassiveBonus / 60f);
			// The player's destruction is checked first, so when both cars reach 0 HP only the
			// player's CarDestroy starts in this call.
			if (GameManager.currentCar.curHp <= 0)
			{
				base.StartCoroutine(GameManager.currentCar.CarDestroy());
			}
			else if (this.curHp <= 0)
			{
				base.StartCoroutine(this.CarDestroy());
			}
		}
	}

	/// <summary>
	/// Returns [damage to car1, damage to car2]; here car1 is the player and car2 is this AI. The
	/// speed band always comes from GameManager.currentCar. Example: a player tempSpeed of 100
	/// selects factor 0.5 and rate 0.08. With car1.power 100 and car2.power 120, result[0] =
	/// (int)(120 × 0.08) = 9 and result[1] = (int)(150 − 0.3 × 20 × 0.5) = 147.
	/// </summary>
	private int[] CalcDamage(CarBase car1, CarBase car2)
	{
		float speedFactor = 0f;
		float damageRate = 0f;
		int[] result = new int[2];
		if (GameManager.currentCar.tempSpeed <= 50f)
		{
			speedFactor = 0.1f;
			damageRate = 0.07f;
		}
		else if (GameManager.currentCar.tempSpeed > 50f && GameManager.currentCar.tempSpeed <= 150f)
		{
			speedFactor = 0.5f;
			damageRate = 0.08f;
		}
		else if (GameManager.currentCar.tempSpeed > 150f && GameManager.currentCar.tempSpeed <= 200f)
		{
			speedFactor = 1f;
			damageRate = 0.09f;
		}
		else if (GameManager.currentCar.tempSpeed > 200f)
		{
			speedFactor = 1.2f;
			damageRate = 0.1f;
		}
		result[0] = (int)(car2.power * damageRate);
		result[1] = (int)(1.5f * car1.power - 0.3f * (car2.power - car1.power) * speedFactor);
		return result;
	}

	/// <summary>
	/// Plays the wreck effects, waits 3 s, then respawns the car at full HP with steering and drag
	/// reset and a 3-second boost. isDead stays true during the wait, which halts AiSimulation and
	/// the recovery timers.
	/// </summary>
	public override IEnumerator CarDestroy()
	{
		CarCamera.instance.shake = 0.25f;
		CarCamera.instance.shakeSwitch = true;
		GameAudioManager.PlayAudio("game_crash_destroy_AI");
		base.CarDead();
		DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject, MainGameUICtrl.TipsType.ai);
		yield return new WaitForSeconds(3f);
		base.RecoverCar();
		base.StartCoroutine(this.RebornSpeedUp());
		this.isDead = false;
		this.steer = 0f;
		base.GetComponent<Rigidbody>().drag = 0f;
		this.curHp = this.maxHp;
	}

	/// <summary>
	/// Sets nos to 1.5 for 3 seconds, then back to 1, overwriting any value set in between.
	/// </summary>
	private IEnumerator RebornSpeedUp()
	{
		this.nos = 1.5f;
		yield return new WaitForSeconds(3f);
		this.nos = 1f;
	}

	/// <summary>
	/// Rubber-banding against the player's car, applied only past waypoint 5 and when both cars are
	/// on the same lap. An AI ahead by its type's margin gets extra drag and normal nos. One behind
	/// by a waypoint or more gets catch-up nos of 2.5, 3 or 3.5; otherwise it runs neutral. The
	/// margin is re-rolled on every call: 1–2 for Racing, 2–5 for Chase.
	/// </summary>
	private void UpdateAICarSpeed()
	{
		if (this.currentWPIndex <= 5)
		{
			return;
		}
		int leadOffset = 0;
		if (this.lap == GameManager.currentCar.lap)
		{
			switch (this.aiType)
			{
			case CarBase.AIType.Crash:
				if (this.currentWPIndex >= GameManager.currentCar.currentWPIndex + 1)
				{
					this.addDrag = 1.5f;
					base.GetComponent<Rigidbody>().drag = this.curDrag + this.tempDrag;
					this.nos = 1f;
				}
				else if (this.currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
				{
					this.addDrag = 0f;
					base.GetComponent<Rigidbody>().drag = this.curDrag;
					this.nos = 2.5f;
				}
				else
				{
					this.addDrag = 0f;
					base.GetComponent<Rigidbody>().drag = this.curDrag;
					this.nos = 1f;
				}
				break;
			case CarBase.AIType.Racing:
				leadOffset = Random.Range(1, 3);
				if (this.currentWPIndex >= GameManager.currentCar.currentWPIndex + leadOffset)
				{
					this.addDrag = 1f;
					base.GetComponent<Rigidbody>().drag = this.curDrag + this.tempDrag;
					this.nos = 1f;
				}
				else if (this.currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
				{
					this.addDrag = 0f;
					base.GetComponent<Rigidbody>().drag = this.curDrag;
					this.nos = 3f;
				}
				else
				{
					this.addDrag = 0f;
					base.GetComponent<Rigidbody>().drag = this.curDrag;
					this.nos = 1f;
				}
				break;
			case CarBase.AIType.Chase:
				leadOffset = Random.Range(2, 6);
				if (this.currentWPIndex >= GameManager.currentCar.currentWPIndex + leadOffset)
				{
					this.addDrag = 0.5f;
					base.GetComponent<Rigidbody>().drag = this.curDrag + this.tempDrag;
					this.nos = 1f;
				}
				else if (this.currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
				{
					this.addDrag = 0f;
					base.GetComponent<Rigidbody>().drag = this.curDrag;
					this.nos = 3.5f;
				}
				else
				{
					this.addDrag = 0f;
					base.GetComponent<Rigidbody>().drag = this.curDrag;
					this.nos = 1f;
				}
				break;
			case CarBase.AIType.Normal:
				this.addDrag = 0f;
				base.GetComponent<Rigidbody>().drag = this.curDrag;
				this.nos = 1f;
				break;
			}
		}
	}

	/// <summary>
	/// Moves tempDrag toward addDrag at 0.125 per second, so ramping from 0 to 1.5 takes 12 s.
	/// tempDrag is floored at 0, and an exact match resets it to 0.
	/// </summary>
	private void UpdateDrag()
	{
		if (this.tempDrag < this.addDrag)
		{
			this.tempDrag += 0.125f * Time.deltaTime;
		}
		else if (this.tempDrag > this.addDrag)
		{
			this.tempDrag -= 0.125f * Time.deltaTime;
			if (this.tempDrag <= 0f)
			{
				this.tempDrag = 0f;
			}
		}
		else
		{
			this.tempDrag = 0f;
		}
	}

	private IEnumerator DisablePathFindingOnStart()
	{
		if (GameManager.stMapInfo.st_id == 21 || GameManager.stMapInfo.st_id == 22)
		{
			yield return new WaitForSeconds(3f);
		}
		else
		{
			yield return new WaitForSeconds(5f);
		}
	}

	/// <summary>
	/// Once 0.15 s have passed since racingStartTime, switches the rigidbody from kinematic to
	/// dynamic with gravity. isRigidRecovered makes this happen only once.
	/// </summary>
	public void RecoverRigidState()
	{
		if (Time.time - this.racingStartTime >= 0.15f && !this.isRigidRecovered)
		{
			this.isRigidRecovered = true;
			this.curRigidbody.isKinematic = false;
			this.curRigidbody.useGravity = true;
		}
	}

	/// <summary>
	/// Unregisters the car from both GameManager lists and destroys its minimap target icon.
	/// </summary>
	private void OnDestroy()
	{
		GameManager.carAIs.Remove(this);
		GameManager.cars.Remove(this);
		if (this.tic != null)
		{
			Destroy(this.tic.gameObject);
		}
		Destroy(base.gameObject);
	}
	private Transform wayPoint;
    private Transform[] wayPointArray;
    public StCarInfo stCarInfo;
    /// <summary>
    /// Start time of the contact timer; 0 means no contact is being timed.
    /// </summary>
    private float touchStartTime;
    private float touchTime;
    private float inverseRecoverTime;
    /// <summary>
    /// Position in GameManager.carAIs; picks the spawn slot, lane offset and HUD widget.
    /// </summary>
    private int index;
    /// <summary>
    /// Sideways lane offset, in world units, added to each target waypoint.
    /// </summary>
    private float xOffset;
    private Vector3 tempVector;
    /// <summary>
    /// Base drag restored by rubber-banding; tempDrag is added on top when the car is ahead.
    /// </summary>
    public float curDrag;
    /// <summary>
    /// Target value that UpdateDrag moves tempDrag toward, set by UpdateAICarSpeed.
    /// </summary>
    private float addDrag;
    private int temprank;
    /// <summary>
    /// Minimap target icon, destroyed together with this car.
    /// </summary>
    private TargetIconCtrl tic;
    public ParticleSystem ps;
    private float tempDrag;
}
