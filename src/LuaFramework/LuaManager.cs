using System;
using System.IO;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Owns the game's Lua state: binds the C# classes, runs Main.lua and calls into Lua.
    /// </summary>
    public class LuaManager : MonoBehaviour
    {
        private LuaState lua;
        private string luaPath;

        void Awake()
        {
            lua = new LuaState();
            LuaBinder.Bind(lua);
            luaPath = Application.isEditor ? LuaConst.luaDir : LuaConst.luaResDir;
            lua.AddSearchPath(luaPath);
        }

        /// <summary>
        /// Runs Main.lua from the Lua folder and calls its Main(); errors are logged.
        /// </summary>
        public void InitStart()
        {
            if (!File.Exists(Path.Combine(luaPath, "Main.lua")))
            {
                Debug.Log("Main.lua not found");
                return;
            }
            DoFile(Path.Combine(luaPath, "Main.lua"));
            CallFunction("Main");
        }

        public void DoFile(string file)
        {
            try
            {
                lua.DoFile(file);
            }
            catch (LuaException e)
            {
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// Calls "Module.Func" (or a global function); null when it is missing or fails.
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            if (lua == null) return null;
            LuaFunction func = null;
            try
            {
                func = lua.GetFunction(funcName);
                return func == null ? null : func.Call(args);
            }
            catch (LuaException e)
            {
                Debug.LogError(e.Message);
                return null;
            }
            finally
            {
                if (func != null) func.Dispose();
            }
        }

        public void Close()
        {
            if (lua == null) return;
            lua.Dispose();
            lua = null;
        }

        void OnDestroy()
        {
            Close();
        }
    }
}
