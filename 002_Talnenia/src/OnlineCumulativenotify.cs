/*
 * Message 13843 carries the seconds left before the online reward can be claimed. The value is
 * read only when Opt() is 0, and reading starts at index 0 whatever begin is.
 */
using CommonUI;
using Talnenia.Net;
using UnityEngine;

public class OnlineCumulativeNotify : Protocol
{
	public int mOLTimeLeft = 0;//剩余时间秒

	public OnlineCumulativeNotify()
	{
			
	}
	
	public override ushort MessageId()
	{
		return (ushort)13843;
	}

	public override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream reader = new FieldStream(bytes,0);		
		if(Opt() == 0)
		{
			mOLTimeLeft = reader.readInt();
		}
		return reader.currentPos();
	}

	public override byte[] toBytes()
	{
		FieldStream writer = new FieldStream();
		return writer.toBytes();
	}
}
