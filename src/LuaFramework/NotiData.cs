namespace LuaFramework
{
    /// <summary>
    /// A ThreadManager report: evName says what happened; haseFiles/totleFiles give unzip progress.
    /// </summary>
    public class NotiData
    {
        public string evName;
        public long haseFiles;
        public long totleFiles;

        public NotiData(string name)
        {
            evName = name;
        }
    }
}
