/*
 * Runs the role-selection panel, highlighting the player's saved role on open. Each selection
 * enlarges the chosen portrait, shrinks the previous one, saves the new role id and loads that
 * role's data into the main menu. When the guide flag is 1, a guide step auto-selects role 2 and
 * then leads to the confirm step. Confirming hides this panel and opens the map panel, and this
 * panel reappears when the map closes.
 */
using UnityEngine;
using System;

public class SelectRoleUICtrl : GameCtrlBase 
{
	int roleId;
    public static GameObject OpenSelectRoleUICtrl(GameObject parent, Action onClose)
    {
        GameObject go = NGUITools.AddChild(parent, (GameObject)Resources.Load("MainRoleUI/RoleUIpanel"));
        go.name = "RoleUIPanel";

		SelectRoleUICtrl ctrl = go.GetComponent<SelectRoleUICtrl>();
        ctrl.onClose = onClose;
        ctrl.Init();

        return go;
    }


    protected override void Init()
    {
		SelectRoleMan(UIManager.instance.playerInfo.roleid.ToString());
		if (UIManager.instance.playerInfo.uiguide==1) {
			UIGuideManager.OpenUIGuidePanel(UIManager.instance.ui,2,delegate() {
					SelectRoleMan("2");
					UIGuideManager.OpenUIGuidePanel(UIManager.instance.ui,3,ConfirmRoleMan);
				});
		}

        base.Init();
    }

	public void SelectRoleMan(string name)
	{
		GameAudioManager.PlayAudio ("ui_select_map");
		// roleId starts at 0, meaning nothing is highlighted, so the first call skips the shrink.
		// Choosing the current role again only plays the sound.
		if(roleId!=int.Parse(name)){
			if(roleId!=0)
				UIManager.PanelTweenScale(this[string.Format("role{0}",roleId)].target.gameObject,0.1f,new Vector3(0.9f,0.9f,1),new Vector3(0.8f,0.8f,1));

			roleId = int.Parse(name);
			UIManager.PanelTweenScale(this[string.Format("role{0}",roleId)].target.gameObject,0.1f,new Vector3(0.8f,0.8f,1),new Vector3(0.9f,0.9f,1));
			UIManager.instance.playerInfo.roleid = roleId;
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

			MainMenuUICtrl.instance.roleInfo = LocalDataService.GetStRoleById(roleId);
			MainMenuUICtrl.instance.hasRoleInfo = LocalDataService.GetDyRoleById(roleId);
			GameAudioManager.PlayAudio ("uirole"+roleId);
		}

	}

	public void ConfirmRoleMan()
	{
		GameAudioManager.PlayAudio ("ui_button");
		NGUITools.SetActive (gameObject, false);
		MainMapUICtrl.OpenMainMapUICtrl (UIManager.instance.ui, delegate() {
			GameAudioManager.PlayAudio ("ui_back");
			NGUITools.SetActive (gameObject, true);
		});
	}

} 
