/// <summary>
/// 用来响应Message
/// </summary>
public interface ICommand
{
    /// <summary>
    /// Returns nothing, so any result must leave through other messages or state.
    /// </summary>
    void Execute(IMessage message);
}
