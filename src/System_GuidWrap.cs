/*
 * Exposes System.Guid to Lua scripts as a class whose functions are plain callbacks that read
 * their arguments from the Lua stack, call the matching Guid member and push one result back.
 * Register must run to bind these callbacks under Lua names, including the "New" constructor, the
 * "__eq" and "__tostring" metamethods and a read-only "Empty" field. Overloads are resolved by
 * argument count first and then by stack type checks, in the order the branches appear. Any .NET
 * exception thrown inside a callback is caught and handed to toluaL_exception, so it surfaces as a
 * Lua error.
 */
using System;
using LuaInterface;

public class System_GuidWrap
{
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateSystem_Guid(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			Guid obj;
			if (num == 1 && TypeChecker.CheckTypes<string>(L, 1))
			{
				string text = ToLua.ToString(L, 1);
				// A malformed string makes the Guid constructor throw FormatException, which the
				// catch below turns into a Lua error.
				obj = new Guid(text);
				ToLua.PushValue(L, obj);
				result = 1;
			}
			else if (num == 1 && TypeChecker.CheckTypes<byte[]>(L, 1))
			{
				byte[] bytes = ToLua.CheckByteBuffer(L, 1);
				// The Guid(byte[]) constructor needs exactly 16 bytes and throws ArgumentException
				// for any other length.
				obj = new Guid(bytes);
				ToLua.PushValue(L, obj);
				result = 1;
			}
			else if (num == 4 && TypeChecker.CheckTypes<int, short, short, byte[]>(L, 1))
			{
				// Lua numbers arrive as doubles, and the cast truncates toward zero, so 3.7
				// becomes 3.
				int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
				short arg1 = (short)LuaDLL.lua_tonumber(L, 2);
				short arg2 = (short)LuaDLL.lua_tonumber(L, 3);
				// The trailing array of this overload must hold exactly 8 bytes, or the Guid
				// constructor throws.
				byte[] arg3 = ToLua.CheckByteBuffer(L, 4);
				obj = new Guid(arg0, arg1, arg2, arg3);
				ToLua.PushValue(L, obj);
				result = 1;
			}
			else if (num == 11 && TypeChecker.CheckTypes<uint, ushort, ushort, byte, byte, byte, byte, byte, byte, byte, byte>(L, 1))
			{
				uint arg0 = (uint)LuaDLL.lua_tonumber(L, 1);
				ushort arg1 = (ushort)LuaDLL.lua_tonumber(L, 2);
				ushort arg2 = (ushort)LuaDLL.lua_tonumber(L, 3);
				byte arg3 = (byte)LuaDLL.lua_tonumber(L, 4);
				byte arg4 = (byte)LuaDLL.lua_tonumber(L, 5);
				byte arg5 = (byte)LuaDLL.lua_tonumber(L, 6);
				byte arg6 = (byte)LuaDLL.lua_tonumber(L, 7);
				byte arg7 = (byte)LuaDLL.lua_tonumber(L, 8);
				byte arg8 = (byte)LuaDLL.lua_tonumber(L, 9);
				byte arg9 = (byte)LuaDLL.lua_tonumber(L, 10);
				byte arg10 = (byte)LuaDLL.lua_tonumber(L, 11);
				obj = new Guid(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10);
				ToLua.PushValue(L, obj);
				result = 1;
			}
			else if (num == 11 && TypeChecker.CheckTypes<int, short, short, byte, byte, byte, byte, byte, byte, byte, byte>(L, 1))
			{
				int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
				short arg1 = (short)LuaDLL.lua_tonumber(L, 2);
				short arg2 = (short)LuaDLL.lua_tonumber(L, 3);
				byte arg3 = (byte)LuaDLL.lua_tonumber(L, 4);
				byte arg4 = (byte)LuaDLL.lua_tonumber(L, 5);
				byte arg5 = (byte)LuaDLL.lua_tonumber(L, 6);
				byte arg6 = (byte)LuaDLL.lua_tonumber(L, 7);
				byte arg7 = (byte)LuaDLL.lua_tonumber(L, 8);
				byte arg8 = (byte)LuaDLL.lua_tonumber(L, 9);
				byte arg9 = (byte)LuaDLL.lua_tonumber(L, 10);
				byte arg10 = (byte)LuaDLL.lua_tonumber(L, 11);
				obj = new Guid(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10);
				ToLua.PushValue(L, obj);
				result = 1;
			}
			else
			{
				if (num != 0)
				{
					return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: System.Guid.New");
				}
				obj = default(Guid);
				ToLua.PushValue(L, obj);
				result = 1;
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CompareTo(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			Guid guid;
			if (num == 2 && TypeChecker.CheckTypes<Guid, Guid>(L, 1))
			{
				guid = (Guid)ToLua.ToObject(L, 1);
				Guid value = StackTraits<Guid>.To(L, 2);
				int value2 = guid.CompareTo(value);
				LuaDLL.lua_pushinteger(L, value2);
				// The guid is handed back to argument slot 1 through SetBack after the call, as
				// every instance method here that takes the guid in slot 1 and not in separate
				// argument form does.
				ToLua.SetBack(L, 1, guid);
				result = 1;
			}
			else if (num == 2 && TypeChecker.CheckTypes<Guid, object>(L, 1))
			{
				guid = (Guid)ToLua.ToObject(L, 1);
				object value3 = ToLua.ToVarObject(L, 2);
				int value2 = guid.CompareTo(value3);
				LuaDLL.lua_pushinteger(L, value2);
				ToLua.SetBack(L, 1, guid);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: System.Guid.CompareTo");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Equals(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			Guid guid;
			if (num == 2 && TypeChecker.CheckTypes<Guid, Guid>(L, 1))
			{
				guid = (Guid)ToLua.ToObject(L, 1);
				Guid value = StackTraits<Guid>.To(L, 2);
				bool value2 = guid.Equals(value);
				LuaDLL.lua_pushboolean(L, value2);
				ToLua.SetBack(L, 1, guid);
				result = 1;
			}
			else if (num == 2 && TypeChecker.CheckTypes<Guid, object>(L, 1))
			{
				guid = (Guid)ToLua.ToObject(L, 1);
				object value3 = ToLua.ToVarObject(L, 2);
				bool value2 = guid.Equals(value3);
				LuaDLL.lua_pushboolean(L, value2);
				ToLua.SetBack(L, 1, guid);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: System.Guid.Equals");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetHashCode(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Guid guid = (Guid)ToLua.CheckObject(L, 1, typeof(Guid));
			int value = guid.GetHashCode();
			LuaDLL.lua_pushinteger(L, value);
			ToLua.SetBack(L, 1, guid);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int NewGuid(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			Guid value = Guid.NewGuid();
			ToLua.PushValue(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ToByteArray(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Guid guid = (Guid)ToLua.CheckObject(L, 1, typeof(Guid));
			// The array holds 16 bytes in the same layout that the byte[] constructor in
			// _CreateSystem_Guid accepts, so the value round-trips.
			byte[] array = guid.ToByteArray();
			ToLua.Push(L, array);
			ToLua.SetBack(L, 1, guid);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ToString(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			Guid guid;
			if (num == 1 && TypeChecker.CheckTypes<Guid>(L, 1))
			{
				guid = (Guid)ToLua.ToObject(L, 1);
				string s = guid.ToString();
				LuaDLL.lua_pushstring(L, s);
				result = 1;
			}
			else if (num == 2 && TypeChecker.CheckTypes<Guid, string>(L, 1))
			{
				guid = (Guid)ToLua.ToObject(L, 1);
				string format = ToLua.ToString(L, 2);
				string s = guid.ToString(format);
				LuaDLL.lua_pushstring(L, s);
				result = 1;
			}
			else if (num == 3 && TypeChecker.CheckTypes<Guid, string, IFormatProvider>(L, 1))
			{
				guid = (Guid)ToLua.ToObject(L, 1);
				string format = ToLua.ToString(L, 2);
				IFormatProvider provider = (IFormatProvider)ToLua.ToObject(L, 3);
				string s = guid.ToString(format, provider);
				LuaDLL.lua_pushstring(L, s);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: System.Guid.ToString");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Guid left = StackTraits<Guid>.To(L, 1);
			Guid right = StackTraits<Guid>.To(L, 2);
			bool value = left == right;
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Empty(IntPtr L)
	{
		int result;
		try
		{
			ToLua.PushValue(L, Guid.Empty);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	public static void Register(LuaState L)
	{
		// Every registration must fall between BeginClass and EndClass so that the names land on
		// the Guid class table.
		L.BeginClass(typeof(Guid), null, null);
		L.RegFunction("CompareTo", CompareTo);
		L.RegFunction("Equals", Equals);
		L.RegFunction("GetHashCode", GetHashCode);
		L.RegFunction("NewGuid", NewGuid);
		L.RegFunction("ToByteArray", ToByteArray);
		L.RegFunction("ToString", ToString);
		// The constructor is exposed as "New", so Lua code creates a value by calling
		// System.Guid.New(...).
		L.RegFunction("New", _CreateSystem_Guid);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// A null setter makes "Empty" read-only from Lua.
		L.RegVar("Empty", get_Empty, null);
		L.EndClass();
	}
}
