/*
 * Lazily creates one shared Facade whose InitFramework maps the START_UP notification to
 * StartUpCommand; StartUp sends that notification with a null body and then calls
 * RemoveMultiCommand for it.
 */
using LuaFramework;

/// <summary>
/// 全局访问类
/// </summary>
public class AppFacade : Facade {

    private static AppFacade _instance;     //唯一访问实例

    public AppFacade() : 
        base() 
    {
    }

    public static AppFacade Instance
    {
        get
        {
            // Created on first access; every later access returns the same object.
            if (_instance == null)
            {
                _instance = new AppFacade();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void InitFramework() {
        base.InitFramework();
        RegisterCommand(NotiConst.START_UP, typeof(StartUpCommand));
    }

    /// <summary>
    /// 启动框架
    /// </summary>
    public void StartUp() {
        SendMessageCommand(NotiConst.START_UP, null);
        RemoveMultiCommand(NotiConst.START_UP);
    }
}
