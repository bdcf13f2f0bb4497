/*
 * Decodes message 14085: when Opt is 0 it reads a short count and then that many bidding entries,
 * with no trailing field. Other Opt values read nothing, and the stream position after reading is
 * returned.
 */
using Talnenia.Net;
using System.Collections.Generic;

public class AuctionHouseShowBiddingResponse : Protocol
{
	public AuctionHouseShowBiddingResponse()
	{
	}

	public override ushort MessageId()
	{
		return 14085;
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
			this.size = fieldStream.readShort();
			int i = 0;
			while (i < (int)this.size)
			{
				AuctionHouseBiddingEntity auctionHouseBiddingEntity = new AuctionHouseBiddingEntity();
				auctionHouseBiddingEntity.parserBytes(fieldStream);
				this.itemList.Add(auctionHouseBiddingEntity);
				i++;
			}
		}
		return fieldStream.currentPos();
	}

	public override byte[] toBytes()
	{
		FieldStream fieldStream = new FieldStream();
		return fieldStream.toBytes();
	}

	public short size;

	/// <summary>
	/// Only appended to, so reusing an instance for a second parse keeps the earlier entries.
	/// </summary>
	public List<AuctionHouseBiddingEntity> itemList = new List<AuctionHouseBiddingEntity>();
}
