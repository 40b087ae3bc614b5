/*
 * Spawns an NPC car under the game manager's car root and gives it a route made from the children
 * of the node named by the route index.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCSpawnManager : GameCtrlBase
{
	public static NPCSpawnManager instance;

	void Awake() {
		instance = this;
	}

	List<Transform> GetWayPoints(int index) {
		// GetComponentsInChildren also returns the root's own Transform, so the check below drops
		// it and keeps only the waypoints.
		Transform[] points = this [index.ToString ()].target.GetComponentsInChildren<Transform> ();
		List<Transform> wayPoints = new List<Transform> ();
		for (int i = 0; i < points.Length; i++) {
			if (points [i] != this [index.ToString ()].target.transform)
				wayPoints.Add (points [i]);
		}

		return wayPoints;
	}

	public void InitNPCCar(int index, int id) {
		GameObject npc = Tools.LoadDataObject (GameManager.instance ["carroot"].target.gameObject, DataType.Car, "CarNPC999");
		npc.name = "CarNPC";
		List<Transform> transforms = GetWayPoints (index);
		npc.GetComponent<CarNPCCtrl> ().enabled = true;
		npc.GetComponent<CarNPCCtrl> ().InitCar (id, transforms, false);
		// The scale is applied after InitCar has received the waypoints.
		npc.transform.localScale = Vector3.one * 2.1f;
	}
}
