/*
 * Divination info request with an empty body: toBytes writes no fields and parseBytes returns 0.
 * Its reply is parsed by DivineInfoResponse.
 */
using Talnenia.Net;

/// <summary>
/// 占卜信息请求
/// </summary>
public class DivineInfoRequest : Protocol
{
    public DivineInfoRequest()
    {
    }


    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_INFO_REQUEST;
    }


    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {

        return 0;
    }
}
