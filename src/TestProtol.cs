/// <summary>
/// Static holder for one byte array, tagged LuaByteBuffer for Lua binding.
/// </summary>
public static class TestProtol
{
    [LuaInterface.LuaByteBuffer]
    public static byte[] data;
}
