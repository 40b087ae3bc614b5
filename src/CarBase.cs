/*
 * Holds a car's stats and per-race state, and drives its Rigidbody with a simple model. SetUpCar
 * fills the stats from the player's saved car, or from a static car row scaled by the map. Each
 * step a controller can then call CalculateEnginePower before ApplyThrottle, ApplySteering,
 * UpdateDrag and UpdateWheelGraphics, passing the car's local velocity. MaxVelocity is shared by
 * both force methods, so the nos, driftCorrected and speedCorrected multipliers raise the speed
 * cap and the engine push together. Effects, items and recovery reach the prefab's registered
 * scene items by name, so body, hull and roundaxis must be registered or the indexer throws.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 车辆基类: 玩家车 (CarCtrl)、对手车 (CarAICtrl) 与交通车 (CarNPCCtrl) 共用的属性、
/// 驾驶 (动力、转向、阻力) 与道具技能.
/// 预制体登记的对象: onSceneItems[0] 车身 body, [1] 相机注视点 cameraviewpoint, 以及 roundaxis、shadow.
/// </summary>
public class CarBase : GameCtrlBase
{
    /// <summary>
    /// Kind of AI set in SetUpCar; Null is the value until then.
    /// </summary>
    public enum AIType
    {
        Null,
        Normal,
        Racing,
        Chase,
        Crash
    }

    /// <summary>
    /// Per-wheel display data built by ConfigureWheelColliders; rotation is the accumulated spin in
    /// degrees, kept between 0 and 360 by UpdateWheelGraphics.
    /// </summary>
    [Serializable]
    public class Wheel
    {
        public Transform tireGraphic;
        public bool isFront;
        public float rotation;
    }

    //显示速度与米/秒的换算 (CarCtrl 中 英里/小时 × 2.41)
    private const float SpeedDisplayRate = 2.23693629f * 2.41f;
    //1 档油门 (0.5) 下的加速度, 米/秒²
    private const float BaseAcceleration = 8f;
    //满舵时每秒转向角度
    private const float MaxYawSpeed = 60f;

    /// <summary>
    /// Tire transforms from the prefab; front ones fill the first slots of wheels and also turn
    /// with steer.
    /// </summary>
    public Transform[] frontWheels = new Transform[0];
    public Transform[] rearWheels = new Transform[0];
    [NonSerialized]
    public Wheel[] wheels = new Wheel[0];

    //状态
    [NonSerialized] public Rigidbody curRigidbody;
    [NonSerialized] public Vector3 relativeVelocity;
    [NonSerialized] public Vector3 relativeWPPosition;
    /// <summary>
    /// throttle scales the push in ApplyThrottle; at 1 the car accelerates at twice enginePower in
    /// metres per second squared.
    /// </summary>
    [NonSerialized] public float throttle;
    /// <summary>
    /// steer is clamped to -1..1 for the yaw in ApplySteering but used as is for the front tire
    /// angle (steer × 30 degrees).
    /// </summary>
    [NonSerialized] public float steer;
    [NonSerialized] public bool canDrive = true;
    [NonSerialized] public bool canSteer = true;
    [NonSerialized] public int tempSpeed;
    /// <summary>
    /// maxSpeed is in display units, not metres per second; MaxVelocity divides it by
    /// SpeedDisplayRate.
    /// </summary>
    [NonSerialized] public float maxSpeed;
    [NonSerialized] public float enginePower;
    [NonSerialized] public AIType aiType = AIType.Null;

    //属性
    [NonSerialized] public int maxHp;
    [NonSerialized] public int curHp;
    [NonSerialized] public int power;
    [NonSerialized] public float smart;
    [NonSerialized] public int maxPowerPoint;
    [NonSerialized] public int curPowerPoint;

    //速度系数
    [NonSerialized] public float nos = 1;
    [NonSerialized] public float driftCorrected = 1;
    [NonSerialized] public float speedCorrected = 1;

    //角色被动加成
    [NonSerialized] public float coinPassiveBonus = 1;
    [NonSerialized] public float timePassiveBonus = 1;
    [NonSerialized] public float healPassiveBonus = 1;
    [NonSerialized] public float damagePassiveBonus = 1;
    [NonSerialized] public float energyPassiveBonus = 1;

    //购买的加速
    [NonSerialized] public bool openningSpeedUp;
    [NonSerialized] public bool rebornSpeedUp;

    //转向与车身倾斜
    public float startTurnSpeed = 0.2f;
    public float addTurnSpeed = 0.05f;
    public float maxTurnSpeed = 1f;
    public float lean = 20f;
    public float minLean = -5f;
    public float maxLean = 5f;
    /// <summary>
    /// Taken from the roundaxis item's local position in SetUpCar, with x stored as an absolute
    /// value.
    /// </summary>
    [NonSerialized] public float roundaxisx;
    [NonSerialized] public float roundaxisz;

    //路点与名次
    [NonSerialized] public int currentWPIndex = 1;
    [NonSerialized] public int tempWPIndex = 1;
    [NonSerialized] public int nextWPIndex;
    [NonSerialized] public float distance;
    [NonSerialized] public int lap;
    [NonSerialized] public int templap;
    [NonSerialized] public int rank;

    //计时
    [NonSerialized] public float racingStartTime;
    [NonSerialized] public float recoverStartTime;
    [NonSerialized] public float autoRecoverTime;
    [NonSerialized] public float inverseStartTime;
    [NonSerialized] public float inverseTotalTime;

    //标记
    [NonSerialized] public bool isBoss;
    [NonSerialized] public bool isSpEnemy;
    [NonSerialized] public bool isNPC;
    [NonSerialized] public bool isDead;
    [NonSerialized] public bool isDrift;
    [NonSerialized] public bool isDriftSpeedUp;
    [NonSerialized] public bool isFrict;
    [NonSerialized] public bool isInverse;
    [NonSerialized] public bool isWrongWay;
    [NonSerialized] public bool isCurveRoad;
    [NonSerialized] public bool isRigidRecovered;
    [NonSerialized] public bool isInvincible;
    [NonSerialized] public bool isFreezed;
    [NonSerialized] public bool isMagnet;
    [NonSerialized] public bool isShield;
    [NonSerialized] public bool isDash;
    [NonSerialized] public bool isKonckOut;
    [NonSerialized] public bool isOnAir;
    [NonSerialized] public bool isUpSlope;
    [NonSerialized] public bool isDownSlope;

    #region 初始化
    void Awake()
    {
        curRigidbody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// 玩家车取 GameManager.dyCarInfo 的属性、角色被动加成与购买的加速; 对手与交通车取 _stCarInfo,
    /// 对手再乘以关卡的 AI (或 Boss) 系数.
    /// </summary>
    public void SetUpCar(bool isAI, bool _isBoss, bool _isSpEnemy, bool _isNPC, StCarInfo _stCarInfo, AIType _aiType)
    {
        isBoss = _isBoss;
        isSpEnemy = _isSpEnemy;
        isNPC = _isNPC;
        aiType = _aiType;

        //玩家车与护栏相撞; 对手与交通车是触发器, 玩家车驶入时双方触发, 其实体车壳与玩家车相撞
        GetComponent<Collider>().isTrigger = isAI;
        this["hull"].target.gameObject.SetActive(isAI);
        curRigidbody.velocity = Vector3.zero;
        isRigidRecovered = false;

        Vector3 axis = this["roundaxis"].target.transform.localPosition;
        roundaxisx = Mathf.Abs(axis.x);
        roundaxisz = axis.z;

        if (!isAI)
        {
            DyCarInfo car = GameManager.dyCarInfo;
            maxSpeed = car.speed;
            maxHp = car.hp;
            power = car.power;
            smart = car.smart;
            // One power point per 100 mana, kept between 1 and 5: mana 350 gives 3, mana 50 gives
            // 1 and mana 800 gives 5.
            maxPowerPoint = Mathf.Clamp(car.mana / 100, 1, 5);
            // Each skill sets its bonus field to a fixed value rather than multiplying, so two
            // skills with the same id give the same result as one.
            SetPassiveBonus(GameManager.stRoleInfo.skill2);
            SetPassiveBonus(GameManager.stRoleInfo.skill3);

            PlayerInfo player = GameManager.playerInfo;
            openningSpeedUp = player.openningspeedup;
            rebornSpeedUp = player.rebornspeedup;
            // The bought energy bonus multiplies on top of the passive skill: skill 9 (1.2) plus
            // the bonus gives 1.8.
            if (player.energybonus)
            {
                energyPassiveBonus *= 1.5f;
            }
            //购买的加速只用于本局
            player.openningspeedup = false;
            player.rebornspeedup = false;
            player.energybonus = false;
            // Written back at once so the cleared purchase flags are saved.
            LocalDataService.UpdatePlayerInfo(player);
        }
        else
        {
            StMapInfo map = GameManager.stMapInfo;
            // Only the hp rate is a percentage, because the division binds to the inner choice:
            // aihp 150 gives 1.5, while aipower and aispeed are used as plain factors. Traffic
            // cars (isNPC) keep the table values.
            float hpRate = isNPC ? 1 : (isBoss ? map.bosshp : map.aihp) / 100f;
            float powerRate = isNPC ? 1 : (isBoss ? map.bosspower : map.aipower);
            float speedRate = isNPC ? 1 : (isBoss ? map.bossspeed : map.aispeed);
            maxSpeed = _stCarInfo.speed * speedRate;
            // Floored at 1 so a low rate can't make a car start with zero hp.
            maxHp = Mathf.Max(1, (int)(_stCarInfo.hp * hpRate));
            power = (int)(_stCarInfo.power * powerRate);
            smart = _stCarInfo.smart;
            // Opponents and traffic cars carry no power points.
            maxPowerPoint = 0;
        }
        curHp = maxHp;
        // Keeps MaxVelocity above zero, which CalculateEnginePower divides by.
        maxSpeed = Mathf.Max(maxSpeed, 1);
        // Resetting the multipliers, flags, laps and waypoint indices lets the same car object be
        // set up again for a new race.
        nos = 1;
        driftCorrected = 1;
        speedCorrected = 1;
        canDrive = true;
        canSteer = true;
        isDead = false;
        lap = 0;
        templap = 0;
        currentWPIndex = 1;
        tempWPIndex = 1;

        // Reallocated only when the wheel count changes; ConfigureWheelColliders then replaces
        // every entry anyway.
        if (wheels.Length != frontWheels.Length + rearWheels.Length)
        {
            wheels = new Wheel[frontWheels.Length + rearWheels.Length];
        }
        ConfigureWheelColliders();
    }

    //角色被动技能 5~9: 金币、技能时长、修理、减伤、能量
    private void SetPassiveBonus(int skillId)
    {
        // Ids outside 5 to 9 leave all bonuses untouched.
        switch (skillId)
        {
            case 5:
                coinPassiveBonus = 1.2f;
                break;
            case 6:
                timePassiveBonus = 1.5f;
                break;
            case 7:
                healPassiveBonus = 1.2f;
                break;
            case 8:
                damagePassiveBonus = 0.8f;
                break;
            case 9:
                energyPassiveBonus = 1.2f;
                break;
        }
    }

    public void ConfigureWheelColliders()
    {
        // With 2 front and 2 rear wheels, slots 0 and 1 are front and slot 2 takes rearWheels[0].
        // Expects wheels to be sized to both arrays together, as SetUpCar ensures.
        for (int i = 0; i < wheels.Length; i++)
        {
            bool front = i < frontWheels.Length;
            wheels[i] = new Wheel { tireGraphic = front ? frontWheels[i] : rearWheels[i - frontWheels.Length], isFront = front };
        }
    }
    #endregion

    #region 驾驶
    //当前允许的最高速度 (米/秒): 显示速度上限乘以氮气、漂移与加速带系数
    private float MaxVelocity()
    {
        // With maxSpeed 200 and no boosts this gives 200 / (2.23693629 × 2.41) ≈ 37.1 m/s; nos 1.5
        // raises it to about 55.6.
        return maxSpeed * nos * driftCorrected * speedCorrected / SpeedDisplayRate;
    }

    public void CalculateEnginePower(Vector3 relativeVelocity)
    {
        // Zeroed for a dead car; ApplyThrottle also returns early in that case.
        if (isDead)
        {
            enginePower = 0;
            return;
        }
        //越接近上限动力越小; 氮气、漂移与加速带加速时全力推进, 直到提高后的上限
        float rate = nos * driftCorrected * speedCorrected > 1 ? 1f : 1f - Mathf.Clamp01(relativeVelocity.z / MaxVelocity());
        enginePower = BaseAcceleration * (1f + power / 1000f) * Mathf.Max(rate, 0.2f);
    }

    public void ApplyThrottle(bool canDrive, Vector3 relativeVelocity)
    {
        if (!canDrive || isDead || curRigidbody.isKinematic)
            return;
        float max = MaxVelocity();
        // Below the cap, force is added. At or above it, the forward speed is pulled 10% toward
        // the cap per call: 30 with a cap of 20 becomes 29, and x and y are kept.
        if (relativeVelocity.z < max)
        {
            // Multiplying by mass makes the acceleration enginePower × throttle × 2 regardless of
            // mass, so throttle 0.5 gives exactly enginePower.
            curRigidbody.AddForce(transform.forward * enginePower * throttle * 2f * curRigidbody.mass);
        }
        else
        {
            //超过上限时削减前进速度
            curRigidbody.velocity = transform.TransformDirection(new Vector3(relativeVelocity.x, relativeVelocity.y, Mathf.Lerp(relativeVelocity.z, max, 0.1f)));
        }
    }

    public void ApplySteering(bool canSteer, Vector3 relativeVelocity)
    {
        if (curRigidbody.isKinematic)
            return;
        if (canSteer && !isDead)
        {
            // Turning scales with forward speed up to 10 m/s. At 5 m/s full steer turns 30 degrees
            // per second; when stopped or reversing the car doesn't turn.
            float speedRate = Mathf.Clamp01(relativeVelocity.z / 10f);
            transform.Rotate(0, Mathf.Clamp(steer, -1f, 1f) * MaxYawSpeed * speedRate * Time.deltaTime, 0);
        }
        //轮胎抓地: 侧向速度被吃掉, 漂移时保留一部分
        float grip = isDrift ? 0.9f : 0f;
        // Runs even when steering is off, so sideways speed is still removed; drifting keeps 90%
        // of it per call.
        curRigidbody.velocity = transform.TransformDirection(new Vector3(relativeVelocity.x * grip, relativeVelocity.y, relativeVelocity.z));
    }

    public void UpdateDrag(Vector3 relativeVelocity)
    {
        // While the car is frozen, drag is left as set elsewhere; the dead value 2 matches
        // CarDead.
        if (isFreezed)
            return;
        curRigidbody.drag = isDead ? 2f : isDrift ? 0.3f : 0.05f;
    }

    //驱动模型不分档位
    public void UpdateGear(Vector3 relativeVelocity)
    {
    }

    public void UpdateWheelGraphics(Vector3 relativeVelocity)
    {
        foreach (Wheel w in wheels)
        {
            if (w == null || w.tireGraphic == null)
                continue;
            // Spin rate is forward speed divided by 0.35, turned into degrees, as for a tire of
            // radius 0.35 m: 7 m/s gives about 1146 degrees per second.
            w.rotation = Mathf.Repeat(w.rotation + relativeVelocity.z / 0.35f * Mathf.Rad2Deg * Time.deltaTime, 360f);
            // The spin goes on the x angle; front tires also yaw by steer × 30 degrees.
            w.tireGraphic.localEulerAngles = new Vector3(w.rotation, w.isFront ? steer * 30f : 0, 0);
        }
    }

    public void CheckCarOnAir()
    {
        isOnAir = !CheckCarOnGround();
        // A forward y above 0.05 means a climb of roughly 3 degrees or more.
        isUpSlope = transform.forward.y > 0.05f;
        isDownSlope = transform.forward.y < -0.05f;
    }

    public bool CheckCarOnGround()
    {
        // The ray starts 0.5 m above the pivot and is 1 m long, so ground counts only within 0.5 m
        // below the pivot.
        return Physics.Raycast(transform.position + Vector3.up * 0.5f, Vector3.down, 1f);
    }

    //交通车的状态
    public void CalculateState()
    {
        CheckCarOnAir();
    }
    #endregion

    #region 漂移与摩擦
    public void Drift()
    {
        EffectManager.ShowDriftEffect(this["body"].target.gameObject);
    }

    public void DriftSpeedUp()
    {
        StartCoroutine(EffectManager.ShowDriftSpeedUpEffect(this["body"].target.gameObject, this));
    }

    public void Frict(Vector3 point)
    {
        BoxCollider box = GetComponent<BoxCollider>();
        // Falls back to a unit size when the car has no BoxCollider.
        EffectManager.ShowFrictionEffect(this["body"].target.gameObject, box != null ? box.size : Vector3.one, transform.position, point, this);
    }
    #endregion

    #region 复位、损毁与停车
    /// <summary>
    /// 回到最后经过的路点, 朝向路点方向, 速度清零.
    /// </summary>
    public void RecoverCar()
    {
        Transform[] points = WayPointManager.instance.wayPointArray;
        // Index 1 maps to the first waypoint; the clamp keeps any out-of-range index inside the
        // array.
        Transform point = points[Mathf.Clamp(currentWPIndex - 1, 0, points.Length - 1)];
        transform.position = point.position;
        transform.rotation = point.rotation;
        // Clears any tilt left on the body.
        this["body"].target.transform.localEulerAngles = Vector3.zero;
        curRigidbody.velocity = Vector3.zero;
        steer = 0;
        // The explosion effect is removed only when it hangs under this car.
        if (EffectManager.boom != null && EffectManager.boom.transform.IsChildOf(transform))
        {
            EffectManager.DestroyBoomEffect();
        }
        canDrive = true;
        canSteer = true;
    }

    public void CarDead()
    {
        isDead = true;
        // Only the current car's drift effect is torn down here.
        if (isDrift && this == GameManager.currentCar)
        {
            StartCoroutine(EffectManager.DestroyDriftEffect());
        }
        EffectManager.ShowBoomEffect(this["body"].target.gameObject, this);
        curRigidbody.drag = 2f;
    }

    /// <summary>
    /// Subclasses can override this; the base only marks the car dead.
    /// </summary>
    public virtual IEnumerator CarDestroy()
    {
        CarDead();
        yield break;
    }

    //比赛结束后逐渐停车
    public IEnumerator CarStopping()
    {
        canDrive = false;
        throttle = 0;
        // Speed drops 10% per physics step until it is below 0.1 m/s; from 20 m/s that takes 51
        // steps.
        while (curRigidbody.velocity.magnitude > 0.1f)
        {
            curRigidbody.velocity *= 0.9f;
            yield return new WaitForFixedUpdate();
        }
        curRigidbody.velocity = Vector3.zero;
    }

    //加速带: 5 秒内提高速度上限
    public IEnumerator CarSpeedingUp()
    {
        speedCorrected = 1.25f;
        yield return new WaitForSeconds(5f);
        speedCorrected = 1;
    }
    #endregion

    #region 道具与技能
    public void UseNOS()
    {
        StartCoroutine(EffectManager.ShowNOSEffect(this["body"].target.gameObject, this));
    }

    public void UseMagnet()
    {
        StartCoroutine(EffectManager.ShowMagnetEffect(this["body"].target.gameObject));
    }

    public void UseFix()
    {
        StartCoroutine(EffectManager.ShowFixEffect(this["body"].target.gameObject));
    }

    public void UseDash()
    {
        StartCoroutine(EffectManager.ShowDashEffect(this["body"].target.gameObject));
    }

    public void UseSpeedUp()
    {
        StartCoroutine(EffectManager.ShowSpeedUpEffect(this["body"].target.gameObject, this));
    }

    public void UseFreeze()
    {
        StartCoroutine(EffectManager.ShowFreezeEffect(this["body"].target.gameObject));
    }

    public void UseShield()
    {
        StartCoroutine(EffectManager.ShowShieldEffect(this["body"].target.gameObject));
    }

    //被冰冻 (对手车)
    public void Freezed()
    {
        // The cast requires this car to be a CarAICtrl; any other car throws InvalidCastException.
        StartCoroutine(EffectManager.ShowFreezedEffect(this["body"].target.gameObject, (CarAICtrl)this));
    }
    #endregion
}
