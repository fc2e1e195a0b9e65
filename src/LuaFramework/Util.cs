using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace LuaFramework
{
    public class Util
    {
        /// <summary>
        /// The writable data folder of this platform (the update writes Lua/... under it).
        /// </summary>
        public static string DataPath
        {
            get { return Application.persistentDataPath + "/" + LuaConst.osDir + "/"; }
        }

        public static string curPlatform
        {
            get { return LuaConst.osDir; }
        }

        /// <summary>
        /// URL of the StreamingAssets folder, ending with "/".
        /// </summary>
        public static string GetRelativePath()
        {
            return "file://" + Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// Calls module.func in Lua; null when the Lua manager or the function is missing.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
            if (luaMgr == null) return null;
            return luaMgr.CallFunction(module + "." + func, args);
        }

        public static string md5file(string file)
        {
            using (FileStream fs = File.OpenRead(file))
            {
                return System.Convert.ToHexString(MD5.HashData(fs)).ToLower();
            }
        }

        public static void Log(string str)
        {
            Debug.Log(str);
        }
    }
}
