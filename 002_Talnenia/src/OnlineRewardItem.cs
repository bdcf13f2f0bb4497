/*
 * One reward entry, read from the stream as two ints: item id, then count. Writing emits nothing.
 */
using Talnenia.Net;

public class OnlineRewardItem : Parserable
{	
	public int propId;
	public int propNum ;
	
	public OnlineRewardItem()
	{
		
	}
	
	public override void toBytes(FieldStream stream)
	{
	}
	
	public override void parserBytes(FieldStream stream)
	{
		propId = stream.readInt();		
		propNum = stream.readInt();
	}
}
