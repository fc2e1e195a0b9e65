/// <summary>
/// Exposes the FlickerObj MonoBehaviour to Lua as a class with two methods, an equality metamethod
/// and four read/write fields, each backed by a static callback that ToLua calls with the raw state
/// pointer. The methods check the argument count and take the component from slot 1. The field
/// getters and setters read the component with ToObject and keep it in a local declared before the
/// try, so the catch can report a nil receiver with a Lua-style message. Every callback returns the
/// number of values it pushed, and exceptions become Lua errors through toluaL_exception.
/// </summary>
public class FlickerObjWrap
{
	public FlickerObjWrap()
	{
	}
	
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(FlickerObj), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("StartFicker", new LuaInterface.LuaCSFunction(FlickerObjWrap.StartFicker));
		L.RegFunction("StopFicker", new LuaInterface.LuaCSFunction(FlickerObjWrap.StopFicker));
		// __eq makes Lua's == on two wrapped components go through op_Equality below.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(FlickerObjWrap.op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// RegVar pairs a getter with a setter, so each field can be read and assigned from Lua as
		// a plain property.
		L.RegVar("speed", new LuaInterface.LuaCSFunction(FlickerObjWrap.get_speed), new LuaInterface.LuaCSFunction(FlickerObjWrap.set_speed));
		L.RegVar("maxScale", new LuaInterface.LuaCSFunction(FlickerObjWrap.get_maxScale), new LuaInterface.LuaCSFunction(FlickerObjWrap.set_maxScale));
		L.RegVar("minScale", new LuaInterface.LuaCSFunction(FlickerObjWrap.get_minScale), new LuaInterface.LuaCSFunction(FlickerObjWrap.set_minScale));
		L.RegVar("isAutoStart", new LuaInterface.LuaCSFunction(FlickerObjWrap.get_isAutoStart), new LuaInterface.LuaCSFunction(FlickerObjWrap.set_isAutoStart));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StartFicker(System.IntPtr L)
	{
		try
		{
			// StartFicker and StopFicker take only the component itself and push nothing back.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			FlickerObj obj = (FlickerObj)LuaInterface.ToLua.CheckObject<FlickerObj>(L, 1);
			obj.StartFicker();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StopFicker(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			FlickerObj obj = (FlickerObj)LuaInterface.ToLua.CheckObject<FlickerObj>(L, 1);
			obj.StopFicker();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject is used here instead of CheckObject, so nil in either slot becomes null. A
			// value that is not a UnityEngine.Object fails the cast and is reported as a Lua
			// error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// UnityEngine.Object's overloaded == treats a destroyed object as equal to null, so
			// comparing a destroyed component with nil gives true.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_speed(System.IntPtr L)
	{
		// Declared outside the try so the catch can tell whether slot 1 held nil.
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			// With nil in slot 1, obj is null and reading speed throws a NullReferenceException.
			// The catch reports that as indexing speed on a nil value, while any other failure,
			// such as a wrong type in the cast, keeps its own message.
			FlickerObj obj = (FlickerObj)o;
			float ret = obj.speed;
			// The float widens to a Lua number, so 1.5f reaches Lua as 1.5.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index speed on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_maxScale(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FlickerObj obj = (FlickerObj)o;
			float ret = obj.maxScale;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index maxScale on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_minScale(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FlickerObj obj = (FlickerObj)o;
			float ret = obj.minScale;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index minScale on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_isAutoStart(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FlickerObj obj = (FlickerObj)o;
			// Unlike the three float fields, this getter pushes a Lua boolean.
			bool ret = obj.isAutoStart;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isAutoStart on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_speed(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FlickerObj obj = (FlickerObj)o;
			// luaL_checknumber raises an error for a non-number and returns a double, which is
			// narrowed to float here. A Lua value of 0.1 is therefore stored as the nearest float.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.speed = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index speed on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_maxScale(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FlickerObj obj = (FlickerObj)o;
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.maxScale = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index maxScale on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_minScale(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FlickerObj obj = (FlickerObj)o;
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.minScale = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index minScale on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_isAutoStart(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FlickerObj obj = (FlickerObj)o;
			// luaL_checkboolean reads slot 2 as a boolean before isAutoStart is assigned.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.isAutoStart = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isAutoStart on a nil value" : e.Message);
		}
	}
}
