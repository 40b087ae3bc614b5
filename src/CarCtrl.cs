/*
 * Drives the player's car. Update reads input and refreshes visuals. FixedUpdate applies
 * downforce, drag and drift logic, computes the displayed speed, then runs auto-recovery and
 * engine pitch before applying throttle and steering. Throttle is always held at 0.5; steering
 * comes from the A/D keys or the turn flags, and builds up over time with body lean. A crash runs
 * `CarDestroy`. It waits, then pauses time and offers a revive for 20 diamonds. `RebornCallBack`
 * and `CancleRebornCallBack` resume play or fail the race.
 */
using UnityEngine;
using System.Collections;

public class CarCtrl : CarBase {
    [HideInInspector]
    public bool isTurningLeft = false;                                                  //判断角色是否在左转 
	[HideInInspector]
	public bool isTurningRight = false;                                                 //判断角色是否在右转

    /// <summary>
    /// Steering is zeroed on release only once this is non-zero and more than 0.1 s old; `InitCar`
    /// sets it.
    /// </summary>
    public float lastTurnTime = 0;                                                      //最后一次转弯时间

    private Transform wayPoint;
    public bool isDiedByTruck = false;

    /// <summary>
    /// Zero means the timer is not running. The drift timers are reset to 0 rather than cleared
    /// some other way, so the first frame of a turn can restart them.
    /// </summary>
    private float driftStartTime = 0;                                                   //漂移开始时间
    private float driftStartTotalTime = 0;                                              //漂移持续时间
    private float driftEndTime = 0;                                                     //漂移结束时间
    private float driftEndTotalTime = 0;                                                //漂移时间

    public AudioSource runningBgm;

    private float hpRate = 0f;                                                          //血量生命值系数

    void Update() {
        if (!GameManager.isGaming) {
            return;
        }

        relativeVelocity = transform.InverseTransformDirection(curRigidbody.velocity);

        // One-shot boost on the first gaming frame; clearing the flag stops it from firing again.
        if (openningSpeedUp) {
            UseNOS();
            openningSpeedUp = false;
        }

        GetInput();                                                                     //得到输入  
        CheckInverseDirection();                                                        //检查逆行方向 
        ShadowControl();                                                                //玩家阴影控制  
        CheckCarOnAir();                                                                //检查玩家空中状态
        UpdateWheelGraphics(relativeVelocity);                                          //更新车轮图形
        UpdateGear(relativeVelocity);                                                   //更新玩家档位 
    }

    void FixedUpdate() {
        if (!GameManager.isGaming) {
            return;
        }

        relativeVelocity = transform.InverseTransformDirection(curRigidbody.velocity);

        RecoverRigidState();                                                            //一定时间后恢复玩家的刚体状态
        UpdateDrag(relativeVelocity);                                                   //更新玩家阻力 
        UpdateSmart();                                                                  //更新玩家贴地 
        DriftEffect();                                                                  //漂移更新 
        CalculateEnginePower(relativeVelocity);                                         //计算发动机性能

        if (relativeVelocity.z >= 0) {
            // Only forward motion counts; reversing shows 0. The (int) cast truncates the scaled
            // value.
            tempSpeed = (int)(CarTools.ConvertMetersPerSecondToMilesPerHour(relativeVelocity.z) * 2.41f);
        } else {
            tempSpeed = 0;
        }

        // `tempSpeed` is refreshed just above, so auto-recover and engine pitch use this step's
        // speed. `DriftEffect` and `UpdateSmart`, earlier in the step, still see the previous
        // step's speed.
        CheckAutoRecover();                                                             //检查玩家自动回正
        UpdateSpeedSound();                                                             //更新玩家速度声音

        MainGameUICtrl.instance.ShowGameSpeed(tempSpeed);                               //显示玩家速度在主场景 

        ApplyThrottle(canDrive, relativeVelocity);                                      //调整玩家节流 
        ApplySteering(canSteer, relativeVelocity);                                      //调整玩家方向盘  
    }

    //初始化玩家
    public void InitCar() {
        transform.localPosition = SpawnPointManager.instance.spawnPoints[0].position;
        transform.localEulerAngles = SpawnPointManager.instance.spawnPoints[0].eulerAngles;

        // The car is set up before the icon, tag and layer are assigned. `lastTurnTime` is stamped
        // last, which starts the steering-reset rule from spawn.
        SetUpCar(false, false, false, false, null, AIType.Null);
        TargetIconCtrl.OpenTargetIcon(GameManager.instance["minimaproot"].target.gameObject, this);

        tag = "Car";
        gameObject.layer = LayerMask.NameToLayer("Car");

        SysCarHighModelColorSettings item = CarColorSettingManager.InitCarHighModelColorSetting(GameManager.stCarInfo.id);
        string[] colors = new string[] {
            item.color1, item.color2, item.color3, item.color4, item.color5
        };
        Tools.ChangeCarHighModelColor1(gameObject, GameManager.dyCarInfo, colors, GameManager.dyCarInfo.color);

        gameObject.AddComponent<CarCollider>();

        lastTurnTime = Time.time;
    }

