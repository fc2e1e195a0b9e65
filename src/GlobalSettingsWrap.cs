/// <summary>
/// Publishes the static members of GlobalSettings to Lua as a static library table named
/// GlobalSettings, so Lua reads and writes them like fields of a plain table with no instance
/// involved. Register lists three zero-argument functions and nine variables; every variable has a
/// getter, and all except serverCode also have a setter. Getters push the current static value.
/// Setters read the new value from stack slot 2 and assign it, and the functions check that no
/// arguments were passed. As in the other bindings, each callback returns its count of pushed
/// values and converts exceptions into Lua errors through toluaL_exception.
/// </summary>
public class GlobalSettingsWrap
{
	public GlobalSettingsWrap()
	{
	}
	
	public static void Register(LuaInterface.LuaState L)
	{
		// Unlike BeginClass, no type or base is given, so only the names registered between this
		// call and EndStaticLibs appear on the table.
		L.BeginStaticLibs("GlobalSettings");
		L.RegFunction("getSerIpAddr", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.getSerIpAddr));
		L.RegFunction("getResPath", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.getResPath));
		L.RegFunction("getCurPlarformId", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.getCurPlarformId));
		L.RegVar("_curLan", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get__curLan), new LuaInterface.LuaCSFunction(GlobalSettingsWrap.set__curLan));
		L.RegVar("isLangBack", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get_isLangBack), new LuaInterface.LuaCSFunction(GlobalSettingsWrap.set_isLangBack));
		L.RegVar("phoneMode", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get_phoneMode), new LuaInterface.LuaCSFunction(GlobalSettingsWrap.set_phoneMode));
		L.RegVar("phoneRelease", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get_phoneRelease), new LuaInterface.LuaCSFunction(GlobalSettingsWrap.set_phoneRelease));
		L.RegVar("phoneIMEI", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get_phoneIMEI), new LuaInterface.LuaCSFunction(GlobalSettingsWrap.set_phoneIMEI));
		L.RegVar("IosToken", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get_IosToken), new LuaInterface.LuaCSFunction(GlobalSettingsWrap.set_IosToken));
		L.RegVar("reconnecttime", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get_reconnecttime), new LuaInterface.LuaCSFunction(GlobalSettingsWrap.set_reconnecttime));
		// serverCode gets null as its setter, so it has no C# setter and is read-only from Lua.
		L.RegVar("serverCode", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get_serverCode), null);
		// curLan and _curLan are separate entries with separate callbacks, each bound to its own
		// GlobalSettings member of type SystemLanguage.
		L.RegVar("curLan", new LuaInterface.LuaCSFunction(GlobalSettingsWrap.get_curLan), new LuaInterface.LuaCSFunction(GlobalSettingsWrap.set_curLan));
		L.EndStaticLibs();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int getSerIpAddr(System.IntPtr L)
	{
		try
		{
			// These are called as plain functions, so any argument at all fails the zero-count
			// check.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			string o = GlobalSettings.getSerIpAddr();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int getResPath(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ResourcePath o = GlobalSettings.getResPath();
			// ResourcePath and ThirdPlaformId values go through the generic ToLua.Push overload,
			// unlike the string, bool and integer getters, which call the LuaDLL push functions
			// directly.
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int getCurPlarformId(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ThirdPlaformId o = GlobalSettings.getCurPlarformId();
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get__curLan(System.IntPtr L)
	{
		try
		{
			// The static getters read no stack slots, because the value comes straight from
			// GlobalSettings and no instance is needed.
			LuaInterface.ToLua.Push(L, GlobalSettings._curLan);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_isLangBack(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushboolean(L, GlobalSettings.isLangBack);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_phoneMode(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, GlobalSettings.phoneMode);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_phoneRelease(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, GlobalSettings.phoneRelease);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_phoneIMEI(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, GlobalSettings.phoneIMEI);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_IosToken(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, GlobalSettings.IosToken);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_reconnecttime(System.IntPtr L)
	{
		try
		{
			// reconnecttime is an int and reaches Lua as an integer through lua_pushinteger.
			LuaInterface.LuaDLL.lua_pushinteger(L, GlobalSettings.reconnecttime);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_serverCode(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.Push(L, GlobalSettings.serverCode);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_curLan(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.Push(L, GlobalSettings.curLan);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set__curLan(System.IntPtr L)
	{
		try
		{
			// Slot 2 holds the assigned value. CheckObject with the SystemLanguage type raises an
			// error if the value is not that enum, and the cast then unboxes it.
			UnityEngine.SystemLanguage arg0 = (UnityEngine.SystemLanguage)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.SystemLanguage));
			GlobalSettings._curLan = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_isLangBack(System.IntPtr L)
	{
		try
		{
			// Static setters read only slot 2, the assigned value, and never touch slot 1.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			GlobalSettings.isLangBack = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_phoneMode(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			GlobalSettings.phoneMode = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_phoneRelease(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			GlobalSettings.phoneRelease = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_phoneIMEI(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			GlobalSettings.phoneIMEI = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_IosToken(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			GlobalSettings.IosToken = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_reconnecttime(System.IntPtr L)
	{
		try
		{
			// luaL_checknumber returns a double, and the int cast truncates toward zero: assigning
			// 2.9 from Lua stores 2, and -1.5 stores -1.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			GlobalSettings.reconnecttime = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_curLan(System.IntPtr L)
	{
		try
		{
			// Same enum check as set__curLan, but the value is assigned to curLan rather than
			// _curLan.
			UnityEngine.SystemLanguage arg0 = (UnityEngine.SystemLanguage)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.SystemLanguage));
			GlobalSettings.curLan = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
