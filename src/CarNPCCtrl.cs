/*
 * Controls traffic vehicles. A static vehicle only gets its wheel colliders set up and is locked
 * in x and z. A moving vehicle takes the stats of car 999 and starts at the first point of its own
 * route. Each frame it finds the closest route point, moves on to the next one once that point is
 * behind it, and steers and throttles toward it. Running past the last point destroys the vehicle.
 * A player hit in the race scene (build index 3) shakes the camera by vehicle type, lets the
 * vehicle tumble, and starts the player's destruction if their HP is already 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarNPCCtrl : CarBase {
    private Transform wayPoint;										//当前序列点 
	private Transform[] wayPointArray;									//全部序列点 	
	public bool isStatic = true;										//行为
	public NPCType npcType = NPCType.police1;							//车辆类型 

    /// <summary>
    /// Limits each vehicle to one knock-down, however many times the player touches it.
    /// </summary>
    private bool isTouched = false;
    private int temp;
    private Vector3 tempV;

    void Update() {
        if (!GameManager.isGaming ||isStatic) {
            return;
        }

        relativeVelocity = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);

        AiSimulation();

        UpdateWheelGraphics(relativeVelocity);
        UpdateGear(relativeVelocity);	
    }

	void FixedUpdate () {
        if (!GameManager.isGaming || isStatic) {
            return;
        }

        relativeVelocity = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);

        CalculateState();																        //车辆各类状态计算

        UpdateDrag(relativeVelocity);																//车辆单独阻力

        CalculateEnginePower(relativeVelocity);														//车辆动力 

        ApplyThrottle(canDrive, relativeVelocity);												    //施加动力 
        ApplySteering(canSteer, relativeVelocity);												    //施加转弯力
	}

    //初始化NPC车辆
    /*
    999[bus];998[taxi];997[truck];996[police2];995[police1]
    */
    public void InitCar(int _carId, List<Transform> points, bool _isStatic) {
        // Unlisted IDs keep the current `npcType`, which defaults to police1.
        switch(_carId) {
            case 995:
                npcType = NPCType.police1;
                break;
            case 996:
                npcType = NPCType.police2;
                break;
            case 997:
                npcType = NPCType.truck;
                break;
            case 998:
                npcType = NPCType.taxi;
                break;
            case 999:
                npcType = NPCType.bus;
                break;
        }

        isStatic = _isStatic;

        if (!isStatic) {
            // Every moving vehicle gets the stats of car 999, whatever its type.
            StCarInfo item = LocalDataService.GetStCarInfoById(999);

            SetUpCar(true, false, false, true, item, AIType.Null);

            wayPointArray = points.ToArray();
            transform.localPosition = wayPointArray[0].position;
            transform.localEulerAngles = wayPointArray[0].eulerAngles;
        } else {
            isNPC = true;
            wheels = new Wheel[frontWheels.Length + rearWheels.Length];

            ConfigureWheelColliders();

            // A static vehicle can only move vertically until a hit clears these constraints.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        }

        tag = "CarNPC";
    }

    //获取下一个序列点
    private void GetNextWayPoint() {
        wayPoint = WayPointManager.instance.GetClosestWP(wayPointArray, transform.position);

        relativeWPPosition = transform.InverseTransformPoint(wayPoint.position);
        // Route points must be named with their 1-based index; a non-numeric name makes
        // `int.Parse` throw. When the closest point is already behind (z ≤ 0), the next one is
        // targeted.
        nextWPIndex = int.Parse(wayPoint.name);
        if (relativeWPPosition.z <= 0) {
            nextWPIndex++;
        }

        // Example: on a 10-point route, once point "10" is behind, the index becomes 11 and the
        // vehicle is destroyed.
        if (nextWPIndex > wayPointArray.Length) {
            StartCoroutine(CarDestroy());
            return;
        }

        relativeWPPosition = transform.InverseTransformPoint(wayPointArray[nextWPIndex - 1].position);
        distance = transform.InverseTransformPoint(wayPointArray[nextWPIndex - 1].position).z;
    }

    //AI模拟人工控制
    private void AiSimulation() {
        GetNextWayPoint();

        // Throttle rises 1/60 per frame while at or below 0.4, reaching about 0.417 after 25
        // frames. The ramp is counted in frames, so it depends on frame rate.
        if(throttle <= 0.4f) {
            throttle += 1f / 60;
        }

        //接近未经过的左转点
        if (canSteer && relativeWPPosition.x < 0) {
            this["roundaxis"].target.transform.localPosition = new Vector3(-roundaxisx, 0, roundaxisz);//调整车轮到正确的抓地位置

            if (steer >= -1.0f) {
                if (steer >= 0) {
                    steer = 0;
                }

                steer -= 1f / 60;
            }
		//接近未经过的右转点
        } else if (canSteer && relativeWPPosition.x > 0) {
            this["roundaxis"].target.transform.localPosition = new Vector3(roundaxisx, 0, roundaxisz);

            if (steer <= 1.0f) {
                if (steer <= 0) {
                    steer = 0;
                }

                steer += 1f / 60;
            }
        } else {
            // A lerp factor of 1 sets `steer` straight to 0 when the point is dead ahead.
            steer = Mathf.Lerp(steer, 0, 1.0f);
        }
    }

    //检查自动回正
    private void CheckAutoRecover() {
        // A vehicle stalled below 0.1 m/s of forward speed for 2 s in a row is recovered.
        if (relativeVelocity.z <= 0.1f) {
            if (recoverStartTime == 0) {
                recoverStartTime = Time.time;
            }

            autoRecoverTime = Time.time - recoverStartTime;

            if (autoRecoverTime >= 2f) {
                RecoverCar();
                recoverStartTime = 0;
                autoRecoverTime = 0;
            }
        } else {
            recoverStartTime = 0;
            autoRecoverTime = 0;
        }
    }

    //碰撞玩家触发摧毁
    void OnTriggerEnter(Collider other) {
        if (SceneManager.GetActiveScene().buildIndex != 3) {
            return;
        }

        // Only the player's car counts, and only while it is not invincible from `CarInvincible`.
        if (other.tag.Equals("Car") && !other.GetComponent<CarCtrl>().isInvincible && !isDead && !isTouched) {
            isTouched = true;

            // `CarKnockDown` turns the shake on at the vehicle type's strength; a truck on map 1
            // gives none.
            GameAudioManager.PlayAudio("game_crash_strike");
            CarKnockDown();

            return;
        }
    }

    //玩家受击触发摧毁
    private void CarKnockDown() {
        switch (npcType) {
            case NPCType.police1:
            case NPCType.police2:
                CarCamera.instance.shake = 0.25f;
                CarCamera.instance.shakeSwitch = true;
                break;
            case NPCType.truck:
                if (GameManager.stMapInfo.id != 1) {
                    CarCamera.instance.shake = 0.5f;
                    CarCamera.instance.shakeSwitch = true;
                }
                break;
            case NPCType.taxi:
                CarCamera.instance.shake = 0.25f;
                CarCamera.instance.shakeSwitch = true;
                // A taxi's mass drops to 1, so the contact throws it much further than other
                // types.
                GetComponent<Rigidbody>().mass = 1;
                break;
            case NPCType.bus:
                CarCamera.instance.shake = 0.5f;
                CarCamera.instance.shakeSwitch = true;
                break;
        }
        
        // Clearing the constraints lets a static vehicle fall and tumble after the hit.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        // Only checks the player's current HP; this method deals no damage itself.
        if (GameManager.currentCar.curHp <= 0) {
            StartCoroutine(GameManager.currentCar.CarDestroy());
        }        
    }

    //NPC车被摧毁
    public override IEnumerator CarDestroy() {
        // Runs once per vehicle. The object is removed 6 s after `CarDead`, so the crash stays
        // visible until then.
        if (!isDead) {
            GameAudioManager.PlayAudio("game_crash_destroy_AI");
            CarDead();
            yield return new WaitForSeconds(6f);
            Destroy(gameObject);
        }
    }

    //NPC车型
    public enum NPCType {
        police1,
        police2,
        truck,
        taxi,
        bus
    }
}
