// Stands in for the ToLua runtime's ToLua class: moving C# values to and from the Lua stack.
// C# objects are userdata holding an index into the state's object table; members of types
// without a Wrap are reached by reflection (standing in for ToLua's generated engine bindings).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using KL = KeraLua;

namespace LuaInterface
{
    public static class ToLua
    {
        const int Magic = 0x70E1A0B1;
        static readonly Dictionary<(Type, string), MemberInfo[]> members = new Dictionary<(Type, string), MemberInfo[]>();
        static readonly Dictionary<Assembly, HashSet<string>> namespaces = new Dictionary<Assembly, HashSet<string>>();

        internal static LuaException ArgError(IntPtr L, int pos, string expected)
        {
            KL.Lua l = LuaDLL.S(L);
            object o = ToObject(L, pos);
            string got = o != null ? o.GetType().FullName : l.TypeName(l.Type(pos));
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, expected, got));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count) throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
        }

        public static object CheckObject<T>(IntPtr L, int pos) => CheckObject(L, pos, typeof(T));

        public static object CheckObject(IntPtr L, int pos, Type t)
        {
            object v;
            if (!Convert(L, pos, t, true, out v)) throw ArgError(L, pos, t.FullName);
            return v;
        }

        static int Slot(IntPtr L, int pos)
        {
            KL.Lua l = LuaDLL.S(L);
            if (l.Type(pos) != KL.LuaType.UserData) return -1;
            IntPtr p = l.ToUserData(pos);
            return Marshal.ReadInt32(p) == Magic ? Marshal.ReadInt32(p, 4) : -1;
        }

        public static object ToObject(IntPtr L, int pos)
        {
            int id = Slot(L, pos);
            return id < 0 ? null : LuaState.Get(L).objects[id];
        }

        public static object ToVarObject(IntPtr L, int pos)
        {
            KL.Lua l = LuaDLL.S(L);
            switch (l.Type(pos))
            {
                case KL.LuaType.Boolean: return l.ToBoolean(pos);
                case KL.LuaType.Number: return l.ToNumber(pos);
                case KL.LuaType.String: return LuaDLL.lua_tostring(L, pos);
                case KL.LuaType.UserData: return ToObject(L, pos);
                case KL.LuaType.Function: return ToLuaFunction(L, pos);
                default: return null;
            }
        }

        // Writes a changed value-type copy back into the userdata at pos.
        public static void SetBack(IntPtr L, int pos, object o)
        {
            int id = Slot(L, pos);
            if (id >= 0) LuaState.Get(L).objects[id] = o;
        }

        public static string CheckString(IntPtr L, int pos)
        {
            KL.Lua l = LuaDLL.S(L);
            if (l.IsNil(pos)) return null;
            if (!l.IsStringOrNumber(pos)) throw ArgError(L, pos, "string");
            return LuaDLL.lua_tostring(L, pos);
        }

        public static string ToString(IntPtr L, int pos) => LuaDLL.lua_tostring(L, pos);

        public static byte[] CheckByteBuffer(IntPtr L, int pos)
        {
            object v;
            if (!Convert(L, pos, typeof(byte[]), true, out v)) throw ArgError(L, pos, "string");
            return (byte[])v;
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int pos)
        {
            KL.Lua l = LuaDLL.S(L);
            if (l.IsNil(pos)) return null;
            if (l.Type(pos) != KL.LuaType.Function) throw ArgError(L, pos, "function");
            return ToLuaFunction(L, pos);
        }

        static LuaFunction ToLuaFunction(IntPtr L, int pos)
        {
            KL.Lua l = LuaDLL.S(L);
            l.PushCopy(pos);
            return new LuaFunction(LuaState.Get(L), l.Ref(KL.LuaRegistry.Index));
        }

        public static void PushObject(IntPtr L, object o) => Push(L, o);

        public static void PushValue<T>(IntPtr L, T v) where T : struct => Push(L, v);

        // Numbers, strings, booleans and functions as Lua values; byte buffers as Lua strings;
        // everything else (enums and structs boxed) as userdata.
        public static void Push(IntPtr L, object o)
        {
            KL.Lua l = LuaDLL.S(L);
            switch (o)
            {
                case null: l.PushNil(); break;
                case bool b: l.PushBoolean(b); break;
                case string s: LuaDLL.lua_pushstring(L, s); break;
                case LuaFunction f: f.Push(L); break;
                case LuaByteBuffer bb: l.PushBuffer(bb.buffer); break;
                case double or float or decimal: l.PushNumber(System.Convert.ToDouble(o)); break;
                case Enum: PushUserData(L, o); break;
                // Integral primitives, including long and ulong, reach Lua as native Lua integers
                // through ToInt64, so a ulong above long.MaxValue throws OverflowException; ToLua
                // on LuaJIT pushes int values as Lua numbers and long values as its own int64
                // userdata.
                case IConvertible when o.GetType().IsPrimitive: l.PushInteger(System.Convert.ToInt64(o)); break;
                default: PushUserData(L, o); break;
            }
        }

        static void PushUserData(IntPtr L, object o)
        {
            KL.Lua l = LuaDLL.S(L);
            LuaState s = LuaState.Get(L);
            bool byRef = !o.GetType().IsValueType;
            int id;
            if (byRef && s.ids.TryGetValue(o, out id))
            {
                // The same object gives the same userdata while Lua still holds it.
                l.RawGetInteger(KL.LuaRegistry.Index, s.cache);
                l.RawGetInteger(-1, id);
                l.Remove(-2);
                if (!l.IsNil(-1)) return;
                l.Pop(1);
            }
            id = s.free.Count > 0 ? s.free.Pop() : s.objects.Count;
            if (id == s.objects.Count) s.objects.Add(o);
            else s.objects[id] = o;
            IntPtr p = l.NewUserData(8);
            Marshal.WriteInt32(p, Magic);
            Marshal.WriteInt32(p, 4, id);
            l.RawGetInteger(KL.LuaRegistry.Index, Meta(s, o.GetType()));
            l.SetMetaTable(-2);
            if (!byRef) return;
            s.ids[o] = id;
            l.RawGetInteger(KL.LuaRegistry.Index, s.cache);
            l.PushCopy(-2);
            l.RawSetInteger(-2, id);
            l.Pop(1);
        }

        // The class table of the type or its nearest registered base, else the reflection metatable.
        static int Meta(LuaState s, Type type)
        {
            int r;
            if (s.metas.TryGetValue(type, out r)) return r;
            r = s.objectMeta;
            for (Type t = type; t != null; t = t.BaseType)
                if (s.classes.TryGetValue(t, out int c)) { r = c; break; }
            return s.metas[type] = r;
        }

        // True when the value at pos converts to t; the value is made only when make is set.
        internal static bool Convert(IntPtr L, int pos, Type t, bool make, out object v)
        {
            KL.Lua l = LuaDLL.S(L);
            v = null;
            if (t.IsByRef) t = t.GetElementType();
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            switch (l.Type(pos))
            {
                case KL.LuaType.None:
                case KL.LuaType.Nil:
                    return !t.IsValueType || u != t;
                case KL.LuaType.Boolean:
                    if (make) v = l.ToBoolean(pos);
                    return u == typeof(bool) || t == typeof(object);
                case KL.LuaType.Number:
                    if (t == typeof(object)) { if (make) v = l.ToNumber(pos); return true; }
                    if (u.IsEnum) { if (make) v = Enum.ToObject(u, (long)l.ToNumber(pos)); return true; }
                    if (!u.IsPrimitive || u == typeof(bool) || u == typeof(IntPtr) || u == typeof(UIntPtr)) return false;
                    if (make) v = l.IsInteger(pos) ? System.Convert.ChangeType(l.ToInteger(pos), u) : System.Convert.ChangeType(l.ToNumber(pos), u);
                    return true;
                case KL.LuaType.String:
                    if (t == typeof(string) || t == typeof(object)) { if (make) v = LuaDLL.lua_tostring(L, pos); return true; }
                    if (t == typeof(byte[])) { if (make) v = l.ToBuffer(pos, false); return true; }
                    if (t == typeof(LuaByteBuffer)) { if (make) v = new LuaByteBuffer(l.ToBuffer(pos, false)); return true; }
                    return false;
                case KL.LuaType.UserData:
                    v = ToObject(L, pos);
                    return v != null && u.IsInstanceOfType(v);
                case KL.LuaType.Function:
                    if (t == typeof(LuaFunction) || t == typeof(object)) { if (make) v = ToLuaFunction(L, pos); return true; }
                    if (!typeof(Delegate).IsAssignableFrom(t)) return false;
                    if (make) v = ToDelegate(t, ToLuaFunction(L, pos));
                    return true;
                default:
                    return false;
            }
        }

        // A delegate of type t that calls the Lua function (its first result is the return value).
        static Delegate ToDelegate(Type t, LuaFunction f)
        {
            MethodInfo inv = t.GetMethod("Invoke");
            ParameterExpression[] ps = inv.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression call = Expression.Call(Expression.Constant(f), typeof(LuaFunction).GetMethod("Call"),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (inv.ReturnType != typeof(void))
                call = Expression.Convert(Expression.Call(typeof(ToLua).GetMethod(nameof(First), BindingFlags.NonPublic | BindingFlags.Static),
                    call, Expression.Constant(inv.ReturnType)), inv.ReturnType);
            return Expression.Lambda(t, call, ps).Compile();
        }

        static object First(object[] r, Type t)
        {
            object v = r.Length > 0 ? r[0] : null;
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            return t.IsInstanceOfType(v) ? v : System.Convert.ChangeType(v, t);
        }

        static MemberInfo[] Members(Type t, string name)
        {
            MemberInfo[] ms;
            if (!members.TryGetValue((t, name), out ms))
                members[(t, name)] = ms = t.GetMember(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                    .Where(m => m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0
                        || m is MethodInfo mi && !mi.ContainsGenericParameters).ToArray();
            return ms;
        }

        static LuaException NoMember(Type t, string k) =>
            new LuaException(string.Format("field or property {0} does not exist in {1}", k, t.FullName));

        static bool IsStatic(MemberInfo m) =>
            m is FieldInfo f ? f.IsStatic : m is PropertyInfo p ? p.GetMethod?.IsStatic == true : ((MethodInfo)m).IsStatic;

        // __index by reflection: property or field value, or a function calling the method.
        internal static int Index(IntPtr L)
        {
            object o = ToObject(L, 1);
            string k = LuaDLL.lua_tostring(L, 2);
            if (o == null || k == null) throw new LuaException("attempt to index " + k + " on a nil value");
            MemberInfo[] ms = Members(o.GetType(), k);
            if (ms.Length == 0) throw NoMember(o.GetType(), k);
            Get(L, o, o.GetType(), k, ms[0]);
            return 1;
        }

        static void Get(IntPtr L, object o, Type t, string k, MemberInfo m)
        {
            if (m is PropertyInfo p) Push(L, p.GetValue(o));
            else if (m is FieldInfo f)
            {
                object v = f.GetValue(o);
                if (v is byte[] b && f.IsDefined(typeof(LuaByteBufferAttribute))) v = new LuaByteBuffer(b);
                Push(L, v);
            }
            else PushMethod(L, t, k, Members(t, k).Cast<MethodBase>().ToArray());
        }

        internal static int NewIndex(IntPtr L)
        {
            object o = ToObject(L, 1);
            string k = LuaDLL.lua_tostring(L, 2);
            if (o == null || k == null) throw new LuaException("attempt to index " + k + " on a nil value");
            Set(L, o, o.GetType(), k, Members(o.GetType(), k).FirstOrDefault());
            return 0;
        }

        static void Set(IntPtr L, object o, Type owner, string k, MemberInfo m)
        {
            object v;
            Type t = m is PropertyInfo p ? p.PropertyType : (m as FieldInfo)?.FieldType;
            if (t == null) throw NoMember(owner, k);
            if (!Convert(L, 3, t, true, out v)) throw ArgError(L, 3, t.FullName);
            if (m is PropertyInfo pi) pi.SetValue(o, v);
            else ((FieldInfo)m).SetValue(o, v);
        }

        // A class with no Wrap, named in a script: slot 1 is its System.Type. Static members by the same
        // reflection as objects; New calls a matching constructor; another name is nil.
        internal static int StaticIndex(IntPtr L)
        {
            Type t = (Type)ToObject(L, 1);
            string k = LuaDLL.lua_tostring(L, 2);
            MemberInfo m = Members(t, k).FirstOrDefault(IsStatic);
            if (m != null) Get(L, null, t, k, m);
            else if (k == "New") PushMethod(L, t, ConstructorInfo.ConstructorName, t.GetConstructors());
            else LuaDLL.S(L).PushNil();
            return 1;
        }

        internal static int StaticNewIndex(IntPtr L)
        {
            Type t = (Type)ToObject(L, 1);
            string k = LuaDLL.lua_tostring(L, 2);
            Set(L, null, t, k, Members(t, k).FirstOrDefault(IsStatic));
            return 0;
        }

        // The type of that full name in the loaded assemblies; true when it names a namespace; else false.
        internal static int Lookup(IntPtr L)
        {
            string name = LuaDLL.lua_tostring(L, 1);
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            Type t = all.Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            if (t != null) Push(L, t);
            else LuaDLL.lua_pushboolean(L, all.Any(a => Namespaces(a).Contains(name)));
            return 1;
        }

        static HashSet<string> Namespaces(Assembly a)
        {
            HashSet<string> set;
            if (namespaces.TryGetValue(a, out set)) return set;
            Type[] types;
            try { types = a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            namespaces[a] = set = new HashSet<string>();
            foreach (Type t in types)
                for (string n = t.Namespace; !string.IsNullOrEmpty(n); n = n.Substring(0, Math.Max(0, n.LastIndexOf('.'))))
                    set.Add(n);
            return set;
        }

        static void PushMethod(IntPtr L, Type t, string name, MethodBase[] ms)
        {
            KL.Lua l = LuaDLL.S(L);
            LuaState s = LuaState.Get(L);
            int r;
            if (!s.methods.TryGetValue((t, name), out r))
            {
                s.Push(p => Invoke(p, ms, t.FullName + "." + name), true, l);
                s.methods[(t, name)] = r = l.Ref(KL.LuaRegistry.Index);
            }
            l.RawGetInteger(KL.LuaRegistry.Index, r);
        }

        // Calls the first overload whose parameters all convert (self in slot 1 for instance methods).
        static int Invoke(IntPtr L, MethodBase[] ms, string name)
        {
            int n = LuaDLL.lua_gettop(L);
            foreach (MethodBase m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                bool instance = !m.IsStatic && m is MethodInfo;
                int first = instance ? 2 : 1;
                object self = instance ? ToObject(L, 1) : null, v;
                if (n - first + 1 != ps.Length || instance && !m.DeclaringType.IsInstanceOfType(self)) continue;
                int i = 0;
                while (i < ps.Length && Convert(L, first + i, ps[i].ParameterType, false, out v)) i++;
                if (i < ps.Length) continue;
                object[] args = new object[ps.Length];
                for (i = 0; i < ps.Length; i++) Convert(L, first + i, ps[i].ParameterType, true, out args[i]);
                object r = m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(self, args);
                if (m is MethodInfo mi && mi.ReturnType == typeof(void)) return 0;
                Push(L, r);
                return 1;
            }
            throw new LuaException("invalid arguments to method: " + name);
        }

        internal static int Gc(IntPtr L)
        {
            int id = Slot(L, 1);
            LuaState s = LuaState.Get(L);
            if (id < 0 || s == null) return 0;
            object o = s.objects[id];
            s.objects[id] = null;
            s.free.Push(id);
            if (o != null && s.ids.TryGetValue(o, out int cur) && cur == id) s.ids.Remove(o);
            return 0;
        }

        internal static int Eq(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Equals(ToObject(L, 1), ToObject(L, 2)));
            return 1;
        }

        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o != null ? o.ToString() : "null");
            return 1;
        }
    }
}
