using UnityEngine;

/// <summary>
/// 用来观察Mediator是否有Message响应
/// </summary>
public interface IView
{
    /// <summary>
    /// Returns nothing, so the view reacts only through its own state.
    /// </summary>
    void OnMessage(IMessage message);
}
