/*
 * Offers another follow camera with the same damped-yaw scheme as `CarCamera`. It adds a
 * configurable angle offset around the target, and its height follows the target's height through
 * a damped lerp instead of snapping to it. All tuning lives in two serializable settings groups.
 * `InitGameCarema` caps the frame rate and takes its target from the current car. `LateUpdate`
 * then keeps a cached target and drives `ProcessCameraAction` each frame.
 */
using UnityEngine;

/** 
	Attach this to a camera and specify a target and this camera will follow the target at the specified distance/height
*/
public class CarCameraBackup : MonoBehaviour {
        /// <summary>
        /// Assigned in `Awake`, so the last instance to awake is the one exposed here.
        /// </summary>
        public static CarCameraBackup instance;
        public Transform target;

        /// <summary>
        /// Holds the last non-null target. `LateUpdate` copies `target` here only when `target` is
        /// set, so a later null does not clear it. `ProcessCameraAction` still checks `target`
        /// itself and does nothing while it is null.
        /// </summary>
        private Transform target_cache;

        [System.Serializable]
        public class OutsideCameraSettings {
            public float CameraAngle = 0; //Quick explanation: Basiccaly the angle around the target that the camera rotates to if you mouse angle = default, forward so 90 = right, -90 = left 180 = backwards etc.
            public float Distance = 9;  //the distance that the camera will stay behind the target
            public float Height = 3;    //the height the camera stays from target
            public float HeightDamping = 3.5f; //this controls how smooth or sharp the camera follows the target when moving up or down slopes etc. And even the use of terrain.
            public float RotationDamping = 2; //how quick or slow the camera will update changes the targets rotation for example when a vehical is turning.
        }

        [System.Serializable]
        public class DynamicFoVSettings { 
            /// <summary>
            /// Along with the speed and FoV limits below, this is only stored in this class; no
            /// code here changes the field of view.
            /// </summary>
            public AnimationCurve ActionFovEffectCurve;
            public bool Enabled = true;
            public float StartSpeed = 20;
            public float MaxSpeed = 250;
            public float MinFov = 60;
            public float MaxFov = 70;
        }

        public OutsideCameraSettings GameCameraSettings;
        public DynamicFoVSettings DynamicFOVSettings;

        public int LockFPSTo = 30;

        void Awake()
        {
            CarCameraBackup.instance = this;
        }

        public void InitGameCarema()
        {
            // A value of 0 or below leaves the platform's frame rate setting untouched.
            if (LockFPSTo > 0)
            { 
                Application.targetFrameRate = LockFPSTo;
            }

            // Uses the same on-scene item slot as `CarCamera.InitGameCarema`, so both cameras aim
            // at the same point on the car.
            target = GameManager.currentCar.onSceneItems[1].Value.target.transform;
            
        }

        void LateUpdate()
        {
            if(target_cache != target && target != null)
            {
                target_cache = target;
            }

            if (target_cache != null)
            {
                ProcessCameraAction();
            }
        }

        void ProcessCameraAction()
        {
            
            if (target != null)
            {
                //setup the wanted rotation angle
                float wantedAngle = target.eulerAngles.y + GameCameraSettings.CameraAngle;

                //get our wanted height
                float wantedHeight = target.position.y + GameCameraSettings.Height;

                //get our current angle and height
                float curAngle = transform.eulerAngles.y;
                float curHeight = transform.position.y;

                //lerp our angle
                curAngle = Mathf.LerpAngle(curAngle, wantedAngle, GameCameraSettings.RotationDamping * Time.deltaTime);

                //interp our height
                curHeight = Mathf.Lerp(curHeight, wantedHeight, GameCameraSettings.HeightDamping * Time.deltaTime);


                Quaternion currentCameraRotation = Quaternion.Euler(0, curAngle, 0);//store our current rotation in a quaternion.

                //move our stuff
                Vector3 moveMe = target.position;//define our new position as the target position

                // The offset is built from yaw only; the y value it produces is then overwritten
                // by the damped height.
                moveMe -= currentCameraRotation * Vector3.forward * GameCameraSettings.Distance; //ad our distance from target to our new target position.

                //assing our y height
                moveMe.y = curHeight;

                //move to our target position
                transform.position = moveMe;

                //apply our rotation to target
                transform.LookAt(target);
            }
        }

}
