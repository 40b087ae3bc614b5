/*
 * Holds the game-server request addresses and runs fast registration. FastRegister sends the
 * device identifier and, on success, stores the returned user id in the player record. It must run
 * as a coroutine after UIManager.instance exists, and GetDeviceMacAddress must have filled
 * macAddress first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;


public class WebService : MonoBehaviour 
{

	#region webView method
	public static string macAddress = string.Empty;
	public static string fastRegisterUrl = "http://gameapi.example/racegame/api/user/fastRegister.do?macAddress=";
	/// <summary>
	/// The {0} and {1} placeholders take the user id and the exchange code through string.Format.
	/// </summary>
	public static string signUpUrl = "http://gameapi.example/racegame/api/user/signInList.do?userId={0}&gameId=1";
	public static string signUpConfirmUrl = "http://gameapi.example/racegame/api/user/signIn.do?userId={0}&gameId=1";
	public static string exchangeUrl = "http://gameapi.example/racegame/api/user/exchange.do?userId={0}&exchangeCode={1}";
	
	public static void GetDeviceMacAddress()
	{
		macAddress = SystemInfo.deviceUniqueIdentifier;
	}

	public static IEnumerator FastRegister()
	{
		//1.添加遮罩层
		GameObject networkMask = NGUITools.AddChild(UIManager.instance.ui,Resources.Load <GameObject>("MainMenuUI/NetworkRequestMask"));
		//2.读取result事项业务逻辑
		WWW www = new WWW(fastRegisterUrl+macAddress);
		yield return www;
		// Each exit shown removes the request mask, and failures show a message box without
		// changing the record.
		if(www.error != null)
		{
			Debug.LogError("error:" + www.error);
			MessageBoxCtrl.ShowUp(www.error,null);
			Destroy(networkMask);
			yield break;
		}
		// Expects a JSON object whose dataList array holds an object with an id field first; that
		// id becomes playerInfo.userid. Empty text or any other answer is shown as a network error.
		Dictionary<string,object> dic1 = Json.Deserialize(www.text) as Dictionary<string,object>;
		List<object> list = (dic1 != null && dic1.ContainsKey("dataList")) ? dic1["dataList"] as List<object> : null;
		Dictionary<string,object> dic2 = (list != null && list.Count > 0) ? list[0] as Dictionary<string,object> : null;
		if(string.IsNullOrEmpty(www.text) || dic2 == null)
		{
			if(UIManager.instance.playerInfo.language.Equals("中文"))
				MessageBoxCtrl.ShowUp("网络异常，请稍后再试！",null);
			else
				MessageBoxCtrl.ShowUp("Network Error！",null);
			Destroy(networkMask);
			yield break;
		}
		Debug.Log(www.text);
		UIManager.instance.playerInfo.userid = dic2["id"].ToString();
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		
		Destroy(networkMask);
	}
	#endregion
	
}

public class SignUp
{
	public string type { get; set; }
	public string code { get; set; }
	public List<SignUpData> dataList { get; set; }
	public string pk_id {get;set;}
}
public class Gift
{
	public string id { get; set; }
	public string name { get; set; }
	public string equipmentId { get; set; }
	public string num { get; set; }
	public string gold { get; set; }
	public string masonry { get; set; }
	public string type { get; set; }
}
