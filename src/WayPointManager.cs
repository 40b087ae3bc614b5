/*
 * On waking, gathers every Transform below this object, including inactive ones and grandchildren,
 * and orders them by name read as an integer. The result is kept as both a list and an array.
 * GetClosestWP picks the nearest point from any given set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 赛道路点: 子对象按名字 (1..n) 排序.
/// </summary>
public class WayPointManager : MonoBehaviour
{
    public static WayPointManager instance;

    public List<Transform> wayPoints = new List<Transform>();
    public Transform[] wayPointArray;

    void Awake()
    {
        instance = this;
        // Every descendant's name must parse as an int, or int.Parse throws. Numeric ordering puts
        // "10" after "2".
        wayPoints = GetComponentsInChildren<Transform>(true).Where(t => t != transform).OrderBy(t => int.Parse(t.name)).ToList();
        wayPointArray = wayPoints.ToArray();
    }

    //离某位置最近的点
    public Transform GetClosestWP(Transform[] points, Vector3 position)
    {
        // An empty array throws from First. On equal distances the earlier point wins, since
        // OrderBy is stable.
        return points.OrderBy(p => Vector3.Distance(p.position, position)).First();
    }
}
