/// <summary>
/// Exposes FilterHelper to Lua through the ToLua binding. Register builds a Lua class table that
/// names each static callback below, and Lua calls then reach those callbacks with a raw state
/// pointer. Each callback checks the argument count, reads the instance from stack slot 1 and any
/// further arguments after it, calls the matching FilterHelper member, pushes the results and
/// returns how many it pushed. A C# exception never leaves a callback: toluaL_exception turns it
/// into a Lua error instead.
/// </summary>
public class FilterHelperWrap
{
	public FilterHelperWrap()
	{
	}
	
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass must come before the RegFunction calls and EndClass after them, because those
		// calls add entries to the class table that BeginClass opens.
		L.BeginClass(typeof(FilterHelper), typeof(object), null);
		L.RegFunction("Manager", new LuaInterface.LuaCSFunction(FilterHelperWrap.Manager));
		L.RegFunction("InitFliterString", new LuaInterface.LuaCSFunction(FilterHelperWrap.InitFliterString));
		L.RegFunction("InitRandomName", new LuaInterface.LuaCSFunction(FilterHelperWrap.InitRandomName));
		L.RegFunction("getRandomName", new LuaInterface.LuaCSFunction(FilterHelperWrap.getRandomName));
		L.RegFunction("IsFilterSymbol", new LuaInterface.LuaCSFunction(FilterHelperWrap.IsFilterSymbol));
		L.RegFunction("IsStFilter", new LuaInterface.LuaCSFunction(FilterHelperWrap.IsStFilter));
		L.RegFunction("IsStFilterByRegex", new LuaInterface.LuaCSFunction(FilterHelperWrap.IsStFilterByRegex));
		// __tostring is routed to the shared ToLua.op_ToString, so printing a FilterHelper from
		// Lua needs no callback of its own.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Manager(System.IntPtr L)
	{
		try
		{
			// Manager takes no arguments, so any argument passed from Lua fails the count check.
			// The object it pushes can serve as slot 1 for the instance callbacks below.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			FilterHelper o = FilterHelper.Manager();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int InitFliterString(System.IntPtr L)
	{
		try
		{
			// Slot 1 must be the FilterHelper and slot 2 a TextAsset, and CheckObject raises an
			// error for a wrong type. Nothing is pushed, so the call returns no values to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			FilterHelper obj = (FilterHelper)LuaInterface.ToLua.CheckObject<FilterHelper>(L, 1);
			UnityEngine.TextAsset arg0 = (UnityEngine.TextAsset)LuaInterface.ToLua.CheckObject<UnityEngine.TextAsset>(L, 2);
			obj.InitFliterString(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int InitRandomName(System.IntPtr L)
	{
		try
		{
			// Same shape as InitFliterString, except that the TextAsset is handed to
			// InitRandomName.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			FilterHelper obj = (FilterHelper)LuaInterface.ToLua.CheckObject<FilterHelper>(L, 1);
			UnityEngine.TextAsset arg0 = (UnityEngine.TextAsset)LuaInterface.ToLua.CheckObject<UnityEngine.TextAsset>(L, 2);
			obj.InitRandomName(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int getRandomName(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			FilterHelper obj = (FilterHelper)LuaInterface.ToLua.CheckObject<FilterHelper>(L, 1);
			string o = obj.getRandomName();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IsFilterSymbol(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			FilterHelper obj = (FilterHelper)LuaInterface.ToLua.CheckObject<FilterHelper>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			bool o = obj.IsFilterSymbol(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IsStFilter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			FilterHelper obj = (FilterHelper)LuaInterface.ToLua.CheckObject<FilterHelper>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			bool arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			// Lua has no ref parameters, so the string as left by the call is pushed after the
			// bool and Lua receives two results. For example, local hit, text =
			// helper:IsStFilter(s, flag).
			bool o = obj.IsStFilter(ref arg0, arg1);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			LuaInterface.LuaDLL.lua_pushstring(L, arg0);
			return 2;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IsStFilterByRegex(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			FilterHelper obj = (FilterHelper)LuaInterface.ToLua.CheckObject<FilterHelper>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// Same two-result pattern as IsStFilter: the bool comes first, then arg0 as the ref
			// call left it.
			bool o = obj.IsStFilterByRegex(ref arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			LuaInterface.LuaDLL.lua_pushstring(L, arg0);
			return 2;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
