/*
 * Checks ThirdPluginMgr as Lua and native code see it, using LuaRig and the engine host's logs.
 * Lua calls its methods through M_Instance, and these reach EngineHost.log as AndroidJava lines
 * until the platform is switched to LinuxEditor. Native callbacks sent by SendMessage are
 * forwarded into a Lua ThirdPluginCtrl table. Analytics calls are recorded in TalkingDataGA.sent.
 * PHP requests go through a queue that a LocalServer answers. Mgr adds the component and runs one
 * frame before the component is used.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LuaFramework;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    static ThirdPluginMgr Mgr()
    {
        ThirdPluginMgr m = new GameObject("ThirdPluginMgr").AddComponent<ThirdPluginMgr>();
        // One frame runs the component's start-up before any call reaches it.
        World.Frames(1);
        return m;
    }

    /// <summary>
    /// Only the Java bridge lines count; other host log entries are ignored.
    /// </summary>
    static string[] JavaCalls() => EngineHost.log.Where(l => l.StartsWith("AndroidJava")).ToArray();

    [Fact]
    public void AndroidCallsReachTheActivityOnlyOnTheDeviceAndExitQuits()
    {
        LuaRig.Start(@"function T.pay() local m = ThirdPluginMgr.M_Instance
  m:ELTAVOGooglePayJava('s1', 'gems', 'o1', 'sku1') m:playHuoxingAd(2) return m:PlayAds() end
function T.exit() ThirdPluginMgr.M_Instance:exitGame() end");
        Mgr();
        // PlayAds returns false in both runs here, whether or not the Java calls were made.
        Assert.Equal(false, Util.CallMethod("T", "pay")[0]);
        Assert.Equal(new[] { "AndroidJava currentActivity.GooglePay(s1, gems, o1, sku1)", "AndroidJava currentActivity.openAd(2)",
            "AndroidJava currentActivity.showLanmei()" }, JavaCalls());
        EngineHost.log.Clear();
        // Off the device, the same Lua calls must leave no Java lines, while exitGame still asks
        // the host to quit.
        Application.platform = RuntimePlatform.LinuxEditor;
        Assert.Equal(false, Util.CallMethod("T", "pay")[0]);
        Assert.Empty(JavaCalls());
        Util.CallMethod("T", "exit");
        Assert.True(EngineHost.quitRequested);
    }

    [Fact]
    public void NativeCallbacksReachThirdPluginCtrl()
    {
        // Reading any key on ThirdPluginCtrl yields T.f(key), so each forwarded callback logs the
        // Lua name it was mapped to, followed by its argument.
        LuaRig.Start("ThirdPluginCtrl = setmetatable({}, {__index = function(_, k) return T.f(k) end})");
        GameObject go = Mgr().gameObject;
        string[] calls = { "PayFinish", "PlayAdsFinish", "ELTAVOLoginSuccess", "ELTAVOLoginFail", "ELTAVOPaySuccess", "ELTAVOPayFail", "ELTAVOTopUpSucceed", "ELTAVOTopUpFail", "ELTAVOPaymentflag" };
        // Callback i gets the argument "a" + i, which ties each logged line to its message; for
        // example, PayFinish arrives as IappPayFinish a0.
        for (int i = 0; i < calls.Length; i++) go.SendMessage(calls[i], "a" + i);
        Assert.Equal("IappPayFinish a0;PlayAdsResult a1;LoginSuccess a2;LoginFail a3;GooglePaySuccess a4;GooglePayFail a5;" +
            "ELTAVOTopUpSucceed a6;ELTAVOTopUpFail a7;ReturnPaymentflag a8", LuaRig.Log());
    }

    [Fact]
    public void AnalyticsAreRecordedAndALevelBeforeAnAccountIsDropped()
    {
        World.Start();
        ThirdPluginMgr m = Mgr();
        // Clearing sent first means only this test's calls are compared.
        TalkingDataGA.sent.Clear();
        // This level comes before any account and is absent from sent; the later level 3 is
        // recorded with the account id as SetLevel u1 3.
        m.TalkingDataSetLevel(2);
        m.InitTalkingData("app", "ch");
        m.TalkingDataSetAccount("u1");
        m.TalkingDataSetLevel(3);
        m.TalkingDataOnEvent("shop", "item", "sword");
        m.TalkingDataOnFailed("m1", "dead");
        Assert.Equal(new[] { "OnStart app ch", "SetAccount u1", "SetAccountType u1 ANONYMOUS", "SetLevel u1 3", "OnEvent shop item=sword", "OnFailed m1 dead" }, TalkingDataGA.sent);
    }

    [Fact]
    public void PhpRequestsAreAnsweredInOrderAndAFailureDoesNotStopTheQueue()
    {
        // Replies "re:" + the decoded body, base64 again; /fail answers 404.
        using LocalServer server = new LocalServer(r => r.Url.AbsolutePath == "/fail" ? null : Encoding.UTF8.GetBytes(Convert.ToBase64String(
            Encoding.UTF8.GetBytes("re:" + Encoding.UTF8.GetString(Convert.FromBase64String(new StreamReader(r.InputStream).ReadToEnd()))))));
        // push doubles the letter for the request tag and logs the letter with the reply, and n
        // counts log entries so that Wait blocks until n callbacks have arrived since the last
        // Log.
        LuaRig.Start(@"function T.n() return #L end
function T.push(url, tag) TEPHPClient.getInstance():pushPHPRequestToQuene(TEPHPRequest.New(tag .. tag, url, T.f(tag))) end");
        TEPHPClient php = TEPHPClient.getInstance();
        void Push(string path, string tag) => Util.CallMethod("T", "push", server.Url + path, tag);
        void Wait(int n) => World.FramesUntil(() => Convert.ToInt32(Util.CallMethod("T", "n")[0]) == n);

        Push("/a", "a");
        Push("/b", "b");
        Wait(2);
        Assert.Equal("a 1 re:aa;b 1 re:bb", LuaRig.Log());
        Push("/fail", "c");
        Push("/d", "d");
        Wait(2);
        // A 404 calls back with 0 and the status text, and the next request, d, is still sent and
        // answered.
        Assert.Equal("c 0 404 Not Found;d 1 re:dd", LuaRig.Log());
        Assert.Equal(new[] { "/a", "/b", "/fail", "/d" }, server.hits);
        Push("/e", "e");
        Push("/f", "f");
        // clearQuene runs before any frame, so e and f never call back, while g, pushed after it,
        // does.
        php.clearQuene();
        Push("/g", "g");
        Wait(1);
        // Ten extra frames give a dropped request time to call back; the log still holds only g.
        World.Frames(10);
        Assert.Equal("g 1 re:gg", LuaRig.Log());
    }
}
