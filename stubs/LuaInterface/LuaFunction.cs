// Stands in for the ToLua runtime's LuaFunction, LuaException, LuaByteBuffer and small attribute types.
using System;
using KL = KeraLua;

namespace LuaInterface
{
    // A Lua function held by a registry reference.
    public class LuaFunction : IDisposable
    {
        readonly LuaState state;
        int reference;

        internal LuaFunction(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        internal void Push(IntPtr L) => LuaDLL.S(L).RawGetInteger(KL.LuaRegistry.Index, reference);

        // Runs the function protected; a Lua error comes back as a LuaException.
        public object[] Call(params object[] args)
        {
            if (reference == 0 || !state.Alive) throw new LuaException("the LuaFunction has been disposed");
            KL.Lua l = state.L;
            int top = l.GetTop();
            Push(l.Handle);
            args = args ?? new object[] { null };
            foreach (object a in args) ToLua.Push(l.Handle, a);
            try
            {
                state.PCall(args.Length, -1);
                object[] r = new object[l.GetTop() - top];
                for (int i = 0; i < r.Length; i++) r[i] = ToLua.ToVarObject(l.Handle, top + 1 + i);
                return r;
            }
            finally { l.SetTop(top); }
        }

        public void Dispose()
        {
            if (reference != 0 && state.Alive) state.L.Unref(KL.LuaRegistry.Index, reference);
            reference = 0;
        }
    }

    public class LuaException : Exception
    {
        public LuaException(string msg) : base(msg) { }
    }

    // Bytes that reach Lua as a Lua string.
    public class LuaByteBuffer
    {
        public byte[] buffer;

        public LuaByteBuffer(byte[] buf)
        {
            buffer = buf;
        }
    }

    // A byte[] field marked with it reaches Lua as a Lua string.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Parameter)]
    public class LuaByteBufferAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t) { }
    }

    // Debug record for LuaHook (no hooks are set by this runtime).
    public struct Lua_Debug { }
}
