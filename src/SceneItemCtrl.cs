/*
 * Drives one placed scene item whose behaviour is picked by its type field, reacting mainly to
 * trigger contacts while a race is running. Coins can be pulled toward the player's car each frame
 * once its magnet is on and it is within SceneItemManager.adsorbDistance. On contact a coin
 * updates the money display, plays a copy that flies to the coin counter, and destroys itself.
 * Walls, speed-up zones, oil barrels and crash targets each run their own branch in
 * OnTriggerEnter, several of them handing delayed removal to coroutines.
 */
using System.Collections;
using UnityEngine;

public class SceneItemCtrl : MonoBehaviour
{
    public enum ItemType
    {
        Coin,
        DestroyWall,
        SpeedUpZone,
        OilBarrel,
        Target
    }

    public enum CoinType
    {
        GoldenCoin,
        SilverCoin,
        MetalCoin,
        Null
    }

    public ItemType type;
    public CoinType coinType;

    /// <summary>
    /// Set once the coin, barrel or target branch fires; later trigger entries return early, which
    /// matters because barrels and targets stay alive for two seconds after being hit.
    /// </summary>
    bool itemIsGet = false;
    /// <summary>
    /// Never cleared once true, so an adsorbing coin keeps chasing the car every frame even if the
    /// magnet ends.
    /// </summary>
    bool isAdsorbing = false;

    float distance;

