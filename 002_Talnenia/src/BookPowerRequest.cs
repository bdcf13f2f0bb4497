/*
 * Builds request 4418, which has an empty body; serializing it shows the loading indicator that
 * BookPowerSystem hides when it handles 4419 or 4421.
 */
using Talnenia.Net;

public class BookPowerRequest:Protocol
{
    public BookPowerRequest()
    {
    }

    public override ushort MessageId()
    {
        return (ushort) 4418;
    }

    public override byte[] toBytes()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10);

        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