    //获取玩家输入
    private void GetInput() {
        if (isDead) {
            return;
        }
          
        // Throttle is fixed, so the car always accelerates; the player only steers.
        throttle = 0.5f;

        int tempWPIndex = 1;
        // Waypoints are counted from 1, so index `tempWPIndex - 1` is the point after
        // `currentWPIndex`, wrapping to the first. Example: with 20 points, index 5 measures to
        // element 5, and index 20 wraps to element 0. The `distance` set here is the tie-breaker
        // used in `CarCompare`.
        if (currentWPIndex >= WayPointManager.instance.wayPointArray.Length) {
            tempWPIndex = 1;
        } else {
            tempWPIndex = currentWPIndex + 1;
        }

        distance = Vector3.Distance(transform.position, WayPointManager.instance.wayPointArray[tempWPIndex - 1].position);

        if (Input.GetKey(KeyCode.A) || isTurningLeft) {
            this["roundaxis"].target.transform.localPosition = new Vector3(-roundaxisx, 0, roundaxisz);//调整车轮到正确的抓地位置

            // Steering toward a side that is currently the other sign first jumps to
            // -startTurnSpeed, so a reversal skips the slow build-up. The limit is checked before
            // adding, so `steer` can pass -maxTurnSpeed by one step.
            if (steer >= -maxTurnSpeed) {
                if (steer > 0) {
                    steer = -startTurnSpeed;
                }

                steer -= addTurnSpeed;
            }

            // Body roll grows at `lean` degrees per second until the signed angle from
            // `CarTools.ConvertAngle` reaches `minLean`.
            if (CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) >= minLean) {
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * -lean);
            }
        } else if (Input.GetKey(KeyCode.D) || isTurningRight) {
            this["roundaxis"].target.transform.localPosition = new Vector3(roundaxisx, 0, roundaxisz);

            if (steer <= maxTurnSpeed) {
                if (steer < 0) {
                    steer = startTurnSpeed;
                }

                steer += addTurnSpeed;
            }

            if (CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) <= maxLean) {
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * lean);
            }
        } else {   
            if (lastTurnTime != 0 && Time.time - lastTurnTime > 0.1f) {
                steer = 0;
            }

            // With no input, the body rolls back toward zero while it is outside a tenth of either
            // lean limit, then snaps to zero. Example: limits of ±10 stop the rolling inside ±1.
            if (!(CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) >= minLean / 10)
                || !(CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) <= maxLean / 10)) {
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * lean * -Mathf.Sign(CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z)));
            } else {
                this["body"].target.transform.localEulerAngles = Vector3.zero;
            }
        }
    }

    //更新漂移时的阻力
    private void UpdateTurnDrag() {
        if (isCurveRoad) {
            // Curved roads hold drag at 1.5 or more; straight roads remove drag.
            if (curRigidbody.drag <= 1.5f) {
                curRigidbody.drag = 1.5f;
            }
        } else {
            if (curRigidbody.drag > 0) {
                curRigidbody.drag = 0;
            }
        }
    }

    //更新引擎速度
    private void UpdateSpeedSound() {
        if (runningBgm != null) {
            // Engine pitch runs from 0.5 at rest to about 1.3 at maxSpeed. Example: half of
            // maxSpeed gives 0.9.
            runningBgm.pitch = 0.5f + (1.3f - 0.5f) * (tempSpeed / maxSpeed);
        }
    }

    //检查是否倒行逆施
    private void CheckInverseDirection() {
        if (!isWrongWay) {
            // The car counts as reversed when its forward z and the current waypoint's forward z
            // have opposite signs. This needs `currentWPIndex` ≥ 1.
            if (WayPointManager.instance.wayPointArray[currentWPIndex - 1].forward.z / transform.forward.z <= 0) {
                isInverse = true;
            } else {
                isInverse = false;

                inverseStartTime = 0;
                inverseTotalTime = 0;
            }

            // `inverseTotalTime` measures how long the car has been continuously reversed; any
            // step facing the right way resets it.
            if (isInverse) {
                if (inverseStartTime == 0) {
                    inverseStartTime = Time.time;
                }

                inverseTotalTime = Time.time - inverseStartTime;
            }
        } else {
            // While `isWrongWay` is set, the reversed check and its timer are held off.
            isInverse = false;

            inverseStartTime = 0;
            inverseTotalTime = 0;
        }
    }

    //处理漂移
    private void DriftEffect() {
        if (isTurningLeft || isTurningRight) {
            driftEndTime = 0;
            driftEndTotalTime = 0;

            if (driftStartTime == 0) {
                driftStartTime = Time.time;
            }
            driftStartTotalTime = Time.time - driftStartTime;

            // A drift starts only after a turn is held for 0.5 s at a displayed speed of 100 or
            // more.
            if (driftStartTotalTime >= 0.5f && !isDrift && tempSpeed >= 100) {
                GameManager.currentCar.Drift();
            }

            if (isDrift) {
                // While drifting, the energy bar gains 0.24 × `energyPassiveBonus` per second,
                // halved on curved roads.
                MainGameUICtrl.instance.ShowGameEnergybar(isCurveRoad ? Time.deltaTime * 0.12f * energyPassiveBonus : Time.deltaTime * 0.24f * energyPassiveBonus);
            }
        } else if (!isTurningLeft && !isTurningRight) {
            // `CarDrifting` gives its speed-up on every physics step after release while `isDrift`
            // is still true. The effect is torn down once the release has lasted 0.3 s.
            if (isDrift) {
                CarDrifting();
            }

            driftStartTime = 0;
            driftStartTotalTime = 0;

            if (driftEndTime == 0) {
                driftEndTime = Time.time;
            }

            driftEndTotalTime = Time.time - driftEndTime;
            if (driftEndTotalTime >= 0.3f && isDrift) {
                StartCoroutine(EffectManager.DestroyDriftEffect());
            }               

            // Once the drift has ended, any leftover effect or drift sound objects are destroyed
            // and their shared references cleared.
            if (!isDrift) {
                if (EffectManager.drift != null) {
                    Destroy(EffectManager.drift);
                    EffectManager.drift = null;
                }
                if (EffectManager.driftBgm != null) {
                    Destroy(EffectManager.driftBgm);
                    EffectManager.driftBgm = null;
                }
            }
        }       
    }

    //阴影控制
    private void ShadowControl() {
        if (CheckCarOnGround()) {
            this["shadow"].Set(true);
        } else {
            this["shadow"].Set(false);

            // Leaving the ground cancels the drift effect and zeroes the timers, so after landing
            // a new drift needs another 0.5 s turn.
            if (isDrift) {
                StartCoroutine(EffectManager.DestroyDriftEffect());
                driftStartTime = 0;
                driftStartTotalTime = 0;
                driftEndTime = 0;
                driftEndTotalTime = 0;
            }
        }
    }

    //检查自动回正
    private void CheckAutoRecover() {
        if (isFreezed) {
            recoverStartTime = 0;
            autoRecoverTime = 0;
            return;
        }

        if (isDead) {
            recoverStartTime = 0;
            autoRecoverTime = 0;
            return;
        }

        // Staying at 30 or below for 3 s in a row triggers `RecoverCar`; any faster step restarts
        // the count. Freezing or death also resets it.
        if (tempSpeed <= 30) {
            if (recoverStartTime == 0) {
                recoverStartTime = Time.time;
            }

            autoRecoverTime = Time.time - recoverStartTime;

            if (autoRecoverTime >= 3f) {
                RecoverCar();
                recoverStartTime = 0;
                autoRecoverTime = 0;
            }
        } else {
            recoverStartTime = 0;
            autoRecoverTime = 0;
        }
    }

    //更新贴地
    private void UpdateSmart() {
        if (Time.time - racingStartTime >= 1f && tempSpeed >= 10f) {
            if (isOnAir) {
                // Force scales with mass, so the added downward acceleration is smart/2 on the
                // ground and smart/4 in the air, whatever the car weighs. It only starts after 1 s
                // of racing and at speed 10 or more.
                curRigidbody.AddForce(-transform.up * smart / 4 * curRigidbody.mass);
            } else {
                curRigidbody.AddForce(-transform.up * smart / 2 * curRigidbody.mass);
            }
        }
    }   

    //恢复玩家刚体状态
    public void RecoverRigidState() {
        // The latch makes the switch from kinematic to gravity-driven physics happen only once,
        // 0.15 s after the race starts.
        if (Time.time - racingStartTime >= 0.15f && !isRigidRecovered) {
            isRigidRecovered = true;
            curRigidbody.isKinematic = false;
            curRigidbody.useGravity = true;
        }
    }

    //玩家血量变化
    public void OnHPChange() {
        if (GameManager.isGaming) {
            hpRate = (float)curHp / maxHp;

            if (hpRate > 0.7f) {
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, false);
            } else if (hpRate <= 0.7f && hpRate >= 0.2f) {
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, true);
                // Alpha rises as HP falls. Example: hpRate 0.45 gives from ≈ 0.637 (162.5/255) and
                // to ≈ 0.441. At exactly 0.2 this gives 1 and ≈ 0.804, which matches the constants
                // below, so the warning changes smoothly.
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().from = (70f + 185f * (0.7f - hpRate) / 0.5f) / 255;
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().to = (20f + 185f * (0.7f - hpRate) / 0.5f) / 255;
            } else {
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, true);
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().from = 1f;
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().to = 0.804f;
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.name.Contains("CarAI")) {
            CarAICtrl targetAI = other.GetComponent<CarAICtrl>();

            //挤过高名次的AI
            if (targetAI.rank >= rank) {
				curRigidbody.velocity *= 0.9f;
            }
        }
    }

    //玩家漂移
    public void CarDrifting() {
        DriftSpeedUp();
    }

    //玩家车碰撞摧毁逻辑
    public override IEnumerator CarDestroy() {
        // The `isDead` guard makes repeated collisions in one crash trigger the death sequence
        // only once.
        if (!GameManager.isGaming || isDead) {
            yield break;
        }

            GameAudioManager.PlayAudio("game_crash_destroy_player");
            CarDead();

            MainGameUICtrl.instance["mask"].target.gameObject.SetActive(true);

            // This is scaled time, and it passes before the pause below stops time.
            yield return new WaitForSeconds(2);

            if (MiniMapManager.minimapCamera != null) {
                MiniMapManager.minimapCamera.depth = 0;
            }

            // Players with fewer than 20 diamonds skip the prompt and fail at once.
            if(GameManager.playerInfo.diamond >= 20) {
                MessageBoxCtrl.ShowUp("是否花费20钻石复活？", new System.Action(RebornCallBack), new System.Action(CancleRebornCallBack));
                GameAudioManager.PlayAudio("ui_window");

                yield return new WaitForSeconds(0.1f);

                MainGameUICtrl.instance.isPause = true;
                // The game is frozen while the prompt is open; both callbacks set `Time.timeScale`
                // back to 1.
                Time.timeScale = 0;

                // The Android activity's "Reborn" method is called as well as the in-game message
                // box.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                        jo.Call("Reborn");
                    }
                }
            } else {
                CancleRebornCallBack();
            }        
    }

    //玩家复活
    IEnumerator Reborn() {
        MainGameUICtrl.instance.isPause = false;
        Time.timeScale = 1;

        MainGameUICtrl.instance["mask"].target.gameObject.SetActive(false);

        if (MiniMapManager.minimapCamera != null) {
            MiniMapManager.minimapCamera.depth = 1;
        }

        // Clears any drag left from before the crash; the revive then refills HP and recovers the
        // car. HP is refilled before `OnHPChange` runs, so the warning is hidden.
        curRigidbody.drag = 0;

        curHp = maxHp;
        RecoverCar();
        isDead = false;       
        OnHPChange();
        MainGameUICtrl.instance.ShowGameHp(curHp);

        // The camera is pointed at this car's "cameraviewpoint" item after the revive.
        CarCamera.instance.target = this["cameraviewpoint"].target.transform;

        // The boost fires 0.25 s after resuming, once the car has been recovered.
        yield return new WaitForSeconds(0.25f);

        UseNOS();

        rebornSpeedUp = false;        
    }

    //玩家确认花20钻复活回调
    public void RebornCallBack() {
        // Diamonds are deducted and saved before the revive starts, so the cost is recorded even
        // if the race is left during the revive.
        GameManager.playerInfo.diamond -= 20;

        LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);

        StartCoroutine(Reborn());

        AchievementManager.UpdateAchievementState(35, 10);
    }

    //玩家取消20钻复活回调
    public void CancleRebornCallBack() {
        MainGameUICtrl.instance.isPause = false;
        Time.timeScale = 1;

        MainGameUICtrl.instance["mask"].target.gameObject.SetActive(false);

        // The failure type depends on `isDiedByTruck`, which must be set before the player
        // declines.
        RaceManager.failedType = isDiedByTruck ? RaceManager.FailedType.HPTruck : RaceManager.FailedType.HP;
        RaceManager.instance.RaceFailed();

        // Disabling the component stops Update and FixedUpdate for this car after the race fails.
        enabled = false;
    }

    //玩家于1S无敌
    public IEnumerator CarInvincible() {
        // A call made while the car is already invincible does nothing, so it does not extend the
        // 1 s window.
        if (!isInvincible) {
            isInvincible = true;
            yield return new WaitForSeconds(1f);
            isInvincible = false;
        }
    }
}
