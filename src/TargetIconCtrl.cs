/*
 * Minimap marker for one car. Init picks the texture, height and size depending on whether the car
 * is the current player car. LateUpdate copies the car's local position and yaw each frame until
 * the car is dead, after which the marker stays where it was.
 */
using UnityEngine;

public class TargetIconCtrl:GameCtrlBase
{
    private CarBase car;
    public static TargetIconCtrl OpenTargetIcon(GameObject parent, CarBase _car)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MiniMap/Target"));
        go.name = "Target";
        TargetIconCtrl _targetCtrl = go.GetComponent<TargetIconCtrl>();
        _targetCtrl.car = _car;
        _targetCtrl.Init();
        return _targetCtrl;
    }
    protected override void Init()
    {
        // The player icon sits at height 500, above the other cars' icons at 450. Map 9 shrinks
        // both icons to scales of 30 and 24 instead of 150.
        if (car == GameManager.currentCar)
        {
            this["icon"].target.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>("MiniMap/Map_car1");
            if (GameManager.stMapInfo.st_id != 9)
            {
                this["icon"].target.transform.localPosition = new Vector3(0, 500, 0);
                this["icon"].target.transform.localScale = new Vector3(150, 150, 0);
            }
            else
            {
                this["icon"].target.transform.localPosition = new Vector3(0, 500, 0);
                this["icon"].target.transform.localScale = new Vector3(30,30, 0);
            }
        }
        else
        {
            this["icon"].target.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>("MiniMap/Map_car2");
            if (GameManager.stMapInfo.st_id != 9)
            {
                this["icon"].target.transform.localPosition = new Vector3(0, 450, 0);
                this["icon"].target.transform.localScale = new Vector3(150, 150, 0);
            }
            else
            {
                this["icon"].target.transform.localPosition = new Vector3(0, 450, 0);
                this["icon"].target.transform.localScale = new Vector3(24, 24, 0);
            }
        }
        base.Init();
    }
    /// <summary>
    /// LateUpdate runs after all Update calls of the frame, so the marker copies the car's position
    /// after its own Update has run.
    /// </summary>
    void LateUpdate()
    {
        if (!car.isDead)
        {
            this.transform.localPosition = car.transform.localPosition;
            this.transform.localEulerAngles = new Vector3(0, car.transform.localEulerAngles.y, 0);
        }
    }
}
