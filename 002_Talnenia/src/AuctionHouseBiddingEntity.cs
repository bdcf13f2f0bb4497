/*
 * Reads one bidding entry in the same order as an auction entry, up to price, then ends with a
 * one-byte biddingFlag instead of a bidder name. toBytes writes nothing, and itemSnap is not read.
 */
using Talnenia.Net;

public class AuctionHouseBiddingEntity : Parserable
{
	public AuctionHouseBiddingEntity()
	{
	}

	public override void parserBytes(FieldStream stream)
	{
		this.id = stream.readLong();
		ItemNetData itemNetData = new ItemNetData();
		itemNetData.parserBytes(stream);
		this.item = itemNetData.GetItemBaseByType();
		this.remainTimeId = stream.readInt();
		this.offer = stream.readInt();
		this.price = stream.readInt();
		this.biddingFlag = stream.readByte();
	}

	public override void toBytes(FieldStream stream)
	{
	}

	public long id;

	public ItemBaseNetData item;

	public ItemBase itemSnap;

	public int remainTimeId;

	public int offer;

	public int price;

	public byte biddingFlag;
}
