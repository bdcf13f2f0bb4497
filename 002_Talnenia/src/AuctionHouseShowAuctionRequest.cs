/*
 * Encodes message 14086 with an empty body; parsing reads nothing and returns 0.
 */
using Talnenia.Net;

public class AuctionHouseShowAuctionRequest : Protocol
{
	public AuctionHouseShowAuctionRequest()
	{
	}

	public override ushort MessageId()
	{
		return 14086;
	}

	public override byte[] toBytes()
	{
		FieldStream fieldStream = new FieldStream();
		return fieldStream.toBytes();
	}

	public override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}
}
