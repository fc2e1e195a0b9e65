/*
 * Serves app-wide settings from a ScriptableObject asset and holds runtime-only device fields that
 * are never persisted. The asset is loaded from Resources on first access and cached in a static
 * field. Every accessor loads it first, and the language getter prefers the runtime value once
 * isLangBack is set.
 */
using UnityEngine;

public static class GlobalSettings
{
    private static GlobalSettingsSO _so;
    //no save
    public static SystemLanguage _curLan;
    public static bool isLangBack = false;

    /// <summary>
    /// 平台手机型号
    /// </summary>
    public static string phoneMode = string.Empty;

    /// <summary>
    /// 平台发行商
    /// </summary>
    public static string phoneRelease = string.Empty;

    /// <summary>
    /// 平台手机序列号
    /// </summary>
    public static string phoneIMEI = string.Empty;


    /// <summary>
    /// 苹果手机token
    /// </summary>
    public static string IosToken = string.Empty;

    public static int reconnecttime = 0;

    private static void LoadScriptableObject()
    {
        if (_so == null)
        {
            _so = Resources.Load<GlobalSettingsSO>("globalsetting");
        }
    }

    public static ServerCode serverCode
    {
        get
        {
            LoadScriptableObject();
            return _so.serverCode;
        }
    }

    public static SystemLanguage curLan
    {
        get
        {
            // Until a caller sets isLangBack, any value stored through the setter is ignored and
            // the asset's default language is returned.
            if (isLangBack)
            {
                return _curLan;
            }
            LoadScriptableObject();
            return _so.defaultLangu;
        }
        set
        {
            _curLan = value;
        }
    }


    public static string getSerIpAddr()
    {
        LoadScriptableObject();
        // Only Local selects the local address; CN and every other server code return the CN
        // address.
        if (GlobalSettings.serverCode == ServerCode.Local)
        {
            return _so.ipAddr_local;
        }
        else if(serverCode == ServerCode.CN)
        {
            return _so.ipAddr_cn;
        }
        return _so.ipAddr_cn;
    }

    public static ResourcePath getResPath()
    {
        LoadScriptableObject();
        return _so.resPath;
    }


    //平台登入id
    public static ThirdPlaformId getCurPlarformId()
    {
        LoadScriptableObject();
        return _so.ThirdPlatformSetup;
    }

}
