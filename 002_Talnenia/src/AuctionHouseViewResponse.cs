/*
 * Decodes message 14083: when Opt is 0 it reads a Message, a short count and that many browse
 * entries. Other Opt values read nothing.
 */
using Talnenia.Net;
using System.Collections.Generic;

public class AuctionHouseViewResponse : Protocol
{
	public AuctionHouseViewResponse()
	{
	}

	public override ushort MessageId()
	{
		return 14083;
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
			this.size = fieldStream.readShort();
			int i = 0;
			while (i < (int)this.size)
			{
				AuctionHouseViewEntity auctionHouseViewEntity = new AuctionHouseViewEntity();
				auctionHouseViewEntity.parserBytes(fieldStream);
				this.itemList.Add(auctionHouseViewEntity);
				i++;
			}
			// The page fields are present only when at least one entry came back; with zero
			// entries currentPage and totalPage keep their previous values, 0 on a new object. For
			// example, a reply with count 0 leaves both pages at 0.
			if (this.size > 0)
			{
				this.currentPage = fieldStream.readShort();
				this.totalPage = fieldStream.readShort();
			}
		}
		return fieldStream.currentPos();
	}

	public override byte[] toBytes()
	{
		FieldStream fieldStream = new FieldStream();
		return fieldStream.toBytes();
	}

	public Message msgData;

	public short size;

	public short currentPage;

	public short totalPage;

	public List<AuctionHouseViewEntity> itemList = new List<AuctionHouseViewEntity>();
}
