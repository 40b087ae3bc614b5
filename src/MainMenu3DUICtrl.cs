/*
 * Controls the 3D main-menu view and its camera. instance is set in Awake, since the static opener
 * never calls Init. Opening restores the camera pose saved on MainMenuUICtrl.instance, which must
 * exist. Closing hides the view and puts the camera back at a fixed pose.
 */
using UnityEngine;

public class MainMenu3DUICtrl : GameCtrlBase
{
    public static MainMenu3DUICtrl instance;
    public RotateTarget rotateCamera;

    void Awake()
    {
        instance = this;
    }

    public static GameObject OpenMainMenu3DUICtrl(GameObject parent)
    {
        GameObject _obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MainMenu3DUIPanel"));
        _obj.name = "MainMenu3DUIPanel";
        return _obj;
    }

    public void OpenMainMenu3DUICtrl()
    {
        gameObject.SetActive(true);
        UIManager.PanelTweenPosition(this["Camera3D"].target.gameObject, 0.2f, new Vector3(-6.3f, 0.6f, -2.6f), MainMenuUICtrl.instance.lastPos);
        this["Camera3D"].target.transform.localEulerAngles = MainMenuUICtrl.instance.lastRot;
        this["Camera3D"].target.GetComponent<Camera>().fieldOfView = MainMenuUICtrl.instance.lastFOV;
    }

    public void CloseMainMenu3DUICtrl()
    {
        gameObject.SetActive(false);
        this["Camera3D"].target.transform.localPosition = new Vector3(-5.54f, 1.09f, 3.2f);
        this["Camera3D"].target.transform.localEulerAngles = new Vector3(-0.60009f, -88.9199f, -5.37106f);
    }

    public void OpenCamera3DCtrl()
    {
        rotateCamera.InitTarget();
    }

    public void CloseCamera3DCtrl()
    {
        // Only hides the main menu's "3dback" object; the camera is not changed.
        MainMenuUICtrl.instance["3dback"].target.gameObject.SetActive(false);
    }
}
