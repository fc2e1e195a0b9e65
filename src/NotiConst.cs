/// <summary>
/// Notification names kept as string constants; AppFacade uses START_UP both to register
/// StartUpCommand and to send the start notification, and the trailing comments give the role of
/// each name.
/// </summary>
public class NotiConst {
    public const string START_UP = "StartUp";                               //启动游戏
    public const string DISPATCH_MESSAGE = "DispatchMessage";               //服务器消息分发中心            
    public const string UPDATE_MESSAGE = "UpdateMessage";                   //强制更新
    public const string UPDATE_EXTRACT = "UpdateExtract";                   //更新解压
    public const string UPDATE_DOWNLOAD = "UpdateDownload";                 //更新下载
    public const string UPDATE_PROGRESS = "UpdateProgress";                 //更新进度
    public const string UPDATE_UPZIPED = "UpdateUpziped";                   //更新完成
    public const string UPDATE_UPZIPED_PROGRESS = "UpdateUpzipedProgress";  //解压进度
}
