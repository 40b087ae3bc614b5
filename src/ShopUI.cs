/*
 * Runs the shop panel, where a string index from the UI picks one of nine offers. Money offers go
 * through PurchaseManager and credit diamonds, gold or stamina only in its completion callback.
 * That callback also saves player info, shows a message and, once the message closes, advances
 * achievement 24 unless the achievement box is already showing. Diamond offers check the balance
 * first and exchange on the spot. Each successful path saves the player and refreshes the three
 * balance labels.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShopUI : GameCtrlBase
{
    static Dictionary<string, int> fp;
    /// <summary>
    /// 打开购买界面
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="onClose"></param>
    public static GameObject OpenShoppUICtrl(GameObject parent, Action onClose)
    {
        GameObject go = NGUITools.AddChild(parent, (GameObject)Resources.Load("MainMenuUI/ShoppingUI"));
        go.name = "ShopUI";

        ShopUI ctrl = go.GetComponent<ShopUI>();
        ctrl.onClose = onClose;
        ctrl.Init();

        return go;
    }

    /// <summary>
    /// Fills the balance labels on open so they match the stored player info.
    /// </summary>
    protected override void Init()
    {
        UpdateUIFortuneInfo();
        base.Init();
    }

    /// <summary>
    /// Expects "1" to "9"; any other value falls through every branch and does nothing.
    /// </summary>
    public void Purchase(string index)
    {
        #region 00买60钻石
        if (index == "1")
        {//00买60钻石
            // The credit happens only inside the callback, so balances change only when
            // PurchaseManager invokes it.
            PurchaseManager.Purchase("60钻石", "6.00", delegate()
            {

				UIManager.instance.playerInfo.diamond +=  60;

				LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

                // Achievement 24 is advanced only after the message closes and only when no
                // achievement box is already shown.
                MessageBoxCtrl.ShowUp("获得60钻石!",delegate() { 
					if(!AchievementBox.isShow){
						AchievementManager.UpdateAchievementState(24,1);
						AchievementManager.OpenAchievementBox();
					}

				});

                UpdateUIFortuneInfo();
            });
        }
        #endregion
        #region 01买150钻石
        else if (index == "2")//01买150钻石
        {
            PurchaseManager.Purchase("150钻石", "12.00", delegate()
            {
				UIManager.instance.playerInfo.diamond += 150;
				LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

				MessageBoxCtrl.ShowUp("获得150钻石!",delegate() { 
					if(!AchievementBox.isShow){
						AchievementManager.UpdateAchievementState(24,1);
						AchievementManager.OpenAchievementBox();
					}
				});
                UpdateUIFortuneInfo();
            });
        }
        #endregion
        #region 02买500钻石
        else if (index == "3")//02买500钻石
        {
            PurchaseManager.Purchase("500钻石", "30.00", delegate()
            {
                UIManager.instance.playerInfo.diamond += 500;

				LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

				MessageBoxCtrl.ShowUp("获得500钻石!",delegate() { 
					if(!AchievementBox.isShow){
						AchievementManager.UpdateAchievementState(24,1);
						AchievementManager.OpenAchievementBox();
					}
				});
                UpdateUIFortuneInfo();
            });
        }
        #endregion
        #region 10钻石买1000金币
        else if (index == "4")//10钻石买1000金币
        {
            // The balance must be at least the price, so exactly 10 diamonds is enough and leaves
            // 0.
            if (UIManager.instance.playerInfo.diamond < 10)
            {
            
                MessageBoxCtrl.ShowUp("钻石不足!",null);
               
            }
            else
            {

                UIManager.instance.playerInfo.diamond -= 10;
                UIManager.instance.playerInfo.money += 1000;
                // Diamonds and gold change in memory first and are then saved together in one
                // update.
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

                MessageBoxCtrl.ShowUp("获得1000金币!",null);
          
                UpdateUIFortuneInfo();
            }
        }
        #endregion
        #region 50钻石买5000金币
        else if (index == "5")//50钻石买5000金币
        {
            if (UIManager.instance.playerInfo.diamond < 50)
            {
                
                MessageBoxCtrl.ShowUp("钻石不足!",null);
                
            }
            else
            {
                UIManager.instance.playerInfo.diamond -= 50;
                UIManager.instance.playerInfo.money += 5000;


                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

                MessageBoxCtrl.ShowUp("获得5000金币!",null);
                
                UpdateUIFortuneInfo();
            }
        }
        #endregion
        #region 03买30000金币
        else if (index == "6")//03买30000金币
        {
            PurchaseManager.Purchase("30000金币", "30.00", delegate()
            {

                UIManager.instance.playerInfo.money += 30000;

                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

                MessageBoxCtrl.ShowUp("获得30000金币!",delegate() { 
					if(!AchievementBox.isShow){
						AchievementManager.UpdateAchievementState(24,1);
						AchievementManager.OpenAchievementBox();
					}
				});

                UpdateUIFortuneInfo();
            });
        }
        #endregion
        #region 6钻石买6体力
        else if (index == "7")//6钻石买6体力
        {
            // Same check-then-exchange pattern, trading 6 diamonds for 6 stamina.
            if (UIManager.instance.playerInfo.diamond < 6)
            {
                
                MessageBoxCtrl.ShowUp("钻石不足!",null);
                
            }
            else
            {

                UIManager.instance.playerInfo.diamond -= 6;
                UIManager.instance.playerInfo.sp += 6;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

                MessageBoxCtrl.ShowUp("获得6体力!",null);
               
                UpdateUIFortuneInfo();
            }

        }
        #endregion
        #region 10钻石买10体力
        else if (index == "8")//10钻石买10体力
        {
            if (UIManager.instance.playerInfo.diamond < 10)
            {
               
                MessageBoxCtrl.ShowUp("钻石不足!",null);
               
            }
            else
            {

                UIManager.instance.playerInfo.diamond -= 10;
                UIManager.instance.playerInfo.sp += 10;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

                MessageBoxCtrl.ShowUp("获得10体力!",null);
              
                UpdateUIFortuneInfo();
            }

        }
        #endregion
        #region 04买100体力
        else if (index == "9")//04买100体力
        {
            // Stamina bought with money is credited in the callback, like the diamond packs.
            PurchaseManager.Purchase("100体力", "8.00", delegate()
            {
               
				UIManager.instance.playerInfo.sp += 100;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

                MessageBoxCtrl.ShowUp("获得100体力!",delegate() { 
					if(!AchievementBox.isShow){
						AchievementManager.UpdateAchievementState(24,1);
						AchievementManager.OpenAchievementBox();
					}
				});

                UpdateUIFortuneInfo();               
            });
        }
        #endregion

    }




    /// <summary>
    /// 更新玩家财产信息
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
		// Reads straight from player info, so it must run after each change for the labels to show
		// the new values.
		this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
		this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }
}
