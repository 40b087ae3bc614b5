/*
 * Lets a touch drag orbit this object around a target transform, with the spin easing out after
 * the finger lifts. Update acts only while a target is set and the last UI ray hit a collider
 * named carBoxCollider. Horizontal drag spins around the target's up axis; vertical drag tilts
 * around this object's right axis, limited by the pitch bounds. Start also enables the gyroscope
 * on devices that have one.
 */
using UnityEngine;

public class RotateTarget : MonoBehaviour {
	public Transform rotTarget;

	private float currentXSpeed = 0.0f;
	private float currentYSpeed = 0.0f;

	public float yMinLimit = 10f;
	public float yMaxLimit = 80f;

	public float rotSpeed = 20.0f;
	public float rotSpeedFactor = 0.95f;

	void Start () {

		CheckGyroscope ();
	}

	public void InitTarget(){
		MainMenuUICtrl.instance ["3dback"].target.gameObject.SetActive (true);
	}

	void Update () {
		if (!rotTarget)
			return;
		if (UICamera.lastHit.collider == null || !UICamera.lastHit.collider.name.Equals("carBoxCollider"))
			return;

		if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			// Speed eases toward the drag delta per second instead of jumping to it, which keeps
			// motion smooth. Vertical speed is halved and inverted.
			currentXSpeed = Mathf.Lerp (currentXSpeed, rotSpeed * Input.GetTouch (0).deltaPosition.x / 
				Time.deltaTime, 0.5f * Time.deltaTime);
			currentYSpeed = Mathf.Lerp (currentYSpeed, -rotSpeed * 0.5f * Input.GetTouch (0).deltaPosition.y/
				Time.deltaTime, 0.5f * Time.deltaTime);
			// At a pitch limit, vertical speed is zeroed only when the drag would push further
			// past it, so dragging back out still works.
			if (transform.localEulerAngles.x <= yMinLimit && Input.GetTouch(0).deltaPosition.y >= 0) {
				currentYSpeed = 0;
			} else if (transform.localEulerAngles.x >= yMaxLimit) {
				if(Input.GetTouch(0).deltaPosition.y <= 0){
					currentYSpeed = 0;
				}
			}
		} else {
			// With no drag, each speed closes about deltaTime of its gap to zero per frame.
			currentXSpeed = Mathf.Lerp (currentXSpeed, 0, 1 * Time.deltaTime);
			currentYSpeed = Mathf.Lerp (currentYSpeed, 0, 1 * Time.deltaTime);

			if (transform.localEulerAngles.x <= yMinLimit) {
				currentYSpeed = 0;
			}else if(transform.localEulerAngles.x >= yMaxLimit){
				currentYSpeed = 0;
			}
		}
		//针对旋转模型
		transform.RotateAround (rotTarget.transform.position, rotTarget.transform.up, Time.deltaTime * currentXSpeed);
		transform.RotateAround (rotTarget.transform.position,transform.right, Time.deltaTime * currentYSpeed);

	}


	bool isSupport;
	Gyroscope gyroscope;
	void CheckGyroscope(){
		isSupport = SystemInfo.supportsGyroscope;
		if (isSupport) {			
			gyroscope = Input.gyro;
			gyroscope.enabled = true;
			gyroscope.updateInterval = 0.1f;
		}
	}

	void GyroscopeControl(){
		if (isSupport) {
			MainMenu3DUICtrl.instance ["gyroscope"].Set(gyroscope.attitude * new Quaternion(0, 0, 1, 0));
			Debug.Log (gyroscope.attitude * new Quaternion (0, 0, 1, 0));
		}
	}
}
