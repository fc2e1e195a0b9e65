namespace LuaFramework
{
    /// <summary>
    /// A ThreadManager report: evName says what happened; doneFiles/totalFiles give unzip progress.
    /// </summary>
    public class NotiData
    {
        public string evName;
        public long doneFiles;
        public long totalFiles;

        public NotiData(string name)
        {
            evName = name;
        }
    }
}
