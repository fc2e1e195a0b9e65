public class Message : IMessage
{
    public Message(string name, object body, string type = null)
    {
        Name = name;
        Body = body;
        Type = type;
    }

    public string Name { get; private set; }

    public object Body { get; set; }

    public string Type { get; set; }

    public override string ToString()
    {
        return "Message " + Name + " (type " + (Type ?? "null") + ", body " + (Body ?? "null") + ")";
    }
}
