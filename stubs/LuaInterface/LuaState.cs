// Stands in for the ToLua runtime's LuaState: one Lua 5.4 state (KeraLua) with class registration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using KL = KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        static readonly List<Delegate> keep = new List<Delegate>();   // native callbacks stay alive
        internal static readonly IntPtr Marker = new IntPtr(0x70E1A);  // light userdata: "an error follows"

        // Helpers in Lua: the error-marker wrapper and the class tables' metamethods.
        const string Boot = @"
local MARK, gc, ridx, rnewidx, eq, tostr, lookup, sidx, snewidx = ...
local error, rawget, rawset, setmetatable, type = error, rawget, rawset, setmetatable, type
local function chk(a, ...) if a == MARK then error((...), 2) end return a, ... end
local function wrap(f) return function(...) return chk(f(...)) end end
ridx, rnewidx, eq, tostr = wrap(ridx), wrap(rnewidx), wrap(eq), wrap(tostr)
lookup, sidx, snewidx = wrap(lookup), wrap(sidx), wrap(snewidx)
local H = {wrap = wrap}
H.object = {__index = ridx, __newindex = rnewidx, __eq = eq, __tostring = tostr, __gc = gc}
H.cache = setmetatable({}, {__mode = 'v'})
H.types = setmetatable({}, {__mode = 'k'})   -- class table -> System.Type
-- An unset name in _G or a namespace table resolves to the C# type (or namespace) of that full name.
local names = setmetatable({}, {__mode = 'k'})
local space = {}
function space.__index(t, k)
  if type(k) ~= 'string' then return nil end
  local full = names[t] and names[t] .. '.' .. k or k
  local v = lookup(full)
  if not v then return nil end
  if v == true then
    v = setmetatable({}, space); names[v] = full
  else
    local T = v
    v = setmetatable({}, {__index = function(_, k) return sidx(T, k) end, __newindex = function(_, k, x) snewidx(T, k, x) end})
    H.types[v] = T
  end
  rawset(t, k, v)
  return v
end
setmetatable(_G, space)
function typeof(c) return H.types[c] end
function H.path(name)
  local t, full = _G
  for k in name:gmatch('[^.]+') do
    full = full and full .. '.' .. k or k
    local n = rawget(t, k)
    if n == nil then n = setmetatable({}, space); names[n] = full; rawset(t, k, n) end
    t = n
  end
  return t
end
function H.get(name)
  local v = _G
  for k in name:gmatch('[^.]+') do
    if type(v) ~= 'table' then return nil end
    v = v[k]
  end
  return v
end
function H.addpath(dir) package.path = dir .. '/?.lua;' .. package.path end
local function find(c, k)
  while c do
    local v = rawget(c, k)
    if v ~= nil then return v end
    local g = rawget(c, '.get')[k]
    if g then return nil, g end
    c = rawget(c, '.base')
  end
end
local function findset(c, k)
  while c do
    local s = rawget(c, '.set')[k]
    if s then return s end
    if rawget(c, '.get')[k] then return false end
    c = rawget(c, '.base')
  end
end
function H.class(C, gets, sets, base, T)
  rawset(C, '.get', gets); rawset(C, '.set', sets); rawset(C, '.base', base)
  if T then H.types[C] = T end
  C.__gc = gc
  C.__index = function(o, k)
    local v, g = find(C, k)
    if g then return g(o) end
    if v ~= nil then return v end
    return ridx(o, k)
  end
  C.__newindex = function(o, k, v)
    local s = findset(C, k)
    if s then return s(o, v) end
    if s == false then error('field or property ' .. tostring(k) .. ' is read-only', 2) end
    return rnewidx(o, k, v)
  end
  setmetatable(C, {
    __index = function(t, k)
      local v, g = find(C, k)
      if g then return g(t) end
      return v
    end,
    __newindex = function(t, k, v)
      local s = findset(C, k)
      if s then return s(t, v) end
      error('field or property ' .. tostring(k) .. (s == false and ' is read-only' or ' does not exist'), 2)
    end})
