/*
 * Holds the editor-configured values that GlobalSettings reads at runtime: resource path, login
 * platform, server code, default language and the two server base addresses.
 */
using UnityEngine;


[System.Serializable]
public class GlobalSettingsSO : ScriptableObject
{
    public ResourcePath resPath;//DLL打包时切换。

    //平台登入选择
    public ThirdPlaformId ThirdPlatformSetup;

    [ReadOnly]
    public ThirdPlaformId AndroidPluginsFolderCurSetup;

    public ServerCode serverCode = ServerCode.CN;

    public SystemLanguage defaultLangu = SystemLanguage.English;


    public string ipAddr_local = "http://192.168.1.39";


    public string ipAddr_cn = "http://bundle.example";

}
