/*
 * Defines the fashion wire messages. Each class reports its message id and writes its fields into
 * a FieldStream in a fixed order in toBytes. parseBytes reads the same fields in the same order
 * and returns the stream position reached, or 0 when the bytes are null. Response classes first
 * parse a Message and may read more fields after it, and their toBytes produce a stream with no
 * fields. Changing the order of a read or write changes which bytes fill which field.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

/// 配合时装机制升级，向服务器发起购买或续费物品请。
[System.Serializable]
public class FashionBuyRequest : Protocol
{
	public short index = 0; // short	时装在时装列表中的下标
	
	public short renewDay = 0; // short	购买时长，目前单位为小时。
	
	public FashionBuyRequest(){}
	
	public override ushort MessageId()
	{
		return 4902;
	}
	
	public override byte[] toBytes()
	{
		FieldStream stream = new FieldStream();
		// index is written before renewDay, and parseBytes reads them back in that same order.
		stream.writeShort(index);
		stream.writeShort(renewDay);
		return stream.toBytes();
	}
	
	public override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		// Reading always starts at the beginning of the array, whatever begin is.
		FieldStream stream = new FieldStream(bytes, 0);
		index = stream.readShort();
		renewDay = stream.readShort();
		return stream.currentPos();
	}
}

/// 纪念馆购买或续费物品的响应消息。
[System.Serializable]
public class FashionBuyResponse : Protocol
{
	public Message messageData = null;
	
	public int timeLimit = 0; // int   时装有效时长，仅当opt=0时有效
	
	public FashionBuyResponse(){}
	
	public override ushort MessageId()
	{
		return 4903;
	}
	
	public override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream stream = new FieldStream(bytes, 0);
		messageData = new Message();
		messageData.parserBytes(stream);
		// timeLimit is read only when Opt() returns 0; otherwise it stays at 0 and the returned
		// position ends right after the Message.
		if(Opt() == 0)
		{
			timeLimit = stream.readInt();
		}
		return stream.currentPos();
	}
	
	public override byte[] toBytes()
	{
		FieldStream stream = new FieldStream();
		return stream.toBytes();
	}
}

/// 客户端=》服务端,装备时装。
[System.Serializable]
public class FashionEquipRequest : Protocol
{
	public short index = 0; // Short 
	
    public FashionEquipRequest() {}
	
	public override ushort MessageId()
	{
		return 4896;
	}
	
	public override byte[] toBytes()
	{
		FieldStream stream = new FieldStream();
		stream.writeShort(index);
		return stream.toBytes();
	}
	
	public override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream stream = new FieldStream(bytes, 0);
		index = stream.readShort();
		return stream.currentPos();
	}
}

/// 服务端=》客户端,装备时装消息的响应消息。
[System.Serializable]
public class FashionEquipResponse : Protocol
{
	public Message messageData = null;
	public FashionEquipResponse(){}
	
	public override ushort MessageId()
	{
		return 4897;
	}
	
	public override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream stream = new FieldStream(bytes, 0);
		messageData = new Message();
		messageData.parserBytes(stream);
		return stream.currentPos();
	}
	
	public override byte[] toBytes()
	{
		FieldStream stream = new FieldStream();
		return stream.toBytes();
	}
}

/// 时装到期通知（通知客户端有时装到期，拉取时装列表）。服务端=》客户端
[System.Serializable]
public class FasionExpireNotify : Protocol
{
   public byte source = 1;
   public short index = 0;
   public FasionExpireNotify(){}
   public override ushort MessageId()
	{
		return 4901;
	}
	
	public override byte[] toBytes()
	{
		FieldStream stream = new FieldStream();
		// The source byte comes before the index short, matching the order in parseBytes.
		stream.writeByte(source);
		stream.writeShort(index);
		return stream.toBytes();
	}
	
	public override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream stream = new FieldStream(bytes, 0);
		source   = stream.readByte();
		index = stream.readShort();
		return stream.currentPos();
	}
} 

/// 纪念馆物品列表通知。服务端=》客户端
[System.Serializable]
public class FashionInfoNotify : Protocol
{
    public byte fashionNum = 0;
    public List<ItemBaseNetData> dressList = new List<ItemBaseNetData>();

    public FashionInfoNotify() { }
    public override ushort MessageId()
    {
        return 4869;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        // toBytes writes only the count and none of the dressList entries.
        stream.writeByte(fashionNum);
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream stream = new FieldStream(bytes, 0);
        // Reads a count byte (at most 255), then that many item records, each converted through
        // GetItemBaseByType. Entries are appended, so parsing twice on the same instance doubles
        // the list.
        fashionNum = stream.readByte();

        for (int i = 0; i < fashionNum; i++)
        {
            ItemNetData temp = new ItemNetData();
            temp.parserBytes(stream);
            dressList.Add(temp.GetItemBaseByType());
        }
        return stream.currentPos();
    }
}

/// <summary>
///  4898 纪念馆卸除装备请求
///  客户端=》服务端，卸除装备。
/// </summary>
[System.Serializable]
public class FashionUnequipRequest : Protocol
{
    public byte loc = 0; //本消息仅用于卸除身体装备，无需index参数。
    public FashionUnequipRequest() { }
    public override ushort MessageId()
    {
        return 4898;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        stream.writeByte(loc);
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream stream = new FieldStream(bytes, 0);
        loc = stream.readByte();
        return stream.currentPos();
    }
}

/// <summary>
///  4899 纪念馆脱去装备响应
///  服务端=》客户端，脱去装备消息的响应消息。
/// </summary>
[System.Serializable]
public class FashionUnequipResponse : Protocol
{
    public Message messageData = null;
    public FashionUnequipResponse() { }

    public override ushort MessageId()
    {
        return 4899;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream stream = new FieldStream(bytes, 0);
        messageData = new Message();
        messageData.parserBytes(stream);
        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