end
function H.traceback(e) return debug.traceback(tostring(e), 2) end
return H";

        internal readonly KL.Lua L;
        internal readonly List<object> objects = new List<object>();
        internal readonly Stack<int> free = new Stack<int>();
        internal readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        internal readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        internal readonly Dictionary<Type, int> metas = new Dictionary<Type, int>();
        internal readonly Dictionary<(Type, string), int> methods = new Dictionary<(Type, string), int>();
        readonly List<string> searchPaths = new List<string>();
        internal int helpers, objectMeta, cache;
        readonly IntPtr handle;
        int classTop;
        Type classType;

        public LuaState()
        {
            L = new KL.Lua(true);
            handle = L.Handle;
            states[handle] = this;
            L.LoadString(Boot, "tolua");
            L.PushLightUserData(Marker);
            Push(ToLua.Gc, false);
            Push(ToLua.Index, false);
            Push(ToLua.NewIndex, false);
            Push(ToLua.Eq, false);
            Push(ToLua.op_ToString, false);
            Push(ToLua.Lookup, false);
            Push(ToLua.StaticIndex, false);
            Push(ToLua.StaticNewIndex, false);
            L.Call(9, 1);
            helpers = L.Ref(KL.LuaRegistry.Index);
            objectMeta = RefField("object");
            cache = RefField("cache");
        }

        internal static LuaState Get(IntPtr L)
        {
            LuaState s;
            states.TryGetValue(KL.Lua.FromIntPtr(L).MainThread.Handle, out s);
            return s;
        }

        int RefField(string name)
        {
            PushHelper(name);
            return L.Ref(KL.LuaRegistry.Index);
        }

        internal void PushHelper(string name, KL.Lua l = null)
        {
            l = l ?? L;
            l.RawGetInteger(KL.LuaRegistry.Index, helpers);
            l.GetField(-1, name);
            l.Remove(-2);
        }

        // Pushes a C# function; wrapped ones turn the error marker into a Lua error.
        internal void Push(LuaCSFunction f, bool wrapped = true, KL.Lua l = null)
        {
            l = l ?? L;
            KL.LuaFunction fn = p =>
            {
                try { return f(p); }
                catch (Exception e) { return LuaDLL.toluaL_exception(p, e); }
            };
            keep.Add(fn);
            if (wrapped) PushHelper("wrap", l);
            l.PushCFunction(fn);
            if (wrapped) l.Call(1, 1);
        }

        // Calls a helper with string arguments under pcall; throws LuaException on error.
        void CallHelper(string name, int results, params string[] args)
        {
            PushHelper(name);
            foreach (string a in args) LuaDLL.lua_pushstring(L.Handle, a);
            PCall(args.Length, results);
        }

        internal void PCall(int nargs, int nresults)
        {
            int fn = L.GetTop() - nargs;
            PushHelper("traceback");
            L.Insert(fn);
            KL.LuaStatus st = L.PCall(nargs, nresults, fn);
            L.Remove(fn);
            if (st != KL.LuaStatus.OK)
            {
                string msg = LuaDLL.lua_tostring(L.Handle, -1);
                L.Pop(1);
                throw new LuaException(msg);
            }
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            string n = name ?? t.Name;
            BeginTable(string.IsNullOrEmpty(t.Namespace) ? n : t.Namespace + "." + n);
            classType = t;
            if (baseType != null && classes.ContainsKey(baseType))
            {
                L.RawGetInteger(KL.LuaRegistry.Index, classes[baseType]);
                L.Replace(classTop + 3);
            }
        }

        public void EndClass()
        {
            L.PushCopy(classTop);
            classes[classType] = L.Ref(KL.LuaRegistry.Index);
            metas.Clear();
            ToLua.Push(L.Handle, classType);
            EndStaticLibs();
        }

        public void BeginStaticLibs(string name)
        {
            BeginTable(name);
            classType = null;
        }

        public void EndStaticLibs()
        {
            PushHelper("class");
            L.Insert(classTop);
            PCall(L.GetTop() - classTop, 0);
        }

        // Stack while registering: class table, getters, setters, base class table (or nil), then the type.
        void BeginTable(string path)
        {
            CallHelper("path", 1, path);
            classTop = L.GetTop();
            L.NewTable();
            L.NewTable();
            L.PushNil();
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            L.PushString(name);
            Push(func);
            L.RawSet(classTop);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            Push(get);
            L.SetField(classTop + 1, name);
            if (set == null) return;
            Push(set);
            L.SetField(classTop + 2, name);
        }

        /// <summary>
        /// Any path is accepted here and only normalised to forward slashes with no trailing slash;
        /// ToLua's AddSearchPath throws a LuaException for a path that is not rooted.
        /// </summary>
        public void AddSearchPath(string fullPath)
        {
            fullPath = fullPath.Replace('\\', '/').TrimEnd('/');
            searchPaths.Add(fullPath);
            CallHelper("addpath", 0, fullPath);
        }

        // Finds the file under the search paths (or as given), then runs it.
        public void DoFile(string fileName)
        {
            // The file name is tried exactly as given, first under each search path in the order
            // added and then on its own, with no ".lua" appended; ToLua's file lookup adds that
            // extension when it is missing.
            string path = searchPaths.Select(d => Path.Combine(d, fileName)).Append(fileName).FirstOrDefault(File.Exists);
            if (path == null) throw new LuaException("cannot open " + fileName);
            Run(File.ReadAllBytes(path), "@" + path);
        }

        void Run(byte[] code, string name)
        {
            if (L.LoadBuffer(code, name) != KL.LuaStatus.OK)
            {
                string msg = LuaDLL.lua_tostring(L.Handle, -1);
                L.Pop(1);
                throw new LuaException(msg);
            }
            PCall(0, 0);
        }

        // "Module.Func" or a global name; null when it is not a function.
        public LuaFunction GetFunction(string funcName)
        {
            // A name that is missing or not a function gives null without any log line, whereas
            // ToLua's GetFunction logs the miss by default; each call here also takes a new
            // registry reference and returns a new LuaFunction rather than a cached one.
            CallHelper("get", 1, funcName);
            if (L.Type(-1) != KL.LuaType.Function)
            {
                L.Pop(1);
                return null;
            }
            return new LuaFunction(this, L.Ref(KL.LuaRegistry.Index));
        }

        public void Dispose()
        {
            if (!Alive) return;
            L.Close();
            states.Remove(handle);
        }

        internal bool Alive => states.ContainsKey(handle);
    }
}
