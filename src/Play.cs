/*
 * Loads the track prefab for a map id under the scene root, keeps the map record, and sets whether
 * the finish node is shown.
 */
using UnityEngine;

public class Play : GameCtrlBase
{
	StMapInfo stMap;

	public static Play OpenPlay(GameObject _parent, StMapInfo _stMap) {
		GameObject playGO = NGUITools.AddChild(_parent, Resources.Load<GameObject>("Scene/Play/Play"+_stMap.id));
		playGO.name = "Play";

		Play play = playGO.GetComponent<Play>();
		play.stMap = _stMap;

		play.Init();

		return play;
	}

	protected override void Init() {

		InitFinish();

		base.Init();
	}

	void InitFinish() {
		// In knockout mode the finish node keeps its prefab state. Otherwise it shows only on
		// single-lap maps until RaceManager enables it on the last lap.
		if (GameManager.gameType != GameManager.GameType.KnockOut) {
			if (stMap.laps == 1) {
				FinishControl (true);
			}else {
				FinishControl (false);
			}
		}
	}

	public void FinishControl(bool active) {

		this ["finish"].target.gameObject.SetActive (active);
	}
}
