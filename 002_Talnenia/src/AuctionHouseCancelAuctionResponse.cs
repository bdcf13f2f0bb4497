/*
 * Decodes message 14099. Opt 0 reads a Message followed by the long auction id. Opt 1 reads only a
 * Message. Other Opt values read nothing, and the stream position after reading is returned.
 */
using Talnenia.Net;

public class AuctionHouseCancelAuctionResponse : Protocol
{
	public AuctionHouseCancelAuctionResponse()
	{
	}

	public override ushort MessageId()
	{
		return 14099;
	}

	public override int parseBytes(byte[] bytes, int begin)
	{
		if (bytes == null)
		{
			return 0;
		}
		FieldStream fieldStream = new FieldStream(bytes, 0);
		if (base.Opt() == 0)
		{
			this.msgData = new Message();
			this.msgData.parserBytes(fieldStream);
			this.auctionId = fieldStream.readLong();
		}
		else if (base.Opt() == 1)
		{
			this.msgData = new Message();
			this.msgData.parserBytes(fieldStream);
		}
		return fieldStream.currentPos();
	}

	public override byte[] toBytes()
	{
		FieldStream fieldStream = new FieldStream();
		return fieldStream.toBytes();
	}

	public Message msgData;

	public long auctionId;
}
