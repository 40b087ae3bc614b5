/*
 * Classifies the screen's width-to-height ratio once at startup into one of four aspect buckets,
 * stored in a static field for other code to read.
 */
using UnityEngine;

public class ScreenAdapt : MonoBehaviour {
	public static ScreenRate screenRate;
	public enum ScreenRate{
		sixteen_nine, sixteen_ten, three_two, four_three
	}
	private float rateOffset = 0.1f;
	// Use this for initialization
	void Awake(){
		DontDestroyOnLoad (this);
		ScreenInfo ();
	}


	private void ScreenInfo(){
		float screenRatio = (float)Screen.width / Screen.height;
		Debug.Log (screenRatio);
		// Buckets are checked in order, each ±0.1 wide: 1.5 misses 4:3 and becomes three_two,
		// while 16:9 at about 1.78 matches none and defaults to sixteen_nine.
		if (screenRatio >= ((4.0f/3.0f) - rateOffset) && screenRatio <= ((4.0f/3.0f) + rateOffset))
			screenRate = ScreenRate.four_three;
		else if (screenRatio >= ((3.0f/2.0f) - rateOffset) && screenRatio <= ((3.0f/2.0f) + rateOffset))
			screenRate = ScreenRate.three_two;
		else if (screenRatio >= ((16.0f/10.0f) - rateOffset) && screenRatio <= ((16.0f/10.0f) + rateOffset))
			screenRate = ScreenRate.sixteen_ten;
		else screenRate = ScreenRate.sixteen_nine;
		Debug.Log (screenRate);
	}

}
