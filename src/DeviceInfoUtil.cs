/*
 * Reports a platform label, one string for any mobile platform and another otherwise, plus the
 * screen size in pixels.
 */
using UnityEngine;

public class DeviceInfoUtil{
	public DeviceInfoUtil()
	{
	}

	public static string GetPlatform(){
		if (Application.isMobilePlatform)
			return "UNITY_ANDROID";
		else
			return "UNITY_EDITOR";
	}
	
	public static Vector2 GetScreenResolutions(){
		// The screen size in pixels.
		return new Vector2(Screen.width,Screen.height);
	}
}
