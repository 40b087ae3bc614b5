/*
 * Spawns a flash effect under a parent and sets its path and size. Init puts the start point at
 * -distance on x, the end point at +distance for center and left or at the origin for right, and
 * applies a uniform scale. A center flash with distance 120 runs from -120 to 120.
 */
using UnityEngine;

public class FlashCtrl : GameCtrlBase
{
    public enum FlashType
    {
        left,
        right,
        center
    }

    private float distance;
    private float scale;
    private FlashType flashtype;

    public static GameObject OpenFlash(GameObject parent, float _distance,float _scale, FlashType _flashtype)
    {
        GameObject _obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/Flash"));
        _obj.name = "flash";
        FlashCtrl _script = _obj.GetComponent<FlashCtrl>();
        _script.distance = _distance;
        _script.scale = _scale;
        _script.flashtype = _flashtype;
        _script.Init();
        return _obj;
    }

    protected override void Init()
    {
        this["from"].Set(new Vector3(-distance, 0, 0));

        if (flashtype == FlashType.center)
        {
            this["to"].Set(new Vector3(distance, 0, 0));
        }
        else if (flashtype == FlashType.left)
        {
            this["to"].Set(new Vector3(distance, 0, 0));
        }
        else if (flashtype == FlashType.right)
        {
            this["to"].Set(new Vector3(0, 0, 0));
        }
        this["scale"].Set(Vector3.one * scale);

        base.Init();
    }
}
