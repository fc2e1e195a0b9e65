using LuaInterface;

namespace LuaFramework
{
    /// <summary>
    /// The bytes of one socket message, handed to Lua's Network.OnSocket.
    /// </summary>
    public class ByteBuffer
    {
        byte[] data;

        public ByteBuffer(byte[] data)
        {
            this.data = data;
        }

        /// <summary>
        /// The bytes as a Lua string.
        /// </summary>
        public LuaByteBuffer ReadBuffer()
        {
            return new LuaByteBuffer(data);
        }
    }
}
