/*
 * Adds a glass UI prefab under a parent, registers it in MainGameUICtrl.glasses, and places it
 * randomly before base initialisation.
 */
using UnityEngine;

public class GlassCtrl : GameCtrlBase
{

	public static GameObject OpenGlassCtrl(GameObject _parent) {
		GameObject glassGO = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/Glass"));
		glassGO.name = "GlassCtrl";

		GlassCtrl glassCtrl = glassGO.GetComponent<GlassCtrl>();

		MainGameUICtrl.glasses.Add(glassCtrl);

		glassCtrl.Init();

		return glassGO;
	}

	protected override void Init() {
		//负:到左边位置 正:到右面位置
		int x = Random.Range(0, 2);

		// The integer Range excludes its upper bound, so x is 0 or 1. A value of 0 picks the left
		// band from -640 to -450, and 1 picks the right band from 450 to 640.
		if(x == 0) {
			transform.localPosition = new Vector3(Random.Range(-640f, -450f), Random.Range(-320f, 320f), 0f);
		} else {
			transform.localPosition = new Vector3(Random.Range(450f, 640f), Random.Range(-320f, 320f), 0f);
		}
		transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0f, 360f)) ;
		transform.localScale = Vector3.one * Random.Range(1f, 1.5f);

		base.Init();
	}

	public void OnClose() {
		this["bg"].Set(true);
	}


}
