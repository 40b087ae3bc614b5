using UnityEngine.SceneManagement;

/// <summary>
/// 切换场景: 先设置 LoadingSceneName, 再进入.
/// </summary>
public static class Loading
{
    public static string LoadingSceneName;

    public static void EnterLoadingScene()
    {
        SceneManager.LoadScene(LoadingSceneName);
    }
}