    // Update is called once per frame
    void Update()
    {
        // Nothing runs while the current car is dead or the game is not running, which also
        // freezes a coin mid-flight.
        if (GameManager.currentCar.isDead || !GameManager.isGaming)
            return;

        if (type == ItemType.Coin && GameManager.currentCar.isMagnet && !isAdsorbing)
        {
            distance = Vector3.Distance(transform.position, GameManager.currentCar.transform.localPosition);
            // With adsorbDistance 2, a coin 1.5 units away starts adsorbing now; one 2.5 away is
            // checked again next frame.
            if (distance <= SceneItemManager.adsorbDistance)
            {
                isAdsorbing = true;
            }
        }

        if (isAdsorbing)
        {
            CoinDisapear();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!GameManager.isGaming)
            return;

        if (itemIsGet)
            return;

        switch (type)
        {
            case ItemType.Coin:
                if (other.tag.Equals("Car"))
                {
                    itemIsGet = true;

                    // Each of the three coin kinds passes RaceManager.coin + 1 to ShowGameMoney;
                    // CoinType.Null updates nothing but still plays the sound and animation.
                    switch (coinType)
                    {
                        case CoinType.GoldenCoin:
                            MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
                            break;
                        case CoinType.SilverCoin:
                            MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
                            break;
                        case CoinType.MetalCoin:
                            MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
                            break;
                    }
                    GameAudioManager.PlayAudio("game_get_coin");
                    // CoinAnimation reads this coin's position to place the UI copy, so it is
                    // called before the object is destroyed.
                    CoinAnimation();
                    Destroy(gameObject);
                }
                break;
            case ItemType.DestroyWall:
                // Map st_id 8 plays the rail sound only. Maps 6 and 7 play the glass sound and, on
                // a "Collider"-tagged contact, shatter the wall. Other maps only get the collider
                // disabled below.
                if (GameManager.stMapInfo.st_id == 8)
                {
                    GameAudioManager.PlayBGM("game_moscow_rail_breaking");
                }
                else if (GameManager.stMapInfo.st_id == 6 || GameManager.stMapInfo.st_id == 7)
                {
                    GameAudioManager.PlayBGM("game_glass_breaking");

                    if (type == ItemType.DestroyWall && other.tag.Equals("Collider"))
                    {
                        // Hides child 0 and shows child 1, whose rigidbodies are each pushed with
                        // force 750 along their own negative forward axis; the wall is removed one
                        // second later.
                        NGUITools.SetActive(transform.GetChild(0).gameObject, false);
                        NGUITools.SetActive(transform.GetChild(1).gameObject, true);

                        Rigidbody[] rds = transform.GetChild(1).GetComponentsInChildren<Rigidbody>();
                        foreach (Rigidbody rd in rds)
                        {
                            rd.AddForce(-rd.transform.forward * 750);
                        }
                        StartCoroutine(DestroyWall());
                    }
                }

                // Runs on every wall contact, whatever the tag, so a wall reacts only to its first
                // trigger entry.
                GetComponent<Collider>().enabled = false;
                break;
            case ItemType.SpeedUpZone:
                if (other.tag.Equals("Car"))
                {
                    DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject,
                        MainGameUICtrl.TipsType.speedup);

                    // The player's entry toggles the effect: it starts when
                    // EffectManager.isSpeedUpZone is false and stops the running one otherwise.
                    // Zones never set itemIsGet, so they can fire again.
                    if (!EffectManager.isSpeedUpZone)
                    {
                        EffectManager.instance.StartSpeedUpCoroutine();
                    }
                    else
                    {
                        EffectManager.instance.StopSpeedUpCoroutine();
                    }

                    GameAudioManager.PlayBGM("game_item_speedup");
                }
                else if (other.tag.Equals("CarAI"))
                {
                    StartCoroutine(other.GetComponent<CarAICtrl>().CarSpeedingUp());
                }
                break;
            case ItemType.OilBarrel:
                if (other.tag.Equals("Car") || other.tag.Equals("CarAI"))
                {
                    itemIsGet = true;
                    StartCoroutine(OilBarrelBoom(other));
                }
                break;
            case ItemType.Target:
                // Targets match on the collider's object name, not its tag. For a "pengzhuang"
                // collider, the owning car is found three parents up and its tag decides between
                // player and AI. && binds before || in these tests.
                if (other.name.Equals("pengzhuang") || other.name.Equals("Car") || other.name.Equals("CarAI"))
                {
                    itemIsGet = true;
                    if (GameManager.gameType == GameManager.GameType.Crash)
                    {
                        StartCoroutine(DestroyTarget());
                        if (other.name.Equals("pengzhuang") && other.transform.parent.parent.parent.tag.Equals("Car") || other.name.Equals("Car"))
                        {
                            GameManager.playerCrashItemNum++;
                            GameAudioManager.PlayBGM("game_item_target");
                        }
                        else if (other.name.Equals("pengzhuang") && other.transform.parent.parent.parent.tag.Equals("CarAI") || other.name.Equals("CarAI"))
                        {
                            GameManager.aiCrashItemNum++;
                        }

                        MainGameUICtrl.instance.UpdateCrashUI();
                        // The race ends on the hit that brings a counter to 30. The player's count
                        // is checked first, so it wins if both are at 30.
                        if (GameManager.playerCrashItemNum >= 30)
                        {
                            RaceManager.instance.RaceSuccessed();
                        }
                        else if (GameManager.aiCrashItemNum >= 30)
                        {
                            RaceManager.failedType = RaceManager.FailedType.Crash;
                            RaceManager.instance.RaceFailed();

                        }
                    }
                }
                break;
        }
    }

    void CoinDisapear()
    {
        // Vector3.Lerp clamps t to 1. At 60 fps t is about 0.33, so the coin covers a third of the
        // remaining gap each frame; below 20 fps it snaps onto the car.
        transform.position = Vector3.Lerp(transform.position, GameManager.currentCar.transform.position, Time.deltaTime * 20);
    }


    void CoinAnimation()
    {
        // Spawns a fresh Coin prefab under the UI root. Its collider and this script are removed
        // so the copy cannot trigger or adsorb, and every transform except "orange_halo" moves to
        // the UI layer.
        GameObject coin = NGUITools.AddChild(GameManager.instance["uiroot"].target.gameObject,
            Resources.Load<GameObject>("Scene/Items/Coin"));
        Destroy(coin.GetComponent<SphereCollider>());
        Destroy(coin.GetComponent<SceneItemCtrl>());

        Transform[] tfs = coin.GetComponentsInChildren<Transform>();
        foreach (Transform tf in tfs)
        {
            if (!tf.name.Equals("orange_halo"))
            {
                tf.gameObject.layer = LayerMask.NameToLayer("UI");
            }
        }

        coin.transform.localScale = Vector3.one * 50;
        // Projects through Camera.allCameras[1] to pixels, then moves the origin from bottom-left
        // to screen centre; on 1920x1080 the point (960, 540) becomes local (0, 0).
        Vector3 sptowp = Camera.allCameras[1].WorldToScreenPoint(transform.position);
        coin.transform.localPosition = new Vector3(sptowp.x - Screen.width / 2,
            sptowp.y - Screen.height / 2, 0);

        // Both tweens last 0.4 s, and the position tween's finish callback destroys the copy.
        TweenPosition tp = UITweener.Begin<TweenPosition>(coin, 0.4f);
        tp.from = coin.transform.localPosition;
        tp.to = MainGameUICtrl.instance.coinTextPos;

        TweenScale ts = UITweener.Begin<TweenScale>(coin, 0.4f);
        ts.from = Vector3.one * 50;
        ts.to = Vector3.zero;

        tp.AddOnFinished(new EventDelegate(() =>
        {
            Destroy(coin);
        }));
    }

    IEnumerator DestroyWall()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    IEnumerator OilBarrelBoom(Collider other)
    {
        // Distance is measured from the barrel to the player's car whichever car hit it. Damage is
        // 20 for the player and 10 for an AI.
        float distance = Vector3.Distance(transform.position, GameManager.currentCar.transform.position);
        int damage = other.tag.Equals("Car") ? 20 : 10;
        // Because && binds first, player hits always pass and AI hits pass only within 5 units.
        // Damage always lands on the player's car; for example, an AI hitting a barrel 4 units
        // from the player costs the player 10 times damagePassiveBonus HP.
        if (other.tag.Equals("Car") || other.tag.Equals("CarAI") && distance <= 5f)
        {
            if (!GameManager.currentCar.isShield)
            {
                if (other.tag.Equals("Car"))
                {
                    CarCamera.instance.shake = 0.15f;
                    GameAudioManager.PlayBGM("game_item_youtong");
                    GameManager.currentCar.GetComponent<Rigidbody>().velocity *= 0.85f;
                }
                else if (other.tag.Equals("CarAI") && distance <= 5f)
                {
                    CarCamera.instance.shake = 0.1f;
                }
                CarCamera.instance.shakeSwitch = true;

                int oldHp = GameManager.currentCar.curHp;
                // Example: damage 20 with bonus 1.5 gives (int)30, so 30 HP is lost, and the next
                // line clamps HP at 0.
                GameManager.currentCar.curHp -= (int)(damage * GameManager.currentCar.damagePassiveBonus);
                GameManager.currentCar.curHp = GameManager.currentCar.curHp < 0 ? 0 : GameManager.currentCar.curHp;
                GameManager.currentCar.OnHPChange();
                StartCoroutine(MainGameUICtrl.instance.ShowHpLosingAnim());
                MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
                // Energy is based on the HP actually lost after clamping. Losing 20 with
                // energyPassiveBonus 1 gives 20 * 0.5 / 60, about 0.167.
                MainGameUICtrl.instance.ShowGameEnergybar((oldHp - GameManager.currentCar.curHp) * 0.5f *
                    GameManager.currentCar.energyPassiveBonus / 60f);

            }
        }

        // Checked outside the shield branch, so it also runs for shielded or out-of-range hits.
        if (GameManager.currentCar.curHp <= 0)
        {
            StartCoroutine(GameManager.currentCar.CarDestroy());
        }
        EffectManager.ShowOilBoomEffect(gameObject);

        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    IEnumerator DestroyTarget()
    {
        // The first child ParticleSystem's object is hidden at once, and the target stays two more
        // seconds before removal.
        ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
        NGUITools.SetActive(ps.gameObject, false);
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
