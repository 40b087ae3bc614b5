/*
 * Runs an interface tutorial panel that shows one step object at a time. OpenUIGuidePanel sets the
 * 1-based step index and the callbacks before Init calls ShowTutorial. ShowTutorial shows the step
 * and saves it as playerInfo.uiguide, so the tutorial progress is kept. Click handlers either run
 * the callback and close, or hide the current step and move to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGuideManager : GameCtrlBase {

    public GameObject[] steps;
    private int index;
    private System.Action onClick;

    public static GameObject OpenUIGuidePanel(GameObject _parent, int _index, System.Action _onClick, System.Action _onClose = null) {
        GameObject mGo = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/UIGuidePanel"));
        mGo.name = "UIGuidePanel";
        UIGuideManager mComponent = mGo.GetComponent<UIGuideManager>();
        mComponent.index = _index;
        mComponent.onClick = _onClick;
        mComponent.onClose = _onClose;
        mComponent.Init();
        return mGo;
    }
    protected override void Init() {
        ShowTutorial();
        base.Init();
    }

    public void ShowTutorial() {
        // steps is indexed from zero, while index starts at 1.
        steps[index - 1].SetActive(true);
        UIManager.instance.playerInfo.uiguide = index;
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        // Step 4 is the only step that plays a sound.
        switch (UIManager.instance.playerInfo.uiguide) {
            case 4:
                GameAudioManager.PlayAudio("uitutorial4");
                break;
            default:
                break;
        }
    }
    public void GuideClickEvent() {
        if (onClick != null) {
            onClick();
        }
        Close();
    }
    /// <summary>
    /// The step is hidden through the named reference "step"+index, but shown through the steps
    /// array, so both must refer to the same objects. onClick is cleared after its first use.
    /// </summary>
    public void ClickOpenNext() {
        if (onClick != null) {
            onClick();
        }
        onClick = null;
        this["step" + index].target.gameObject.SetActive(false);
        index += 1;
        ShowTutorial();
    }

    private IEnumerator OpenNextDelay(float time) {
        yield return new WaitForSeconds(time);
        this["step" + index].target.gameObject.SetActive(false);
        index += 1;
        ShowTutorial();
    }

    private IEnumerator DestroyDelay(float time) {
        yield return new WaitForSeconds(time);
        Close();
    }
}
