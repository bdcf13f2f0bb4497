/*
 * Reads one auction entry from the stream in a fixed order: a long id, an item block turned into
 * an ItemBaseNetData, remainTimeId, offer, price and the bidder's name. toBytes writes nothing.
 */
using Talnenia.Net;

public class AuctionHouseAuctionEntity : Parserable
{
	public AuctionHouseAuctionEntity()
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
		this.bidderName = stream.readString();
	}

	public override void toBytes(FieldStream stream)
	{
	}

	public long id;

	public ItemBaseNetData item;

	/// <summary>
	/// Not read from the stream; the panel's refreshListView fills it through ItemManager.
	/// </summary>
	public ItemBase itemSnap;

	public int remainTimeId;

	public int offer;

	public int price;

	public string bidderName;
}
