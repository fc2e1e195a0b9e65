/*
 * Checks the framework facade through Lua scripts started by LuaRun. A second StartUp must keep
 * the same Lua manager and must not run Main again. A socket message dispatched with its id and
 * buffer must reach Network.OnSocket in Lua, while a null message is dropped.
 */
using System.Collections.Generic;
using LuaFramework;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void StartUpStartsLuaOnce()
    {
        LuaRun.Start("runs = runs or 0\nfunction Main() runs = runs + 1 end\nfunction T.runs() return runs end");
        LuaManager lua = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
        Assert.NotNull(lua);
        Assert.Equal(1.0, LuaRun.Call("runs")[0]);
        AppFacade.Instance.StartUp();
        Assert.Same(lua, AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua));
        Assert.Equal(1.0, LuaRun.Call("runs")[0]);
    }

    [Fact]
    public void SocketMessagesReachLuaAndEmptyOnesAreIgnored()
    {
        LuaRun.Start(@"Network, got = {}, {}
function Network.OnSocket(id, buf) got[#got + 1] = id .. ':' .. table.concat({buf:ReadBuffer():byte(1, -1)}, ',') end
function T.got() return table.concat(got, ';') end");
        // The null message goes first, and the assertion expects only the keyed message in got, so
        // nothing from it may reach Lua.
        AppFacade.Instance.SendMessageCommand(NotiConst.DISPATCH_MESSAGE, null);
        AppFacade.Instance.SendMessageCommand(NotiConst.DISPATCH_MESSAGE, new KeyValuePair<int, ByteBuffer>(7, new ByteBuffer(new byte[] { 104, 0, 255 })));
        Assert.Equal("7:104,0,255", LuaRun.Call("got")[0]);
    }
}
