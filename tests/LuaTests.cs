/*
 * Runs game types through the Lua bridge. Each test has LuaRun write a script, start the framework
 * and call functions of the Lua table T with C# objects, then checks the results and the state C#
 * sees afterwards. Lua numbers return as doubles, missing or failing calls as null, and values set
 * from Lua must land in the same static or component state that C# reads.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening.Plugins.Options;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Starts the framework as MainScene does, with a Main.lua holding the given code (a table T of functions).
static class LuaRun
{
    public static void Start(string code)
    {
        World.Start();
        // WriteAllText needs the folder to exist.
        Directory.CreateDirectory(LuaConst.luaResDir);
        File.WriteAllText(Path.Combine(LuaConst.luaResDir, "Main.lua"), "T = {}\n" + code);
        new GameObject("Main").AddComponent<Main>();
        // One frame lets Main start the framework and load Main.lua before any Call.
        World.Frames(1);
    }

    public static object[] Call(string func, params object[] args) => Util.CallMethod("T", func, args);
}

public class LuaTests
{
    [Fact]
    public void CallMethodPassesArgumentsAndReturnsResultsOrNull()
    {
        World.Start();
        // With no script loaded, the call yields null rather than throwing.
        Assert.Null(Util.CallMethod("T", "f"));
        LuaRun.Start("function T.f(a, b) return a + b, a .. b end\nfunction T.bad() error('boom') end");
        // Lua numbers come back as doubles: 2 + 3 gives 5.0, and .. joins them into "23".
        Assert.Equal(new object[] { 5.0, "23" }, LuaRun.Call("f", 2, 3));
        Assert.Null(Util.CallMethod("None", "f"));
        Assert.Null(LuaRun.Call("none"));
        // A Lua error returns null, and its message goes to the log.
        Assert.Null(LuaRun.Call("bad"));
        Assert.Contains(EngineHost.log, l => l.Contains("boom"));
    }

    [Fact]
    public void WrongCallsEndAsLuaErrorsCaughtByPcall()
    {
        LuaRun.Start(@"function T.f(o)
  local r = {}
  for _, f in ipairs({function() return System.Guid.New('nope') end, function() o:StartFicker(1) end,
      function() return FlickerObj.speed end, function() o.speed = 'x' end, function() GlobalSettings.serverCode = 1 end,
      function() return UnityEngine.GameObject.New(1, 2) end}) do
    local ok, e = pcall(f)
    r[#r + 1] = tostring(ok) .. ' ' .. e
  end
  return NoSuchClass, UnityEngine.NoSuchClass, table.unpack(r)
end");
        object[] r = LuaRun.Call("f", new GameObject().AddComponent<FlickerObj>());
        // Undefined globals, at the root or under UnityEngine, read as nil rather than raising.
        Assert.Equal(new object[] { null, null }, r.Take(2));
        r = r.Skip(2).ToArray();
        // Each of the six wrong calls inside pcall yields false and its message, in the order
        // listed.
        Assert.Equal(6, r.Length);
        Assert.All(r, e => Assert.StartsWith("false ", (string)e));
        Assert.Contains("Guid", (string)r[0]);
        Assert.Contains("no overload for method takes '2' arguments", (string)r[1]);
        Assert.Contains("attempt to index speed on a nil value", (string)r[2]);
        Assert.Contains("bad argument #2 (number expected", (string)r[3]);
        Assert.Contains("serverCode is read-only", (string)r[4]);
        Assert.Contains("invalid arguments to method: UnityEngine.GameObject..ctor", (string)r[5]);
    }
    [Fact]
    public void FilterHelperFromLua()
    {
        LuaRun.Start(@"function T.f(words, names)
  local f = FilterHelper.Manager()
  f:InitFliterString(words)
  f:InitRandomName(names)
  local a, s = f:IsStFilter('a bad', true)
  local b, r = f:IsStFilterByRegex('so evil')
  return a, s, b, r, f:IsFilterSymbol('a b'), f:getRandomName()
end");
        object[] r = LuaRun.Call("f", new TextAsset("(bad)|(evil)"), new TextAsset("Tom"));
        // IsStFilter's ref string comes back to Lua as an extra result after the bool.
        Assert.Equal(new object[] { true, "a **", true, "**", true, "Tom" }, r);
        string text = "evil";
        // The word list loaded from Lua still applies in C#, since both use the instance Manager
        // returns.
        Assert.True(FilterHelper.Manager().IsStFilter(ref text, true));
    }

    [Fact]
    public void FlickerObjFromLua()
    {
        LuaRun.Start(@"function T.f(o, p)
  o.speed, o.minScale, o.isAutoStart = 0.5, 0.5, false
  o.maxScale = o.maxScale + 1
  o:StopFicker()
  return o == p, o.gameObject:GetComponent(typeof(FlickerObj)) == o, o.speed
end
function T.g(o) o:StartFicker() end");
        FlickerObj o = new GameObject("o").AddComponent<FlickerObj>();
        // Two distinct components compare unequal, GetComponent returns the same object, and 0.5
        // returns as a double.
        Assert.Equal(new object[] { false, true, 0.5 }, LuaRun.Call("f", o, new GameObject().AddComponent<FlickerObj>()));
        // maxScale 2.2 is its starting value plus the 1 added from Lua.
        Assert.Equal((0.5f, 2.2f, 0.5f, false), (o.speed, o.maxScale, o.minScale, o.isAutoStart));
        Assert.Equal(Vector3.one, o.transform.localScale);
        LuaRun.Call("g", o);
        World.Frames(5);
        // Five frames after StartFicker, the x scale has reached maxScale.
        Assert.Equal(2.2f, o.transform.localScale.x, 3);
    }

    [Fact]
    public void GlobalSettingsFromLua()
    {
        LuaRun.Start(@"function T.f(lang)
  local G = GlobalSettings
  G.phoneMode, G.phoneRelease, G.phoneIMEI, G.IosToken = 'm', 'r', 'i', 't'
  G.reconnecttime, G.isLangBack, G.curLan = 3, true, lang
  return G.getSerIpAddr(), tostring(G.getResPath()), tostring(G.getCurPlarformId()), tostring(G.serverCode),
    G.curLan == lang, G._curLan == lang, G.phoneMode .. G.phoneRelease .. G.phoneIMEI .. G.IosToken .. G.reconnecttime
end
function T.g(lang) GlobalSettings._curLan = lang; GlobalSettings.isLangBack = false return GlobalSettings.curLan end");
        // Setting curLan from Lua also writes _curLan, and with isLangBack true it reads back the
        // same; tostring gives the enum names.
        Assert.Equal(new object[] { "http://bundle.example", "cn", "Default", "CN", true, true, "mrit3" }, LuaRun.Call("f", SystemLanguage.French));
        Assert.Equal(("m", "r", "i", "t", 3), (GlobalSettings.phoneMode, GlobalSettings.phoneRelease, GlobalSettings.phoneIMEI, GlobalSettings.IosToken, GlobalSettings.reconnecttime));
        Assert.True(GlobalSettings.isLangBack);
        Assert.Equal(SystemLanguage.French, GlobalSettings._curLan);
        // With isLangBack false, curLan reads the settings language, English, while _curLan keeps
        // German.
        Assert.Equal(SystemLanguage.English, LuaRun.Call("g", SystemLanguage.German)[0]);
        Assert.Equal(SystemLanguage.German, GlobalSettings._curLan);
        Assert.False(GlobalSettings.isLangBack);
    }

    [Fact]
    public void InfinityGridFromLua()
    {
        LuaRun.Start(@"function T.f(g, sr, c, item)
  local s = ''
  g:addLuaCallback(function(i) s = s .. i end)
  g:SetGroupInfo(5, 1, 3, sr, c, item)
  g:SetAmount(10)
  g.updateChildrenCallback = function(i, t) s = s .. ' ' .. t.name end
  g:RestPosition()
  return s
end");
        GameObject go = new GameObject("grid", typeof(RectTransform));
        RectTransform content = new GameObject("content", typeof(RectTransform)).GetComponent<RectTransform>();
        RectTransform item = new GameObject("item", typeof(RectTransform)).GetComponent<RectTransform>();
        item.sizeDelta = new Vector2(100, 50);
        InfinityGridLayoutGroup g = go.AddComponent<InfinityGridLayoutGroup>();
        // SetGroupInfo and SetAmount each report items 0 to 2 to the Lua callback, then
        // RestPosition passes each child to updateChildrenCallback, which appends its name; only
        // three children serve ten items.
        Assert.Equal("012012 0 1 2", LuaRun.Call("f", g, go.AddComponent<ScrollRect>(), content, item)[0]);
        Assert.Equal(3, content.childCount);
        // 500 is the amount of 10 times the item height of 50.
        Assert.Equal(500f, content.sizeDelta.y);
        Assert.NotNull(g.updateChildrenCallback);
    }

    [Fact]
    public void GuidFromLua()
    {
        LuaRun.Start(@"function T.f(bytes)
  local G = System.Guid
  local a = G.New('00010203-0405-0607-0809-0a0b0c0d0e0f')
  local b, c = G.New(bytes), G.New(0x00010203, 0x0405, 0x0607, 8, 9, 10, 11, 12, 13, 14, 15)
  return a, a == b, a == c, a:Equals(b), a:CompareTo(G.Empty), a:ToString('N'), a:ToByteArray(), G.NewGuid() == G.Empty, G.New() == G.Empty
end");
        Guid a = new Guid("00010203-0405-0607-0809-0a0b0c0d0e0f");
        object[] r = LuaRun.Call("f", a.ToByteArray());
        // The string, byte and eleven-number constructors give the same Guid; CompareTo against
        // Empty returns 1 as a double, and New() with no arguments equals Empty.
        Assert.Equal(new object[] { a, true, true, true, 1.0, "000102030405060708090a0b0c0d0e0f", a.ToByteArray(), false, true }, r);
    }

    [Fact]
    public void ColorOptionsFromLua()
    {
        LuaRun.Start(@"function T.f()
  local o = DG.Tweening.Plugins.Options.ColorOptions.New()
  o.alphaOnly = true
  local set = o.alphaOnly
  local c = DG.Tweening.Plugins.Options.ColorOptions.New()
  c.alphaOnly = true
  c:Reset()
  return set, o, c
end");
        object[] r = LuaRun.Call("f");
        Assert.True((bool)r[0]);
        // alphaOnly set from Lua sticks on the returned value, and Reset clears it.
        Assert.True(((ColorOptions)r[1]).alphaOnly);
        Assert.False(((ColorOptions)r[2]).alphaOnly);
    }
}
