/*
 * On waking, stores its direct children in sibling order as the spawn points and exposes itself
 * through the static instance.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 出生点: 0 为玩家, 之后为对手.
/// </summary>
public class SpawnPointManager : MonoBehaviour
{
    public static SpawnPointManager instance;

    public Transform[] spawnPoints;

    void Awake()
    {
        instance = this;
        spawnPoints = transform.Cast<Transform>().ToArray();
    }
}
