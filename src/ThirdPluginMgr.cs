/*
 * Bridges the game to native Android code and to the TalkingData analytics SDK. Each outgoing call
 * checks Application.isPlaying and RuntimePlatform.Android, fetches currentActivity from
 * com.unity3d.player.UnityPlayer and invokes a Java method on it by name; in any other case it
 * does nothing. The single-string callbacks such as PayFinish and ELTAVOLoginSuccess pass their
 * argument unchanged to Util.CallMethod with ThirdPluginCtrl as the target. The TalkingData
 * wrappers call the SDK directly, and TalkingDataSetLevel has an effect only after
 * TalkingDataSetAccount has run.
 */
using UnityEngine;
using LuaFramework;
using System;
using System.Collections.Generic;

public class ThirdPluginMgr : MonoBehaviour
{
	/// <summary>
	/// Set only in Start, so it stays null until this component's first enabled frame; if a second
	/// instance starts, its Start overwrites the reference.
	/// </summary>
	public static ThirdPluginMgr M_Instance;
	
	void Start()
	{
		M_Instance=this;
		// Keeps the GameObject across scene loads, so M_Instance keeps pointing at a live object
		// after scene changes.
		DontDestroyOnLoad(this.gameObject);
	}
	
#region IAPPAY

	public void CalledPayJava(string transid)
	{
		// Outside play mode or on any platform but Android the call does nothing, so the editor
		// and other builds never touch Java classes.
		if (Application.isPlaying) 
		{
			if(Application.platform == RuntimePlatform.Android)   
			 {
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				// The Java method is then looked up on this activity by its name and the types of
				// the arguments passed.
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("iAppPayUnityPay",transid);
				// Both JNI references are released right after the call instead of waiting for
				// garbage collection.
				jo.Dispose();
				jc.Dispose(); 
			}
		}
	}

	public void PayFinish(string status)
	{
		Util.CallMethod("ThirdPluginCtrl", "IappPayFinish", status);
	}
#endregion


#region 调用插屏广告

	System.Action videoCalled;

	public bool PlayAds()
	{
	    // Returns the boolean from the activity call on Android; when not playing or on another
	    // platform it returns false without calling Java.
	    if (Application.isPlaying)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				bool result = jo.Call<bool>("showLanmei");
				jo.Dispose();
				jc.Dispose();
				
				return result;
			}
		}		
		return false;
	}

	public void PlayAdsFinish(string status)
	{
		Util.CallMethod("ThirdPluginCtrl", "PlayAdsResult", status);
	}
#endregion

#region 掘金
	public void ELTAVOLogin()
	{
		if (Application.isPlaying)
		{
			if (Application.platform == RuntimePlatform.Android)
				{
		
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
					jo.Call("UgameSDKLogin");
					jo.Dispose();
					jc.Dispose();
				}
		}
	}
	
	public void ELTAVOLoginSuccess(string userid)
	{
		Util.CallMethod("ThirdPluginCtrl", "LoginSuccess", userid);
	}
	public  void ELTAVOLoginFail(string userid)
	{
		Util.CallMethod("ThirdPluginCtrl", "LoginFail", userid);
	}
	/// <summary>
	/// The four strings reach the Java SelectRole method in the same order they are given here.
	/// </summary>
	public void ELTAVOSelectRole(string serverId,string roleId,string sdkUid,string spcText)
    {
		if (Application.isPlaying)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
		
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call<string>("SelectRole",serverId,roleId,sdkUid,spcText);
				jo.Dispose();
				jc.Dispose();
			}
		}
    }
	
	public void ELTAVOGooglePayJava(string serId,string desc,string orderId,string sku)
	{
		if (Application.isPlaying) 
		{
			if(Application.platform == RuntimePlatform.Android)   
			 {
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call<string>("GooglePay",serId,desc,orderId,sku);
				jo.Dispose();
				jc.Dispose(); 
			}
		}
	}
	
	public void ELTAVOPaySuccess(string res)
	{
		Util.CallMethod("ThirdPluginCtrl", "GooglePaySuccess", res);
	}
	public  void ELTAVOPayFail(string res)
	{
		Util.CallMethod("ThirdPluginCtrl", "GooglePayFail", res);
	}
	public void ELTAVOClickGoods()
    {
		if (Application.isPlaying)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
		
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("UgameSDKClickGoods");
				jo.Dispose();
				jc.Dispose();
			}
		}	
    }
	
	public void ELTAVOTopUpSucceed(string orderId)
	{
		Util.CallMethod("ThirdPluginCtrl", "ELTAVOTopUpSucceed",orderId);

	}
	
	public void ELTAVOTopUpFail(string reason)
	{
		Util.CallMethod("ThirdPluginCtrl", "ELTAVOTopUpFail",reason);
	}
	public  void  ELTAVOPaymentflag(string paymentflag)
	{
		Util.CallMethod("ThirdPluginCtrl", "ReturnPaymentflag", paymentflag);
		
	}

