using UnityEngine;
using LuaFramework;

/// <summary>
/// Starts the framework: socket messages get their command, and the Lua manager runs Main.lua.
/// </summary>
public class StartUpCommand : ControllerCommand
{
    public override void Execute(IMessage message)
    {
        AppFacade.Instance.RegisterCommand(NotiConst.DISPATCH_MESSAGE, typeof(SocketCommand));
        AppFacade.Instance.AddManager<LuaManager>(ManagerName.Lua).InitStart();
        Debug.Log("framework started");
    }
}
