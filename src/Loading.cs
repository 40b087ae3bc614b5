using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 切换场景: 设置 LoadingSceneName 后进入 Loading 场景, 再由它载入目标场景.
/// </summary>
public class Loading : MonoBehaviour
{
    public static string LoadingSceneName;

    public static void EnterLoadingScene()
    {
        SceneManager.LoadScene("Loading");
    }

    void Start()
    {
        SceneManager.LoadScene(LoadingSceneName);
    }
}
