using UnityEngine;

/// <summary>
/// URLs的定义
/// </summary>
public static class URLs
{
    /// <summary>
    /// 登录地址
    /// </summary>
    public static string LOGINURL = string.Empty;

    /// <summary>
    /// 加密通道充值地址
    /// </summary>
    public static string RECHARGEURL = string.Empty;

    /// <summary>
    /// 苹果订单回执地址
    /// </summary>
    public static string ORDERURL = string.Empty;

    /// <summary>
    /// 意见反馈
    /// </summary>
    public static string FEEDBACK = string.Empty;

    /// <summary>
    /// 佈告欄
    /// </summary>
    public static string ACCOUNTURL = string.Empty;

    //跳登錄服
    public static string SERVERURL = string.Empty;
}
