/// <summary>
/// Exposes InfinityGridLayoutGroup to Lua through ToLua. Register declares the class in a Lua state
/// and binds each static callback below under a Lua name. Each callback reads the receiver and its
/// arguments from the Lua stack, calls the matching member on the component, and returns how many
/// values it pushed. Any exception is passed to toluaL_exception, which raises it as a Lua error so
/// it does not cross the native call boundary.
/// </summary>
public class InfinityGridLayoutGroupWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Declaring MonoBehaviour as the base lets Lua lookups fall through to inherited members
		// that are not bound here.
		L.BeginClass(typeof(InfinityGridLayoutGroup), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("SetGroupInfo", SetGroupInfo);
		L.RegFunction("SetAmount", SetAmount);
		L.RegFunction("addLuaCallback", addLuaCallback);
		L.RegFunction("RestPosition", RestPosition);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("updateChildrenCallback", get_updateChildrenCallback, set_updateChildrenCallback);
		L.EndClass();
	}

	/// <summary>
	/// AOT platforms such as IL2CPP need this attribute to call a static method back from native
	/// Lua code.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetGroupInfo(System.IntPtr L)
	{
		try
		{
			// Seven stack slots are expected: the instance at index 1 and six arguments. A
			// different count raises a Lua error before any value is read.
			LuaInterface.ToLua.CheckArgsCount(L, 7);
			InfinityGridLayoutGroup obj = (InfinityGridLayoutGroup)LuaInterface.ToLua.CheckObject<InfinityGridLayoutGroup>(L, 1);
			// Lua numbers arrive as doubles, and the cast truncates them, so 2.9 becomes 2.
			System.Int32 arg0 = (System.Int32)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			UnityEngine.UI.ScrollRect arg3 = (UnityEngine.UI.ScrollRect)LuaInterface.ToLua.CheckObject<UnityEngine.UI.ScrollRect>(L, 5);
			UnityEngine.Transform arg4 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 6);
			UnityEngine.Transform arg5 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 7);
			obj.SetGroupInfo(arg0, arg1, arg2, arg3, arg4, arg5);
			// Zero results, because nothing was pushed onto the Lua stack.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAmount(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			InfinityGridLayoutGroup obj = (InfinityGridLayoutGroup)LuaInterface.ToLua.CheckObject<InfinityGridLayoutGroup>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.SetAmount(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int addLuaCallback(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			InfinityGridLayoutGroup obj = (InfinityGridLayoutGroup)LuaInterface.ToLua.CheckObject<InfinityGridLayoutGroup>(L, 1);
			// Only a Lua function is accepted here, and the component keeps the reference it is
			// given.
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.addLuaCallback(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RestPosition(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			InfinityGridLayoutGroup obj = (InfinityGridLayoutGroup)LuaInterface.ToLua.CheckObject<InfinityGridLayoutGroup>(L, 1);
			obj.RestPosition();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject is used here instead of CheckObject, so either operand may be nil or any
			// Unity object.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// UnityEngine.Object's overloaded == is used, so a destroyed object compares equal to
			// nil.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_updateChildrenCallback(System.IntPtr L)
	{
		// The receiver is declared outside the try block so the catch block can tell whether a nil
		// receiver caused the failure.
		object o = null;

		try
		{
			// A wrong type fails the cast on the next line, while nil fails on the field access
			// that follows it.
			o = LuaInterface.ToLua.ToObject(L, 1);
			InfinityGridLayoutGroup obj = (InfinityGridLayoutGroup)o;
			LuaInterface.LuaFunction ret = obj.updateChildrenCallback;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// With a nil receiver, the error mimics Lua's own message for indexing nil. Other
			// failures keep the exception's own message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index updateChildrenCallback on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_updateChildrenCallback(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			InfinityGridLayoutGroup obj = (InfinityGridLayoutGroup)o;
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.updateChildrenCallback = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index updateChildrenCallback on a nil value" : e.Message);
		}
	}
}
