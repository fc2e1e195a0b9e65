/*
 * Exposes ColorOptions to Lua: Register declares the class with New, Reset, string conversion and
 * an alphaOnly property, and each static callback reads arguments from the Lua stack, works on the
 * unwrapped value and returns how many results it pushed. Exceptions are caught and passed to
 * toluaL_exception.
 */
using System;
using LuaInterface;
using DG.Tweening.Plugins.Options;
public class DG_Tweening_Plugins_Options_ColorOptionsWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ColorOptions), null);
		L.RegFunction("Reset", Reset);
		L.RegFunction("New", _CreateDG_Tweening_Plugins_Options_ColorOptions);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("alphaOnly", get_alphaOnly, set_alphaOnly);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDG_Tweening_Plugins_Options_ColorOptions(IntPtr L)
	{
		// Pushes a default-constructed value and returns 1, the count of results.
		ToLua.PushValue(L, new ColorOptions());
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ColorOptions obj = (ColorOptions)ToLua.CheckObject(L, 1, typeof(ColorOptions));
			obj.Reset();
			// Stores the reset obj back at argument 1, so the value held on the Lua side sees the
			// change.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_alphaOnly(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ColorOptions obj = (ColorOptions)o;
			bool ret = obj.alphaOnly;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// If o is still null, no receiver was obtained, so the error reports indexing a nil
			// value; otherwise the exception's own message is used.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index alphaOnly on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_alphaOnly(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ColorOptions obj = (ColorOptions)o;
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.alphaOnly = arg0;
			// As in Reset, writes obj back to argument 1 so the new alphaOnly value is kept on the
			// Lua side.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index alphaOnly on a nil value" : e.Message);
		}
	}
}