#endregion 掘金

#region talkingData
	public void InitTalkingData(string appid,string channelid)
	{
		TalkingDataGA.OnStart(appid, channelid);
	}

	/// <summary>
	/// Set by TalkingDataSetAccount; while it is null, TalkingDataSetLevel silently skips the
	/// level.
	/// </summary>
	TDGAAccount m_TDGAAccount;

	public void TalkingDataSetAccount(string uid)
	{
		m_TDGAAccount = TDGAAccount.SetAccount(uid);
		// Every account set here is marked ANONYMOUS, whatever uid is passed.
		m_TDGAAccount.SetAccountType(AccountType.ANONYMOUS);
	}

	public void TalkingDataSetLevel(int lv)
	{
		if(m_TDGAAccount != null)
		{
			m_TDGAAccount.SetLevel(lv);
		}
	}

	public void TalkingDataChargeRequest(string orderId,string iapId,double currencyAmount,string currencyType,double virtualCurrencyAmount,string paymentType)
	{
		TDGAVirtualCurrency.OnChargeRequest(orderId, iapId,currencyAmount,currencyType, virtualCurrencyAmount, paymentType);
	}
	

	public void TalkingDataChargeSuccess(string orderId)	
	{
		TDGAVirtualCurrency.OnChargeSuccess (orderId);
	}

	public void TalkingDataOnEvent(string eventName,string eventKey,string eventValue)
	{
		// Each event carries exactly one key/value pair; a null eventKey makes Dictionary.Add
		// throw ArgumentNullException before anything reaches the SDK.
		Dictionary<String,object> eventData = new Dictionary<string, object>();
		eventData.Add(eventKey,eventValue);
		TalkingDataGA.OnEvent (eventName, eventData);
	}

	public void TalkingDataOnPurchase(string item,int itemNumber,double priceInVirtualCurrency)
	{
		TDGAItem.OnPurchase (item, itemNumber,priceInVirtualCurrency);
	}
	
	public void TalkingDataOnUse(string item,int itemNumber)
	{
		TDGAItem.OnUse (item, itemNumber);
	}

	public void TalkingDataOnBegin(string missionId)	
	{
		TDGAMission.OnBegin (missionId);
	}

	public void TalkingDataOnCompleted(string missionId)
	{
		TDGAMission.OnCompleted(missionId);
	}

	public void TalkingDataOnFailed(string missionId,string cause)
	{
		TDGAMission.OnFailed (missionId, cause);
	}
	
#endregion talkingData

#region 活星广告
	/// <summary>
	/// adType is passed unchanged as the only argument to the Java openAd method.
	/// </summary>
	public void playHuoxingAd(int adType)
	{
		if (Application.isPlaying)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
		
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("openAd", adType);
				jo.Dispose();
				jc.Dispose();
			}
		}	
	}
#endregion 活星广告

#region 退出游戏
	public void exitGame()
	{
		// Application.Quit is ignored in the editor and closes the player in a build.
		Application.Quit ();
	}
#endregion
	
}
