/*
 * Starts and ends the car effects: wreck and damage looks, side-scrape sparks, drift trails and
 * timed power-ups. Most methods are static and keep their spawned objects in static fields, so a
 * Destroy call acts on whatever the matching Show call stored last. Timed power-ups run as
 * coroutines that change a speed multiplier or a car flag, ease the camera out, hold, then ease it
 * back and reset. The speed-up zone coroutines are instance methods started by name on the single
 * instance set in Start, so they can be stopped and restarted by name.
 */
using UnityEngine;
using System.Collections;

public class EffectManager : GameCtrlBase {

    /// <summary>
    /// Holds one wreck object and one damage object at a time; a second Show call replaces the
    /// reference without destroying the first.
    /// </summary>
    public static GameObject boom = null;
    public static GameObject broken = null;

    /// <summary>
    /// Fixes the boom prefab to the body and reskins the car's glass. Renderer.materials hands back
    /// this renderer's own material copies, so only this car changes.
    /// </summary>
    public static void ShowBoomEffect(GameObject body, CarBase car) {
        // 相机停止跟随
        if (car == GameManager.currentCar) {
            // Only the player's car releases the camera, so the camera no longer tracks the wreck.
            CarCamera.instance.target = null;
        }
        // 加载爆炸预制体
        boom = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Boom"));
        boom.transform.localPosition = new Vector3(0, -0.3f, 0);
        boom.transform.localEulerAngles = new Vector3(-90, 0, 0);

        // 车体渲染器
        MeshRenderer render = car.onSceneItems[0].Value.target.GetComponentInChildren<MeshRenderer>();
        // 取得所有材质
        Material[] mats = render.materials;
        // 玻璃碎材质
        Texture2D tex = Resources.Load<Texture2D>("Effects/cardeadglass");
        // 玻璃颜色
        Color col = Color.white;
        // 玻璃碎透明材质
        Shader carGlassShader = Shader.Find("Transparent/Diffuse");
        for (int i = 0; i < mats.Length; i++) {
            // Any material whose name contains "boli" gets the cracked-glass texture, a white tint
            // and the transparent shader.
            if (mats[i].name.Contains("boli")) {
                mats[i].mainTexture = tex;
                mats[i].SetColor("_Color", col);
                mats[i].shader = carGlassShader;
            }
        }
    }

    public static void DestroyBoomEffect() {
        Destroy(boom);
        boom = null;
    }

    /// <summary>
    /// Works like ShowBoomEffect with the Broken prefab, but it also darkens the body and tints the
    /// glass and lamps grey instead of white.
    /// </summary>
    public static void ShowBrokenEffect(GameObject body, CarBase car) {
        if (car == GameManager.currentCar) {
            CarCamera.instance.target = null;
        }
        // 加载损坏预制体
        broken = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Broken"));
        broken.transform.localPosition = new Vector3(0, -0.3f, 0);
        broken.transform.localEulerAngles = new Vector3(-90, 0, 0);

        // 车体渲染器
        MeshRenderer render = car.onSceneItems[0].Value.target.GetComponentInChildren<MeshRenderer>();
        // 取得所有材质
        Material[] mats = render.materials;
        // 玻璃碎材质
        Texture2D tex = Resources.Load<Texture2D>("Effects/cardeadglass");
        // 颜色
        Color bodyColor = new Color(1f, 1f, 1f);
        Color glassColor = new Color(200f / 255f, 200f / 255f, 200f / 255f);
        // 玻璃碎透明材质
        Shader carGlassShader = Shader.Find("Transparent/Diffuse");

        for (int i = 0; i < mats.Length; i++) {
            if (mats[i].name.StartsWith("cheshen1")) {
                bodyColor = mats[i].GetColor("_MainColor");
                // Each channel drops by 0.15 with no lower clamp, so (0.8, 0.5, 0.3) becomes
                // (0.65, 0.35, 0.15), and a channel under 0.15 goes negative.
                bodyColor.r -= 0.15f;
                bodyColor.g -= 0.15f;
                bodyColor.b -= 0.15f;
                mats[i].SetColor("_MainColor", bodyColor);
            }
            else if (mats[i].name.StartsWith("boli") || mats[i].name.StartsWith("chedeng1")) {
                mats[i].mainTexture = tex;
                mats[i].shader = carGlassShader;
                mats[i].SetColor("_Color", glassColor);
            }
        }
    }

