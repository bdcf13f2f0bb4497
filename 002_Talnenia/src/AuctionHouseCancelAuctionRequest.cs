/*
 * Encodes message 14098 with only the auction id, written as a long; parsing reads nothing and
 * returns 0.
 */
using Talnenia.Net;

public class AuctionHouseCancelAuctionRequest : Protocol
{
	public AuctionHouseCancelAuctionRequest()
	{
	}

	public override ushort MessageId()
	{
		return 14098;
	}

	public override byte[] toBytes()
	{
		FieldStream fieldStream = new FieldStream();
		fieldStream.writeLong(this.auctionId);
		return fieldStream.toBytes();
	}

	public override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}

	public long auctionId;
}
