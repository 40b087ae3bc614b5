/*
 * Positions a chase camera behind a target car each frame and aims it there. The camera's yaw
 * trails the car's yaw through a damped angle lerp. Its height is set straight from the target's
 * height. Three helpers then adjust shared fields from the state of `GameManager.currentCar`:
 * camera roll while turning, looser yaw damping while drifting, and extra height when the car
 * pitches nose-down. `FixedUpdate` adds a decaying random shake to the main camera, which NPC
 * collisions turn on through `instance`. `InitGameCarema` must run first so that `target`,
 * `distance` and `height` come from the selected car.
 */
using UnityEngine;

public class CarCamera : MonoBehaviour {
    /// <summary>
    /// Assigned in `Awake`, so other scripts reach the last-awoken camera through this field.
    /// </summary>
    public static CarCamera instance;
    public Transform target;
    public float distance = 10.0F;
    public float height = 5.0F;
    public float heightDamping = 2.0F;
    public float rotationDamping = 3.0F;
    public float rotationZDamping = 2.5F;
    /// <summary>
    /// Current camera roll in degrees, kept between about -rotationZDamping and +rotationZDamping
    /// and written to the main camera each frame.
    /// </summary>
    private float tempRotationZ;
    /// <summary>
    /// Scales speed before the distance curve; stays 1 unless the car's maxSpeed exceeds 200.
    /// </summary>
    private float speedRate=1;
    private float wantedRotationAngle;
    private float wantedHeight;
    private float currentRotationAngle;
    private float currentHeight;
    private Quaternion currentRotation;
    private int tempSpeed;
    public float shake = 0.5f;
    public bool shakeSwitch;
    private float targetHeight;
    /// <summary>
    /// Base height saved in `InitGameCarema`; `UpdateCameraHeight` eases back to it whenever the
    /// car is not nose-down.
    /// </summary>
    private float tempHeight;
    public float targetDistance;
    private int temp;
    private float maxHeight;

    void Awake() {
        CarCamera.instance = this;
    }

    void LateUpdate() {
        if (target != null) {
            wantedRotationAngle = target.eulerAngles.y;
            wantedHeight = target.position.y + height;

            currentRotationAngle = transform.eulerAngles.y;
            currentHeight = transform.position.y;

            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

            currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // The camera is placed `distance` units behind the target along the damped yaw only,
            // so the car's pitch and roll never swing the camera around.
            transform.position = target.position;
            transform.position -= currentRotation * Vector3.forward * distance;

            transform.position = new Vector3(transform.position.x, wantedHeight, transform.position.z);

            // These run before `LookAt`, so height changes made here take effect on the next
            // frame's position.
            UpdateCemeraRotationZ();
            DynamicCemeraRotationDamping();
            UpdateCameraHeight();

            transform.LookAt(target);

            // Speed is sampled after positioning and is only read by the distance curve below.
            tempSpeed = GameManager.currentCar.tempSpeed;
        }
    }

    void FixedUpdate() {
        if (shakeSwitch) {
            // X jitter spans -shake to +shake, but Y spans -shake to 0, so the camera only dips
            // downward.
            Camera.main.transform.localPosition = new Vector3(Random.Range(0f, shake * 2) - shake, Random.Range(0f, shake * 1) - shake, 0f);

            // Dividing by 1.05 each physics step takes the default 0.5 below 0.05 after 48 steps.
            // The amplitude then resets to 0.5, so callers that want another strength must set
            // `shake` before turning on `shakeSwitch`.
            shake /= 1.05f;

            if (shake < 0.05) {
                shake = 0.5f;
                shakeSwitch = false;
            }
        }
    }

    public void InitGameCarema() {
        target = GameManager.currentCar.onSceneItems[1].Value.target.transform;
        distance = GameManager.stCarInfo.cameradistance;
        height = GameManager.stCarInfo.cameraheight;
        Camera.main.fieldOfView = 75.0f;

        if (GameManager.currentCar.maxSpeed > 200) {
            // Example: a maxSpeed of 250 gives 0.8, which maps top speed to 200, the upper end of
            // the distance curve's range.
            speedRate = 200f / GameManager.currentCar.maxSpeed;
        } else {
            speedRate = 1;
        }

        tempHeight = height;
        // Set from the starting distance plus 0.5 and exposed publicly; nothing in this class
        // reads it.
        targetDistance = distance + 0.5f;
    }