    public static void DestroyBrokenEffect() {
        Destroy(broken);
        broken = null;
    }

    /// <summary>
    /// Uses the same Boom prefab at the same offset, with no camera or material changes; the object
    /// is kept in oilboom.
    /// </summary>
    public static void ShowOilBoomEffect(GameObject parent) {
        oilboom = NGUITools.AddChild(parent, Resources.Load<GameObject>("Effects/Boom"));
        oilboom.transform.localPosition = new Vector3(0, -0.3f, 0);
        oilboom.transform.localEulerAngles = new Vector3(-90, 0, 0);
    }

    public static GameObject oilboom;

    /// <summary>
    /// Puts the spark on the side of the car that was hit and restarts the looping scrape sound. It
    /// always flags the player car as rubbing, whichever car is passed in.
    /// </summary>
    public static void ShowFrictionEffect(GameObject frictionRoot, Vector3 size, Vector3 point1, Vector3 point2, CarBase car) {
        GameManager.currentCar.isFrict = true;
        Vector3 dir = CalcCollisionDirection(frictionRoot, point1, point2, car);
        // 加载摩擦火花
        friction = NGUITools.AddChild(frictionRoot, Resources.Load<GameObject>("Effects/Flame"));
        // A positive x means point2 lies on the car's right of point1, so the spark goes to
        // +size.x/2; otherwise it goes to the left edge.
        friction.transform.localPosition = dir.x > 0 ? new Vector3(size.x / 2, 0.35f, .145f) : new Vector3(-size.x / 2, 0.35f, .145f);
        friction.transform.localEulerAngles = new Vector3(0, 180, 0);
        friction.transform.localScale = new Vector3(-0.0165f, 0.218f, 1);
        // 停止摩擦音
        if (frictionBgm != null) {
            Destroy(frictionBgm);
            frictionBgm = null;
        }
        frictionBgm = GameAudioManager.PlayLoopBGM("game_crash_strike");
    }
    private static GameObject go1;
    private static GameObject go2;
    private static GameObject friction;
    public static GameObject frictionBgm;

    /// <summary>
    /// Must follow ShowFrictionEffect, since it also removes the two helper objects that
    /// CalcCollisionDirection left in go1 and go2.
    /// </summary>
    public static void DestroyFrictionEffect() {
        Destroy(frictionBgm);
        frictionBgm = null;
        GameManager.currentCar.isFrict = false;
        Destroy(go1);
        Destroy(go2);
        Destroy(friction);
    }

    /// <summary>
    /// Gives point2 in the frame of a helper object at point1 that is turned like the car, so the x
    /// sign tells left from right. The helpers are kept in go1 and go2, and a new call replaces
    /// those references.
    /// </summary>
    public static Vector3 CalcCollisionDirection(GameObject frictionRoot, Vector3 point1, Vector3 point2, CarBase car) {
        go1 = new GameObject();
        go1.transform.parent = frictionRoot.transform;
        go1.transform.position = point1;
        go1.transform.rotation = car.transform.rotation;

        go2 = new GameObject();
        go2.transform.parent = frictionRoot.transform;
        go2.transform.position = point2;
        go2.transform.rotation = car.transform.rotation;

        return go1.transform.InverseTransformPoint(go2.transform.position);
    }

    /// <summary>
    /// drift holds the trail object and driftBgm the looping drift sound. ShowDriftEffect uses a
    /// null driftBgm to tell when a new drift starts.
    /// </summary>
    public static GameObject drift = null;
    public static GameObject driftBgm = null;

