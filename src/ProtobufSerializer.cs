using System.IO;
using ProtoBuf.Meta;

/// <summary>
/// Writes protocol packets to a stream with protobuf-net's default model.
/// </summary>
public class ProtobufSerializer
{
    public void Serialize(Stream s, object o)
    {
        RuntimeTypeModel.Default.Serialize(s, o);
    }
}
