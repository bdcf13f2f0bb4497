/*
 * Parses a two-level activity list. A byte count of groups comes first, and each group (Oper)
 * holds a type, a status and an int-counted list of OperActivity entries. The response stores the
 * groups in a map keyed by each group's bigType. All reads come in sequence from one stream, so
 * each parserBytes must consume exactly its own fields for the next entry to line up.
 */
namespace Talnenia.Net {
using System.Collections.Generic;



public class Oper : Parserable
{
    public int bigType;
    public byte status;
    private int actNum;
    public List<OperActivity> operList = new List<OperActivity>();
    
    public Oper(){
    
    }

    public override void parserBytes(FieldStream stream)
    {
        bigType = stream.readInt();
        status = stream.readByte();
        // actNum is an int, so a zero or negative count leaves operList empty.
        actNum = stream.readInt();
        operList.Clear();
        for (int i = 0;i<actNum;i++ )
        {
            OperActivity oper = new OperActivity();
            oper.parserBytes(stream);
            operList.Add(oper);
        }

    }

    public override void toBytes(FieldStream stream)
    {
    }
}

public class OperActivity : Parserable
{
    public int actId;
    public string actName = string.Empty;
    public int sortId;
    public byte xiaohongdian;

    public OperActivity() { }
    public override void toBytes(FieldStream stream)
    {
        
    }
    public override void parserBytes(FieldStream stream)
    {
        actId = stream.readInt();
        actName = stream.readString();
        sortId = stream.readInt();
        xiaohongdian = stream.readByte();
    }
}

public class OperActivityInfoListResponse : Protocol {
    private byte tagNum;
    public ADictionary<int, Oper> operActMap = new ADictionary<int, Oper>();
	
    public OperActivityInfoListResponse() {
	}

	public override ushort MessageId() {
		return 13859;
	}

    public override byte[] toBytes()
    {
		FieldStream stream = new FieldStream();


		return stream.toBytes();
	}

    public override int parseBytes(byte[] bytes, int begin)
    {
		
		if (null == bytes) {
			return 0;
		}
		FieldStream stream = new FieldStream(bytes);

		tagNum = stream.readByte();
        // Cleared first so that parsing into a reused instance starts from an empty map.
        operActMap.Clear();
        for (byte i=0;i< tagNum ;i++)
        {
            Oper oper = new Oper();
            oper.parserBytes(stream);
            operActMap.Add(oper.bigType, oper);
        }

		return stream.currentPos();
	}
}
}
