/*
 * Moves this object straight up (Top) or down (Bottom) by a distance set from
 * ScreenAdapt.screenRate: three_two gives 65, four_three 120 and sixteen_nine 0. X and z are reset
 * to 0.
 */
using UnityEngine;

public class UIScreenAdapt : MonoBehaviour {
	
	private float offset = 0;
	
	public enum Position{
		Top = 0,
		Bottom = 1	
	}
	
	public Position pos;
	
	void Awake()
	{
		Adapt();
	}
	
	public void Adapt()
	{
		
		switch (ScreenAdapt.screenRate) {
			case ScreenAdapt.ScreenRate.three_two:
				offset = 65;
				break;
			case ScreenAdapt.ScreenRate.four_three:
				offset = 120;
				break;
			case ScreenAdapt.ScreenRate.sixteen_nine:
				offset = 0;
				break;
		}
		if (pos == Position.Top) {
			this.transform.localPosition = new Vector3 (0, offset, 0);
		} else {
			this.transform.localPosition = new Vector3 (0, -offset, 0);
		}
	}
}
