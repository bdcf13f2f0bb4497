/*
 * Request 13844 asks the server for the online reward state; it has no body and parses nothing.
 */
using Talnenia.Net;

public class OnlineCumulativeRequest : Protocol
{
	public OnlineCumulativeRequest()
	{
			
	}
	
	public override ushort MessageId()
	{
		return (ushort)13844;
	}

	public override byte[] toBytes()
	{
		FieldStream writer = new FieldStream();
		return  writer.toBytes();
	}

	public override int parseBytes(byte[] bytes, int begin)
	{

		return 0;
	}
}
