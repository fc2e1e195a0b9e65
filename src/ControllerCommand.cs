/// <summary>
/// 命令基类
/// </summary>
public class ControllerCommand : ICommand
{
    /// <summary>
    /// Base Execute does nothing, so a subclass that does not override it ignores every message.
    /// </summary>
    public ControllerCommand()
    {
    }

    /// <summary>
    /// 由子类去实现具体方法
    /// </summary>
    /// <param name="message"></param>
    public virtual void Execute(IMessage message)
    {
    }
}
