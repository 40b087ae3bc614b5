/*
 * Sets up each scene from code at run time. At startup it registers the four scene names and
 * subscribes to sceneLoaded; on each load it builds that scene's root objects. Start hands off
 * through Loading to UIGame, and Loading gets a Loading component that loads the target. UIGame
 * gets the UI root, and MainGame gets the camera rig and the GameManager with its race and effect
 * managers. Root creates a controller plus one child per item name, registering each child's
 * Transform under that name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 启动: 给出场景列表, 并在每个场景载入时建立它的根对象.
/// </summary>
public static class GameStart
{
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        BuildSettings.scenes.AddRange(new string[] { "Start", "UIGame", "Loading", "MainGame" });
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        switch (scene.name)
        {
            case "Start":
                // Loading's Start reads LoadingSceneName, so it is set before the Loading scene is
                // entered.
                Loading.LoadingSceneName = "UIGame";
                Loading.EnterLoadingScene();
                break;
            case "Loading":
                new GameObject("Loading").AddComponent<Loading>();
                break;
            case "UIGame":
                // Only a UIGame load with no PurchaseManager instance creates these two objects.
                if (PurchaseManager.instance == null)
                {
                    new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
                    new GameObject("ScreenAdapt").AddComponent<ScreenAdapt>();
                }
                UIManager uiManager = Root<UIManager>("UIRoot", "2DUI", "3DUI");
                uiManager.ui = uiManager["2DUI"].target.gameObject;
                uiManager.ui.layer = LayerMask.NameToLayer("UI");
                break;
            case "MainGame":
                GameObject cameraRig = new GameObject("CarCamera");
                cameraRig.AddComponent<CarCamera>();
                GameObject mainCamera = new GameObject("MainCamera");
                mainCamera.tag = "MainCamera";
                // Parented under the rig so the camera follows the rig's transform.
                mainCamera.transform.parent = cameraRig.transform;
                mainCamera.AddComponent<Camera>();
                mainCamera.AddComponent<ImageEffect_RadialBlur>();
                mainCamera.AddComponent<CameraEffect>();
                GameManager gameManager = Root<GameManager>("GameManager", "uiroot", "sceneroot", "carroot", "minimaproot", "audioroot");
                //界面相机: 金币动画用它换算屏幕位置
                gameManager["uiroot"].target.gameObject.AddComponent<Camera>();
                gameManager["uiroot"].target.gameObject.layer = LayerMask.NameToLayer("UI");
                gameManager.gameObject.AddComponent<RaceManager>();
                gameManager.gameObject.AddComponent<EffectManager>();
                break;
        }
    }

    //根对象及其登记的子对象
    static T Root<T>(string name, params string[] items) where T : GameCtrlBase
    {
        // AddComponent runs Awake before the items are added, so T's Awake sees an empty
        // onSceneItems.
        T ctrl = new GameObject(name).AddComponent<T>();
        foreach (string item in items)
        {
            GameObject child = new GameObject(item);
            child.transform.parent = ctrl.transform;
            // The SceneItem targets the child's Transform with no member, so callers use
            // target.gameObject rather than Set.
            ctrl.onSceneItems.Add(new SceneItemEntry { Key = item, Value = new SceneItem { target = child.transform } });
        }
        return ctrl;
    }
}
