/*
 * Fills a scene container with item prefabs at startup, choosing which kind by the container's
 * GameObject name; every descendant transform becomes a spawn point. The fields are static and
 * shared across containers. instance holds whichever container started last, coinNum counts
 * spawned coins, and adsorbDistance is the magnet radius SceneItemCtrl coins read.
 */
using UnityEngine;

public class SceneItemManager : GameCtrlBase
{
    public static SceneItemManager instance;
    public static int id;

    public static int coinNum;
    public static float adsorbDistance = 2f;


    // Use this for initialization
    void Start()
    {
        instance = this;

        // Statics outlive scene reloads, so the radius is reset to 2 on every Start.
        adsorbDistance = 2f;

        switch (this.name)
        {
            case ("Coins"):
                // Only the Coins container resets the counter before spawning.
                coinNum = 0;
                InitSceneCoins();
                break;
            case ("SpeedUpZones"):
                break;
            case ("YouTongs"):
                InitSceneBarrels();
                break;
            case ("Targets"):
                InitSceneTargets();
                break;
            case ("Npcs"):
                InitSceneStaticNPC();
                break;

        }

    }

    void InitSceneCoins()
    {
        // The array includes the container itself, which the check below skips, plus nested
        // descendants. It is gathered before spawning, so new coins do not become spawn points.
        Transform[] tfs = GetComponentsInChildren<Transform>();
        foreach (Transform tf in tfs)
        {
            if (tf != transform)
            {
                GameObject coin = NGUITools.AddChild(tf.gameObject,
                    Resources.Load<GameObject>("Scene/Items/Coin"));
                // Each coin is raised 0.75 above its point and scaled to 0.75.
                coin.transform.localPosition = new Vector3(coin.transform.localPosition.x,
                    coin.transform.localPosition.y + 0.75f, coin.transform.localPosition.z);
                coin.transform.localScale = Vector3.one * 0.75f;

                coinNum++;
            }
        }
    }
    void InitSceneSpeedUpZones()
    {
        Transform[] tfs = GetComponentsInChildren<Transform>();
        foreach (Transform tf in tfs)
        {
            if (tf != transform)
            {
                NGUITools.AddChild(tf.gameObject,
                    Resources.Load<GameObject>("Scene/Items/SpeedUpZone"));
            }
        }
    }

    void InitSceneBarrels()
    {
        Transform[] tfs = GetComponentsInChildren<Transform>();
        foreach (Transform tf in tfs)
        {
            if (tf != transform)
            {
                NGUITools.AddChild(tf.gameObject,
                    Resources.Load<GameObject>("Scene/Items/OilBarrel"));
            }
        }
    }

    void InitSceneTargets()
    {
        Transform[] tfs = GetComponentsInChildren<Transform>();
        foreach (Transform tf in tfs)
        {
            if (tf != transform)
            {
                GameObject target = NGUITools.AddChild(tf.gameObject,
                    Resources.Load<GameObject>("Scene/Items/Target"));
                target.transform.localScale = Vector3.one * 0.5f;
            }
        }
    }

    void InitSceneStaticNPC()
    {
        Transform[] tfs = GetComponentsInChildren<Transform>();
        foreach (Transform tf in tfs)
        {
            if (tf != transform)
            {
                // Each point gets a "CarNPC999" car, renamed "CarNPC", whose controller is enabled
                // and initialised with the static id and which is scaled to 2.1.
                GameObject npcCar = Tools.LoadDataObject(tf.gameObject, DataType.Car, "CarNPC999");
                npcCar.name = "CarNPC";
                npcCar.GetComponent<CarNPCCtrl>().enabled = true;
                npcCar.GetComponent<CarNPCCtrl>().InitCar(id, null, true);
                npcCar.transform.localScale = Vector3.one * 2.1f;
            }
        }
    }
}
