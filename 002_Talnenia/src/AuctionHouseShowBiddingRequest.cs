/*
 * Encodes message 14084 with an empty body; parsing reads nothing and returns 0.
 */
using Talnenia.Net;

public class AuctionHouseShowBiddingRequest : Protocol
{
	public AuctionHouseShowBiddingRequest()
	{
	}

	public override ushort MessageId()
	{
		return 14084;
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
