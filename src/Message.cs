/// <summary>
/// IMessage whose Name is set once; Body can change later.
/// </summary>
public class Message : IMessage
{
    public Message(string name, object body)
    {
        Name = name;
        Body = body;
    }

    public string Name { get; private set; }

    public object Body { get; set; }
}
