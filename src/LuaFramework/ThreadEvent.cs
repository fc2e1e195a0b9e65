using System.Collections.Generic;

namespace LuaFramework
{
    /// <summary>
    /// Work for ThreadManager: Key names the job, evParams its arguments.
    /// </summary>
    public class ThreadEvent
    {
        public string Key;
        public byte[] zipData;
        public List<object> evParams = new List<object>();
    }
}
