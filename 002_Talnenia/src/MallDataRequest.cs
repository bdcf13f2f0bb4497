/*
 * Builds the mall data request (id 5904): it sends the shop type and label id as two bytes, and as
 * an outgoing message it never parses anything.
 */
using Talnenia.Net;

/// <summary>
/// 5904 商城数据请求
/// </summary>
/// 
public class MallDataRequest : Protocol
{ 
    public const int ShopType_Mall = 1;  // 商城
    /// <summary>
    /// Shop type value 4; MallSystem passes the caller's shop type straight into shopType.
    /// </summary>
    public const int SHopType_Soul = 4;  // 魂匣

    public byte shopType;
    public byte labelId;

	public MallDataRequest()
	{
	}

    public override ushort MessageId()
    {
        return 5904;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        // Order on the wire is shopType then labelId, one byte each.
        stream.writeByte(shopType);
        stream.writeByte(labelId);
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
