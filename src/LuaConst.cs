/*
 * Static Lua paths and switches: source folders under the data path, a persistent-storage Lua
 * folder built once from osDir, and flags for socket and debugger support.
 */
using UnityEngine;

public static class LuaConst
{
    /// <summary>
    /// Lua文件路径
    /// </summary>
    public static string luaDir = Application.dataPath + "/LuaFramework/Lua";
    public static string toluaDir = Application.dataPath + "/LuaFramework/ToLua/Lua";
    public static string osDir = "Android";

    //新添地址
    public static string luaResDir = string.Format("{0}/{1}/Lua", Application.persistentDataPath, osDir);
    public static string zbsDir = luaResDir + "/mobdebug/";

    public static bool openLuaSocket = true;

    public static bool openLuaDebugger = false;   
}
