/*
 * Bridges the game and the Android activity: the static methods call Java methods on the current
 * Unity player activity, and the public instance methods store incoming values in static settings
 * or run the stored callback. Awake records this object as instance, keeps it across scene loads
 * and reads shopControl once. Purchase saves the completion callback in a static field before
 * asking the activity to pay, and OnPurchase later invokes it.
 */
using System;
using UnityEngine;

public class PurchaseManager : MonoBehaviour {
	public static PurchaseManager instance;

	public static int buttonType = 1;
	public static int priceOpacity = 255;
	public static bool cheatBuy = true;
	public static string aboutus = string.Empty;
	public static bool moregames = true;

	private static Action onPurchase;

	public static int giftPos;
	public static int shopControl;

	private void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);

		ShopControl ();
	}
	/// <summary>
	/// Each call crosses to Java, and the using blocks release the Java class and activity
	/// references afterward.
	/// </summary>
	public static void ShopControl(){
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
				shopControl = obj_Activity.Call<int> ("ShopControl");
			}
		}
	}

	/// <summary>
	/// Overwrites any earlier callback, so if Purchase runs twice before OnPurchase, only the
	/// latest callback runs.
	/// </summary>
	public static void Purchase(string productId, string price, Action _onPurchase){
		onPurchase = _onPurchase;
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
				obj_Activity.Call ("Pay", productId, price);
			}
		}
	}
	/// <summary>
	/// Does nothing when no purchase has been started yet.
	/// </summary>
	public void OnPurchase(){
		if (onPurchase != null){
			onPurchase ();
		}
	}
	/// <summary>
	/// Only sends the request to the activity; nothing is returned to the caller here.
	/// </summary>
	public static void GetPriceByProductId(string productId){
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
				obj_Activity.Call ("GetPriceByProduce", productId);
			}
		}
	}
	public void GetPrice(string price){}
	public void SetButtonType(int value){
		buttonType = value;
	}
	public void SetPriceOpacity(int value){
		priceOpacity = value;
	}
	/// <summary>
	/// Only the exact, case-sensitive string "true" enables it; any other value disables it.
	/// </summary>
	public void SetCheatBuy(string value){
		cheatBuy = value.Equals("true");
	}
	public void SetAboutString(string value){
		aboutus = value;
	}
	public void SetShowMoreGames(string value){
		moregames = value.Equals ("true");
	}
	public static void MoreGames(){
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
				obj_Activity.Call ("MoreGames");
			}
		}
	}

	public void OpenGiftPopupA0(string value){}
	public void OpenGiftPopupA1(string value){}
	public void OpenGiftPopupB0(string value){}
	public void OpenGiftPopupB1(string value){}
	public void OpenGiftPopupC0(string value){}
	public void OpenGiftPopupC1(string value){}
	public void OpenGiftPopupD0(string value){}
	public void OpenGiftPopupD1(string value){}
}
