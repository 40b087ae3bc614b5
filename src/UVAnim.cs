/*
 * Steps the main texture offset through a countX by countY frame grid at scrollSpeed frames per
 * second. Each frame moves X by 1/countX, and each full row moves Y down by 1/countY.
 */
using UnityEngine;

public class UVAnim : MonoBehaviour {
	
	public int scrollSpeed = 50;
	
	private float offsetX = 0;
	private float offsetY = 0;
	
	public int countX = 1;
	public int countY = 1;
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{		
		float speedValue = Mathf.Floor(Time.time * scrollSpeed);
		offsetX = speedValue / countX;
		offsetY = -((speedValue - speedValue % countX) / countY / countX);
		
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(offsetX,offsetY));
		if(offsetX > 100 || offsetX < -100) offsetX = 0;
		if(offsetY > 100 || offsetY < -100) offsetY = 0;
	}
	
}
