/*
 * Reads one browse entry: id, item, remainTimeId, a one-byte ownerFlag, offer, price and a long
 * biddingFlag. ownerFlag comes before offer here, unlike the auction and bidding entries, so the
 * read order must match this layout.
 */
using Talnenia.Net;

public class AuctionHouseViewEntity : Parserable
{
	public AuctionHouseViewEntity()
	{
	}

	public override void parserBytes(FieldStream stream)
	{
		this.id = stream.readLong();
		ItemNetData itemNetData = new ItemNetData();
		itemNetData.parserBytes(stream);
		this.item = itemNetData.GetItemBaseByType();
		this.remainTimeId = stream.readInt();
		this.ownerFlag = stream.readByte();
		this.offer = stream.readInt();
		this.price = stream.readInt();
		this.biddingFlag = stream.readLong();
	}

	public override void toBytes(FieldStream stream)
	{
	}

	public long id;

	public ItemBaseNetData item;

	public ItemBase itemSnap;

	public int remainTimeId;

	public byte ownerFlag;

	public int offer;

	public int price;

	public long biddingFlag;
}
