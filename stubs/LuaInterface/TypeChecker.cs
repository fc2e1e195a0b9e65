// Stands in for the ToLua runtime's TypeChecker and StackTraits: overload checks of stack slots.
using System;

namespace LuaInterface
{
    public static class TypeChecker
    {
        static bool Check(IntPtr L, int pos, params Type[] ts)
        {
            object v;
            for (int i = 0; i < ts.Length; i++)
                if (!ToLua.Convert(L, pos + i, ts[i], false, out v)) return false;
            return true;
        }

        public static bool CheckTypes<T1>(IntPtr L, int pos) => Check(L, pos, typeof(T1));
        public static bool CheckTypes<T1, T2>(IntPtr L, int pos) => Check(L, pos, typeof(T1), typeof(T2));
        public static bool CheckTypes<T1, T2, T3>(IntPtr L, int pos) => Check(L, pos, typeof(T1), typeof(T2), typeof(T3));
        public static bool CheckTypes<T1, T2, T3, T4>(IntPtr L, int pos) => Check(L, pos, typeof(T1), typeof(T2), typeof(T3), typeof(T4));

        public static bool CheckTypes<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(IntPtr L, int pos) =>
            Check(L, pos, typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6),
                typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11));
    }

    public static class StackTraits<T>
    {
        public static T To(IntPtr L, int pos) => (T)ToLua.CheckObject(L, pos, typeof(T));
    }
}
