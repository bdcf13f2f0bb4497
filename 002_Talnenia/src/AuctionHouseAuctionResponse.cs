/*
 * Decodes message 14089: reads a Message block first, then, only when Opt is 0, reads an id, a raw
 * ItemNetData, remainTimeId, offer and price. Null input returns 0; otherwise it returns the
 * stream position after reading.
 */
using Talnenia.Net;

public class AuctionHouseAuctionResponse : Protocol
{
	public AuctionHouseAuctionResponse()
	{
	}

	public override ushort MessageId()
	{
		return 14089;
	}

	public override int parseBytes(byte[] bytes, int begin)
	{
		if (bytes == null)
		{
			return 0;
		}
		FieldStream fieldStream = new FieldStream(bytes, 0);
		this.msgData = new Message();
		this.msgData.parserBytes(fieldStream);
		// The Message block is read before this check, so it is parsed for every Opt value.
		if (base.Opt() == 0)
		{
			this.id = fieldStream.readLong();
			// Unlike the entity classes, this keeps the raw ItemNetData and does not convert it
			// with GetItemBaseByType.
			this.goodProp = new ItemNetData();
			this.goodProp.parserBytes(fieldStream);
			this.remainTimeId = fieldStream.readInt();
			this.offer = fieldStream.readInt();
			this.price = fieldStream.readInt();
		}
		return fieldStream.currentPos();
	}

	public override byte[] toBytes()
	{
		FieldStream fieldStream = new FieldStream();
		return fieldStream.toBytes();
	}

	public Message msgData;

	public long id;

	public ItemNetData goodProp;

	public int remainTimeId;

	public int offer;

	public int price;
}
