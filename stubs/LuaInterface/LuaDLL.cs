// Stands in for the ToLua runtime's LuaDLL: the Lua C API calls the bindings use, over KeraLua.
// Nothing here raises a Lua error (a longjmp through managed frames would crash): checks throw
// LuaException, and toluaL_exception / luaL_throw hand the message to the Lua-side wrapper.
using System;
using System.Reflection;
using System.Text;
using KL = KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        internal static KL.Lua S(IntPtr L) => KL.Lua.FromIntPtr(L);

        public static int lua_gettop(IntPtr L) => S(L).GetTop();
        public static double lua_tonumber(IntPtr L, int idx) => S(L).ToNumber(idx);
        public static void lua_pushinteger(IntPtr L, long n) => S(L).PushInteger(n);
        public static void lua_pushnumber(IntPtr L, double n) => S(L).PushNumber(n);
        public static void lua_pushboolean(IntPtr L, bool b) => S(L).PushBoolean(b);

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null) S(L).PushNil();
            else S(L).PushBuffer(Encoding.UTF8.GetBytes(s));
        }

        // Strings and numbers as text (UTF-8), anything else null.
        public static string lua_tostring(IntPtr L, int idx)
        {
            KL.Lua l = S(L);
            return l.IsStringOrNumber(idx) ? Encoding.UTF8.GetString(l.ToBuffer(idx, false)) : null;
        }

        public static double luaL_checknumber(IntPtr L, int idx)
        {
            if (!S(L).IsNumber(idx)) throw ToLua.ArgError(L, idx, "number");
            return S(L).ToNumber(idx);
        }

        public static bool luaL_checkboolean(IntPtr L, int idx)
        {
            if (!S(L).IsBoolean(idx)) throw ToLua.ArgError(L, idx, "boolean");
            return S(L).ToBoolean(idx);
        }

        public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            return luaL_throw(L, msg ?? e.Message);
        }

        // Leaves the marker and the message; the wrapper around the function raises error(msg).
        public static int luaL_throw(IntPtr L, string msg)
        {
            KL.Lua l = S(L);
            l.SetTop(0);
            l.PushLightUserData(LuaState.Marker);
            lua_pushstring(L, msg);
            return 2;
        }
    }
}
