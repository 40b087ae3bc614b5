/*
 * Spawns the logo panel without calling Init; EnterGame opens the main menu under UIManager's root
 * and then closes the logo.
 */
using UnityEngine;

public class Logo : GameCtrlBase
{
    public static void OpenLogoPanel(GameObject parent)
    {
        GameObject _obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/LogoUIPanel"));
        _obj.name = "LogoUIPanel";
    }

    public void EnterGame()
    {
        MainMenuUICtrl.OpenMainMenuUICtrl(UIManager.instance.ui);
        Close();
    }
}
