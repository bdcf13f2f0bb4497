/*
 * Encodes message 14096 as the long id followed by the int price; parsing reads nothing and
 * returns 0.
 */
using Talnenia.Net;

public class AuctionHouseBiddingRequest : Protocol
{
	public AuctionHouseBiddingRequest()
	{
	}

	public override ushort MessageId()
	{
		return 14096;
	}

	public override byte[] toBytes()
	{
		FieldStream fieldStream = new FieldStream();
		fieldStream.writeLong(this.id);
		fieldStream.writeInt(this.price);
		return fieldStream.toBytes();
	}

	public override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}

	public long id;

	public int price;
}
