/// <summary>
/// 断开连接类型
/// </summary>
public enum DisType
{
    /// <summary>
    /// 执行程序抛出的异常
    /// </summary>
    Exception=0,
    /// <summary>
    /// 关闭连接
    /// </summary>
    Disconnect=1,
}
/// <summary>
/// 性别
/// </summary>
public enum Gender
{
    /// <summary>
    /// Values are explicit, so reordering members keeps the stored and sent numbers.
    /// </summary>
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2,
}
/// <summary>
/// 渠道
/// </summary>
public enum ThirdPlaformId
{
    Default = 0,
    Official = 1,
    GToken = 2,
    GTokenStore = 3,
    OfficialStore = 4,
    NorriniaOfficial = 5,
}
/// <summary>
/// 地图类型
/// </summary>
public enum MapType
{
    /// <summary>
    /// Starts at 1, so default(MapType) is 0 and names no member.
    /// </summary>
    Normal = 1,//正常关卡
    Tilt = 2,//倾斜关卡
    GongDi = 3,//拱地关卡
    Brigde = 4,//吊桥关卡
    Fault = 5,//断层关卡
    Forks = 6,//分叉关卡
}
