/*
 * Decodes message 14087: when Opt is 0 it reads a short count, then that many auction entries,
 * then an int maxCount. The panel lists these entries and shows maxCount as the denominator of its
 * count label.
 */
using Talnenia.Net;
using System.Collections.Generic;

public class AuctionHouseShowAuctionResponse : Protocol
{
	public AuctionHouseShowAuctionResponse()
	{
	}

	public override ushort MessageId()
	{
		return 14087;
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
			// A count of zero or less skips the loop, but maxCount is still read after it.
			while (i < (int)this.size)
			{
				AuctionHouseAuctionEntity auctionHouseAuctionEntity = new AuctionHouseAuctionEntity();
				auctionHouseAuctionEntity.parserBytes(fieldStream);
				this.itemList.Add(auctionHouseAuctionEntity);
				i++;
			}
			this.maxCount = fieldStream.readInt();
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
	/// Created once and only appended to, so parsing twice into the same instance adds the new
	/// entries after the old ones.
	/// </summary>
	public List<AuctionHouseAuctionEntity> itemList = new List<AuctionHouseAuctionEntity>();

	public int maxCount;
}
