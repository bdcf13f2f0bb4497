/*
 * Decodes ladder result message 8565. The payload is a result byte, an int honor value, then a
 * list of per-player rows whose length is given by one byte. Each row is read field by field by
 * LadderResultInfo from the same stream.
 */
using System.Collections.Generic;

public class LadderResultResponse : Talnenia.Net.Protocol
{
    public byte result;
	public int honor;
	public List<LadderResultInfo> infoList = new List<LadderResultInfo>();
	
	public override  ushort MessageId ()
    {
        return 8565;
    }

    public override  byte[] toBytes()
    {
		Talnenia.Net.FieldStream stream = new Talnenia.Net.FieldStream();
		return stream.toBytes();
    }

    public override  int parseBytes(byte[] bytes, int begin)
    {
		if(bytes == null)
			return 0;
		Talnenia.Net.FieldStream stream = new Talnenia.Net.FieldStream(bytes,0);
        
		result = stream.readByte();
		honor = stream.readInt();
		
		// The count is a single byte, so at most 255 rows follow. Each row reads from the shared
		// stream, so every row starts where the one before it ended.
		byte listLength = stream.readByte();
		for(int i = 0; i < listLength; i++)
		{
			LadderResultInfo info = new LadderResultInfo();
			info.parserBytes(stream);
			infoList.Add(info);
		}

		// Reading starts at offset 0, so this position is the number of bytes consumed.
		return stream.currentPos();
    }
}

public class LadderResultInfo : Talnenia.Net.Parserable
{
	public string serverId;
	public long roleId;
	public string name;
	public short lv;
	public int combat;
	public int score;
	public int scoreOffset;
	
	/// <summary>
	/// The read order must match the wire layout: string, long, string, short, then three ints.
	/// Moving one read shifts every read after it.
	/// </summary>
	public override void parserBytes(Talnenia.Net.FieldStream stream)
	{
		serverId = stream.readString();
		roleId = stream.readLong();
		name = stream.readString();
		lv = stream.readShort();
		combat = stream.readInt();
		score = stream.readInt();
		scoreOffset = stream.readInt();
	}
	
	public override void toBytes(Talnenia.Net.FieldStream stream)
	{
	}
}
