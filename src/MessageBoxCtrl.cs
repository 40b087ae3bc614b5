/*
 * Shows a message box built from the MainMenuUI/MessageBox prefab under the static parent, which
 * must be set before ShowUp. ShowUp writes the text through the registered scene items, hides the
 * cancel button when no cancel callback is given, then calls Init. Ok and Cancel close the box
 * before running their callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 消息框: 显示一段文字, 确定按钮 (可改文字) 与可选的取消按钮.
/// </summary>
public class MessageBoxCtrl : GameCtrlBase
{
    public static GameObject parent;

    private Action onOk;
    private Action onCancel;

    public static GameObject ShowUp(string text, Action _onOk = null, Action _onCancel = null)
    {
        // Passing null keeps the prefab's button label.
        return ShowUp(text, null, _onOk, _onCancel);
    }

    public static GameObject ShowUp(string text, string buttonText, Action _onOk, Action _onCancel = null)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MessageBox"));
        go.name = "MessageBox";
        MessageBoxCtrl box = go.GetComponent<MessageBoxCtrl>();
        box.onOk = _onOk;
        box.onCancel = _onCancel;
        box["text"].Set(text);
        if (buttonText != null)
        {
            box["oktext"].Set(buttonText);
        }
        box["cancel"].target.gameObject.SetActive(_onCancel != null);
        box.Init();
        return go;
    }

    public void Ok()
    {
        // Closing first runs onClose and schedules destruction, so the callback can open another
        // box.
        Close();
        if (onOk != null)
        {
            onOk();
        }
    }

    public void Cancel()
    {
        Close();
        if (onCancel != null)
        {
            onCancel();
        }
    }
}
