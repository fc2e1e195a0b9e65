/*
 * Command that casts the message body to KeyValuePair<int, ByteBuffer> and hands its key and
 * buffer to Util.CallMethod as Network.OnSocket.
 */
using System.Collections.Generic;
using LuaFramework;

public class SocketCommand : ControllerCommand {

    public SocketCommand() :
        base()
    {
    }

    public override void Execute(IMessage message)
    {
        object data = message.Body;
        // A null body returns before the cast, since unboxing null into the struct would throw.
        if (data == null)
        {
            return;
        }

        KeyValuePair<int, ByteBuffer> buffer = (KeyValuePair<int, ByteBuffer>)data;
        Util.CallMethod("Network", "OnSocket", buffer.Key, buffer.Value);
    }
}
