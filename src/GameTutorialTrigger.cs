/*
 * Opens the next tutorial step when a collider tagged Car enters during a race while the saved
 * gameguide step is below 7.
 */
using UnityEngine;

/// <summary>
/// 新手赛道上的教学点: 玩家车驶入时打开下一步教学 (教学未完成时).
/// </summary>
public class GameTutorialTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Car") && GameManager.isGaming && GameManager.playerInfo.gameguide < 7)
        {
            MainGameUICtrl.instance.ShowTutorials();
        }
    }
}