    private void DynamicCemeraHeight() {
        if (GameManager.currentCar.isUpSlope && MainGameUICtrl.speed >= 300) {
            temp = 500 - MainGameUICtrl.speed;
            // Only applies on an up-slope at a displayed speed of 300 or more; any other state
            // pins a height above 0.3 down to 0.3.
            maxHeight = 0.3f + (4 - (temp % 50)) * 0.18f;

            if (height < maxHeight) {
                height += 0.02f;
            }
        } else if (!GameManager.currentCar.isUpSlope || !GameManager.currentCar.isDownSlope) {
            if (height >= 0.3f) {
                height = 0.3f;
            }
        }
    }

    private void DynamicCemeraRotationDamping() {
        if (GameManager.currentCar.isDrift) {
            if (rotationDamping > 2) {
                // While drifting, the yaw lerp rate falls by 2 per second toward 2, so the camera
                // lags the car's heading more. Otherwise it climbs back toward 6.
                rotationDamping -= 2 * Time.deltaTime;
            }
        } else if (!GameManager.currentCar.isDrift) {
            if (rotationDamping < 6) {
                rotationDamping += 2 * Time.deltaTime;
            }
        }
    }

    private void UpdateCemeraRotationZ() {
        if (!GameManager.isGaming) {
            return;
        }

        // Roll moves 2.5 degrees per second, so reaching the default ±2.5 limit takes about a
        // second. The bound is checked before stepping, so the roll can pass the limit by one
        // step.
        if (GameManager.currentCar.isTurningLeft && tempRotationZ >= -rotationZDamping) {
            tempRotationZ -= 2.5f * Time.deltaTime;
        } else if (GameManager.currentCar.isTurningRight && tempRotationZ <= rotationZDamping) {
            tempRotationZ += 2.5f * Time.deltaTime;
        } else if (!GameManager.currentCar.isTurningLeft && !GameManager.currentCar.isTurningRight) {
            // With no turn, the roll decays toward zero and snaps to exactly 0 inside ±0.1, so it
            // cannot oscillate around zero.
            if (tempRotationZ > 0.1f) {
                tempRotationZ -= 2.5f * Time.deltaTime;
            } else if (tempRotationZ < -0.1f) {
                tempRotationZ += 2.5f * Time.deltaTime;
            } else {
                tempRotationZ = 0;
            }
        }

        Camera.main.transform.localEulerAngles = new Vector3(0, 0, tempRotationZ);
    }

    private void UpdateCameraDistanceBySpeed() {
        tempSpeed = (int)(tempSpeed * speedRate);
        if (tempSpeed >= 0 && tempSpeed <= 200) {
            // A cubic fit gives about 2.66 at speed 0 and about 2.92 at 100 (0.68 - 1.91 + 1.492 +
            // 2.66). Speeds outside 0–200 leave the distance unchanged.
            distance = (float)(0.00000068 * Mathf.Pow(tempSpeed, 3) - 0.000191 * Mathf.Pow(tempSpeed, 2) + 0.01492 * tempSpeed + 2.6602188335);
        }
    }

    private void UpdateCameraHeight() {
        if (!GameManager.isGaming) {
            return;
        }

        if (GameManager.currentCar.transform.forward.y <= 0) {
            // Example: forward.y of -0.2 (nose down) raises the target to the base height plus
            // 1.0. Height climbs 0.5 per second until it gets there.
            targetHeight = tempHeight + -GameManager.currentCar.transform.forward.y * 5.0f;
            if (height < targetHeight) {
                height += 0.5f * Time.deltaTime;
            }
        } else {
            targetHeight = tempHeight;
            // The step is taken while the height is at or above the base, so it settles up to one
            // step below it.
            if (height >= targetHeight) {
                height -= 0.5f * Time.deltaTime;
            }
        }
    }
}
