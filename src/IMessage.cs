/// <summary>
/// A named message with a body, sent to the command registered under its name.
/// </summary>
public interface IMessage
{
    string Name { get; }

    object Body { get; set; }
}
