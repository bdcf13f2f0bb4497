/// <summary>
/// One item row with every column kept as a string, filled by item_data.getData.
/// </summary>
public class item_table
{
   	public string id;
	public string itemIcon;
	public string itemName;
	public string itemType;
	public string itemColor;
	public string itemBind;
	public string itemStore;
	public string stackNum;
	public string itemDesc;
	public string itemPeriod;
    public string itemPrice;
}
