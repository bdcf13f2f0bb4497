/*
 * Decodes message 14097, with a layout that depends on Opt. Opt 0 reads a flag byte, a Message,
 * the offer only when the flag is 1, then the id. Opt 1 reads only a Message. Any other Opt value
 * reads nothing.
 */
using Talnenia.Net;

public class AuctionHouseBiddingResponse : Protocol
{
	public AuctionHouseBiddingResponse()
	{
	}

	public override ushort MessageId()
	{
		return 14097;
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
			this.flag = fieldStream.readByte();
			this.msgData = new Message();
			this.msgData.parserBytes(fieldStream);
			// When the flag is not 1, no offer field is present and offer keeps its previous value
			// (0 on a new object).
			if (this.flag == 1)
			{
				this.offer = fieldStream.readInt();
			}
			this.id = fieldStream.readLong();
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

	public byte flag;

	public int offer;

	public long id;
}
