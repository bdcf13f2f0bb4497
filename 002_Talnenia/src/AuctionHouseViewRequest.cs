/*
 * Encodes message 14082 as a short currentPage, the string itemIds, then the bytes cType and
 * qLevel, in that order; parsing reads nothing and returns 0.
 */
using Talnenia.Net;

public class AuctionHouseViewRequest : Protocol
{
	public AuctionHouseViewRequest()
	{
	}

	public override ushort MessageId()
	{
		return 14082;
	}

	public override byte[] toBytes()
	{
		FieldStream fieldStream = new FieldStream();
		fieldStream.writeShort(this.currentPage);
		fieldStream.writeString(this.itemIds);
		fieldStream.writeByte(this.cType);
		fieldStream.writeByte(this.qLevel);
		return fieldStream.toBytes();
	}

	public override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}

	public short currentPage;

	public string itemIds;

	public byte cType;

	public byte qLevel;
}
