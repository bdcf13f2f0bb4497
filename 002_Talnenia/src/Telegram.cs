/// <summary>
/// A message from one entity to another, handed to BaseGameEntity.HandleMessage.
/// </summary>
public class Telegram
{
    public int Sender;
    public int Receiver;
    public int Msg;
    public object ExtraInfo;

    public Telegram(int sender, int receiver, int msg, object extraInfo)
    {
        Sender = sender;
        Receiver = receiver;
        Msg = msg;
        ExtraInfo = extraInfo;
    }
}
