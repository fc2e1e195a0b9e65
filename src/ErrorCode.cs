/// <summary>
///  资源路径
/// </summary>
public enum ResourcePath
{
    /// <summary>
    /// Values are explicit, so reordering members keeps their stored numbers.
    /// </summary>
    cn = 0,
    test=1,
    gtoken = 2,
    banhao = 3,
    gtokenstore = 4,
    official = 5,
    officialstore = 6,
    norrinia_official=7,
}
public enum ServerCode
{
    Local=0,
    CN=1,
}