    /// <summary>
    /// The sound and the drift notice start only when no drift sound is playing, so repeat calls
    /// during one drift do not pile them up.
    /// </summary>
    public static void ShowDriftEffect(GameObject body) {
        GameManager.currentCar.isDrift = true;
        drift = Instantiate(Resources.Load<GameObject>("Effects/Drift"), GameManager.currentCar.transform.position, Quaternion.identity);
        drift.transform.parent = body.transform;
        drift.transform.localPosition = Vector3.zero;
        drift.transform.localEulerAngles = Vector3.zero;
        drift.transform.localScale = Vector3.one;
        if (driftBgm == null) {
            driftBgm = GameAudioManager.PlayLoopBGM("game_drift");
            DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject, MainGameUICtrl.TipsType.drift);
        }
    }

    /// <summary>
    /// Run as a coroutine. It stops the sound at once, moves the trail from the body to carroot so
    /// it stays behind, and destroys the trail after 2 s.
    /// </summary>
    public static IEnumerator DestroyDriftEffect() {
        GameManager.currentCar.isDrift = false;
        Destroy(driftBgm);
        driftBgm = null;
        DestroyDriftAudioEffect();
        GameObject trail = drift;
        if (drift != null) {
            drift.transform.parent = GameManager.instance["carroot"].target.transform;
        }
        yield return new WaitForSeconds(2f);
        Destroy(trail);
    }

    public static void DestroyDriftAudioEffect() {
        Destroy(driftBgm);
        driftBgm = null;
    }

    /// <summary>
    /// The isDriftSpeedUp flag lets only one run at a time, and a call made while one is active
    /// ends at once.
    /// </summary>
    public static IEnumerator ShowDriftSpeedUpEffect(GameObject body, CarBase car) {
        if (GameManager.currentCar.isDriftSpeedUp) {
            yield break;
        }
        GameManager.currentCar.isDriftSpeedUp = true;
        GameObject go = Instantiate(Resources.Load<GameObject>("Effects/DriftSpeedUp"), GameManager.currentCar.transform.position, Quaternion.identity);
        go.transform.parent = body.transform;
        go.transform.localPosition = new Vector3(0.3f, 0.25f, -1.2f);
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Speed factor 1.25 lasts from here until after the 3 s hold.
        car.driftCorrected = 1.25f;
        float dis = 0;
        // Each pass waits at least one frame, so it takes about 20 frames. The camera moves out by
        // about 1.2 (20 × 0.06) and comes back in about 10 passes of 0.12, a net change of about
        // zero.
        while (true) {
            yield return new WaitForSeconds(0.01f);
            dis += 0.025f;
            CarCamera.instance.distance += 0.06f;
            CarCamera.instance.targetDistance += 0.06f;
            if (dis >= 0.5f) {
                break;
            }
        }
        yield return new WaitForSeconds(3f);
        Destroy(go);
        car.driftCorrected = 1f;
        dis = 0;
        while (true) {
            yield return new WaitForSeconds(0.01f);
            dis += 0.05f;
            CarCamera.instance.distance -= 0.12f;
            CarCamera.instance.targetDistance -= 0.12f;
            if (dis >= 0.5f) {
                break;
            }
        }
        GameManager.currentCar.isDriftSpeedUp = false;
    }

    /// <summary>
    /// The spark is placed at point in carroot's local space, then parented to the player's body.
    /// Setting the parent keeps its world position, so it follows the car for 0.5 s.
    /// </summary>
    public static IEnumerator ShowFrictByCarEffect(Vector3 point) {
        GameObject frictByCar = NGUITools.AddChild(GameManager.instance["carroot"].target.gameObject, Resources.Load<GameObject>("Effects/Frict"));
        frictByCar.transform.localPosition = point;
        frictByCar.transform.parent = GameManager.currentCar["body"].target.transform;
        yield return new WaitForSeconds(.5f);
        Destroy(frictByCar);
    }

    /// <summary>
    /// Lays a 5 s mask on the skill bar and sets the car's nos factor to 1.25. The gas jet grows
    /// along z by 0.2 a pass until it is about 1.2 long, while the camera eases out about 1.2. Both
    /// are held 5 s, then undone.
    /// </summary>
    public static IEnumerator ShowNOSEffect(GameObject nosGasRoot, CarBase car) {
        // 设置技能栏
        MainGameUICtrl.instance.ShowItemCount();
        MainGameUICtrl.instance.SkillMask(5);
        GameObject nosGas = NGUITools.AddChild(nosGasRoot, Resources.Load<GameObject>("Effects/NOSGas"));
        car.nos = 1.25f;
        float z = 0;
        float dis = 0;
        while (true) {
            yield return new WaitForSeconds(0.01f);
            if (nosGas.transform.localScale.z < 1.2f) {
                z += 0.2f;
                nosGas.transform.localScale = new Vector3(1, 1, z);
            }
            dis += 0.025f;
            CarCamera.instance.distance += 0.06f;
            CarCamera.instance.targetDistance += 0.06f;
            if (dis >= 0.5f) {
                break;
            }
        }
        yield return new WaitForSeconds(5f);
        Destroy(nosGas);
        // nos is reset before the camera eases back; ShowSpeedUpEffect resets it only after.
        car.nos = 1;
        dis = 0;
        while (true) {
            yield return new WaitForSeconds(0.01f);
            dis += 0.05f;
            CarCamera.instance.distance -= 0.12f;
            CarCamera.instance.targetDistance -= 0.12f;
            if (dis >= 0.5f) {
                break;
            }
        }
    }

    /// <summary>
    /// Heals instantly, then plays a grow, hold and shrink visual.
    /// </summary>
    public static IEnumerator ShowFixEffect(GameObject body) {
        MainGameUICtrl.instance.ShowItemCount();
        // The heal is 30% of maxHp times healPassiveBonus, cut to an int. With maxHp 100 and bonus
        // 1.2, 36 HP are added.
        GameManager.currentCar.curHp += (int)(GameManager.currentCar.maxHp * 0.3f * GameManager.currentCar.healPassiveBonus);
        // Caps HP at maxHp, so 90 + 36 with a max of 100 gives 100.
        GameManager.currentCar.curHp = GameManager.currentCar.curHp >= GameManager.currentCar.maxHp ? GameManager.currentCar.maxHp : GameManager.currentCar.curHp;
        GameManager.currentCar.OnHPChange();
        MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
        MainGameUICtrl.instance.SkillMask(1.5f);
        GameObject fix = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Fix"));
        fix.transform.localScale = new Vector3(0, 0, 0);
        float z = 0;
        // Grows by 0.05 each physics step until the scale reaches 1 (about 20 steps), holds 1 s,
        // then shrinks by 0.075 a step until the scale is zero or below, and only then destroys
        // the object.
        while (true) {
            yield return new WaitForFixedUpdate();
            if (fix.transform.localScale.x < 1) {
                z += 0.05f;
                fix.transform.localScale = new Vector3(z, z, z);
            }
            else {
                break;
            }
        }
        yield return new WaitForSeconds(1f);
        while (true) {
            yield return new WaitForFixedUpdate();
            if (fix.transform.localScale.x > 0) {
                z -= 0.075f;
                fix.transform.localScale = new Vector3(z, z, z);
            }
            else {
                break;
            }
        }
        Destroy(fix);
    }

    /// <summary>
    /// Raises SceneItemManager.adsorbDistance from the resting 2 to 15 for about 4.5 s plus the
    /// grow and shrink steps, and flags the player car as magnetic meanwhile.
    /// </summary>
    public static IEnumerator ShowMagnetEffect(GameObject body) {
        GameManager.currentCar.isMagnet = true;
        MainGameUICtrl.instance.ShowItemCount();
        SceneItemManager.adsorbDistance = 15f;
        MainGameUICtrl.instance.SkillMask(5);
        GameObject magnet = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Magnet"));
        magnet.transform.localScale = new Vector3(0, 0, 0);
        float z = 0;
        while (true) {
            yield return new WaitForFixedUpdate();
            if (magnet.transform.localScale.x < 1) {
                z += 0.05f;
                magnet.transform.localScale = new Vector3(z, z, z);
            }
            else {
                break;
            }
        }
        yield return new WaitForSeconds(4.5f);
        while (true) {
            yield return new WaitForFixedUpdate();
            if (magnet.transform.localScale.x > 0) {
                z -= 0.075f;
                magnet.transform.localScale = new Vector3(z, z, z);
            }
            else {
                break;
            }
        }
        GameManager.currentCar.isMagnet = false;
        Destroy(magnet);
        // Puts back the fixed value 2, not the value that was set before the effect.
        SceneItemManager.adsorbDistance = 2;
    }

    /// <summary>
    /// Works like the nitro pattern but changes no speed factor here; it sets isDash instead. The
    /// camera moves only about 0.3 (20 × 0.015) and returns by 10 × 0.03.
    /// </summary>
    public static IEnumerator ShowDashEffect(GameObject body) {
        GameManager.currentCar.isDash = true;
        MainGameUICtrl.instance.SkillMask(5);
        GameObject dash = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Dash"));
        dash.transform.localPosition = new Vector3(0.483f, 0.225f, 0.555f);
        dash.transform.localScale = new Vector3(1.216218f, 0.2033026f, 0f);
        float z = 0;
        float dis = 0;
        while (true) {
            yield return new WaitForSeconds(0.01f);
            if (dash.transform.localScale.z < 1.2f) {
                z += 0.05f;
                dash.transform.localScale = new Vector3(1.216218f, 0.2033026f, z);
            }
            dis += 0.025f;
            CarCamera.instance.distance += 0.015f;
            CarCamera.instance.targetDistance += 0.015f;
            if (dis >= 0.5f) {
                break;
            }
        }
        yield return new WaitForSeconds(5f);
        GameManager.currentCar.isDash = false;
        Destroy(dash);
        dis = 0;
        while (true) {
            yield return new WaitForSeconds(0.01f);
            dis += 0.05f;
            CarCamera.instance.distance -= 0.03f;
            CarCamera.instance.targetDistance -= 0.03f;
            if (dis >= 0.5f) {
                break;
            }
        }
    }

    /// <summary>
    /// Works like ShowNOSEffect with the SpeedUp prefab, but the ease-out passes wait on physics
    /// steps instead of frames.
    /// </summary>
    public static IEnumerator ShowSpeedUpEffect(GameObject body, CarBase car) {
        MainGameUICtrl.instance.SkillMask(5);
        GameObject speedUp = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/SpeedUp"));
        speedUp.transform.localPosition = new Vector3(0.288f, 0.227f, -1.033f);
        speedUp.transform.localScale = new Vector3(1, 1, 0);
        car.nos = 1.25f;
        float z = 0;
        float dis = 0;
        while (true) {
            yield return new WaitForFixedUpdate();
            if (speedUp.transform.localScale.z < 1) {
                z += 0.05f;
                speedUp.transform.localScale = new Vector3(1, 1, z);
            }
            dis += 0.025f;
            CarCamera.instance.distance += 0.06f;
            CarCamera.instance.targetDistance += 0.06f;
            if (dis >= 0.5f) {
                break;
            }
        }
        yield return new WaitForSeconds(5f);
        Destroy(speedUp);
        dis = 0;
        while (true) {
            yield return new WaitForSeconds(0.01f);
            dis += 0.05f;
            CarCamera.instance.distance -= 0.12f;
            CarCamera.instance.targetDistance -= 0.12f;
            if (dis >= 0.5f) {
                break;
            }
        }
        // The speed factor is reset only after the camera has come back, so the boost lasts
        // through the ease-back.
        car.nos = 1;
    }

    /// <summary>
    /// Shows only the casting visual for 0.9 s, under a 2.5 s skill mask.
    /// </summary>
    public static IEnumerator ShowFreezeEffect(GameObject body) {
        MainGameUICtrl.instance.SkillMask(2.5f);
        GameObject freeze = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Freeze"));
        yield return new WaitForSeconds(.9f);
        Destroy(freeze);
    }

    /// <summary>
    /// Flags the hit AI car as frozen and slows it with a Rigidbody drag of 0.6 for 2.5 s.
    /// </summary>
    public static IEnumerator ShowFreezedEffect(GameObject body, CarAICtrl carAI) {
        carAI.isFreezed = true;
        GameObject freezed = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Freezed"));
        carAI.GetComponent<Rigidbody>().drag = 0.6f;
        yield return new WaitForSeconds(2.5f);
        // Drag is set to 0 afterward rather than to its earlier value.
        carAI.GetComponent<Rigidbody>().drag = 0;
        Destroy(freezed);
        carAI.isFreezed = false;
    }

    /// <summary>
    /// Lasts 10 × timePassiveBonus seconds, so a bonus of 1.5 gives 15 s; the skill mask uses the
    /// same length.
    /// </summary>
    public static IEnumerator ShowShieldEffect(GameObject body) {
        GameManager.currentCar.isShield = true;
        MainGameUICtrl.instance.SkillMask(10 * GameManager.currentCar.timePassiveBonus);
        GameObject shield = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Shield"));
        yield return new WaitForSeconds(10 * GameManager.currentCar.timePassiveBonus);
        Destroy(shield);
        GameManager.currentCar.isShield = false;
    }

    /// <summary>
    /// isSpeedUpZone is true while any zone boost runs, isSpeedingUpZone while the restarted hold
    /// runs, and speedUpZone holds the one zone visual.
    /// </summary>
    public static bool isSpeedUpZone = false;
    public static GameObject speedUpZone = null;
    public static bool isSpeedingUpZone = false;

    /// <summary>
    /// Runs only when no zone visual exists, so entering a zone again during the effect does
    /// nothing here. It changes only the camera distance and leaves targetDistance alone.
    /// </summary>
    public IEnumerator ShowSpeedUpZoneEffect() {
        if (speedUpZone == null) {
            GameManager.currentCar.speedCorrected = 1.25f;
            isSpeedUpZone = true;
            speedUpZone = NGUITools.AddChild(GameManager.currentCar["body"].target.gameObject, Resources.Load<GameObject>("Effects/SpeedUpZone"));
            speedUpZone.transform.localPosition = new Vector3(0.288f, 0.227f, -1.033f);
            speedUpZone.transform.localScale = new Vector3(1, 1, 0);
            float dis = 0;
            float z = 0;
            while (true) {
                yield return new WaitForSeconds(0.01f);
                if (speedUpZone.transform.localScale.z < 1) {
                    z += 0.05f;
                    speedUpZone.transform.localScale = new Vector3(1, 1, z);
                }
                dis += 0.025f;
                speedUpZone.transform.localScale = new Vector3(1, 1, z);
                CarCamera.instance.distance += 0.015f;
                if (dis >= 0.5f) {
                    break;
                }
            }
            yield return new WaitForSeconds(5f);
            dis = 0;
            while (true) {
                yield return new WaitForSeconds(0.01f);
                dis += 0.05f;
                CarCamera.instance.distance -= 0.03f;
                if (dis >= 0.5f) {
                    break;
                }
            }
            Destroy(speedUpZone);
            speedUpZone = null;
            GameManager.currentCar.speedCorrected = 1;
            isSpeedUpZone = false;
        }
    }

    /// <summary>
    /// Keeps the visual from the first run and eases the camera until it passes targetDistance. It
    /// then holds 5 s and pulls the camera in until it is 0.5 below targetDistance before clearing
    /// everything.
    /// </summary>
    public IEnumerator ShowSpeedingUpZoneEffect() {
        isSpeedUpZone = true;
        isSpeedingUpZone = true;
        GameManager.currentCar.speedCorrected = 1.25f;
        while (true) {
            yield return new WaitForSeconds(0.01f);
            if (CarCamera.instance.distance <= CarCamera.instance.targetDistance)
                CarCamera.instance.distance += 0.015f;
            else
                break;
        }
        yield return new WaitForSeconds(5f);
        while (true) {
            yield return new WaitForSeconds(0.01f);
            if (CarCamera.instance.distance >= CarCamera.instance.targetDistance - .5f) {
                CarCamera.instance.distance -= 0.03f;
            }
            else
                break;
        }
        Destroy(speedUpZone);
        speedUpZone = null;
        GameManager.currentCar.speedCorrected = 1;
        isSpeedUpZone = false;
        isSpeedingUpZone = false;
    }


    /// <summary>
    /// Set in Start; StartSpeedUpCoroutine and StopSpeedUpCoroutine must be called through this
    /// instance.
    /// </summary>
    public static EffectManager instance;

    private void Start() {
        instance = this;
    }

    /// <summary>
    /// It is started by name so that StopCoroutine with the same name can stop it.
    /// </summary>
    public void StartSpeedUpCoroutine() {
        StartCoroutine("ShowSpeedUpZoneEffect");
    }

    /// <summary>
    /// During the first run it swaps to the hold version, and during a hold it restarts the hold,
    /// so the 5 s count starts again. With no zone active it does nothing.
    /// </summary>
    public void StopSpeedUpCoroutine() {
        if (isSpeedUpZone && !isSpeedingUpZone) {
            StopCoroutine("ShowSpeedUpZoneEffect");
            StartCoroutine("ShowSpeedingUpZoneEffect");
        }
        else if (isSpeedUpZone && isSpeedingUpZone) {
            StopCoroutine("ShowSpeedingUpZoneEffect");
            StartCoroutine("ShowSpeedingUpZoneEffect");
        }
    }
}
