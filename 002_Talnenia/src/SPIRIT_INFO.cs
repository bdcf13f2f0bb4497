/*
 * Holds one soul-stone item record and decodes it from a stream. After the position, id, name and
 * icon, the type byte decides the rest. Type 0 brings properties, level, quality, a max flag and a
 * count. Any other type brings only the count and the quality. Clear sets spiritNumber to -1, and
 * that value remains when the max flag is nonzero. toBytes writes every field in one fixed order
 * whatever the type.
 */
using Talnenia.Net;
using System;
using System.Collections;

using System.Linq;
using UnityEngine;

public class SPIRIT_INFO: Parserable
{    
	public short mServerPos;	//位置和道具区对应
    public int itemId;		//服务器道具Id
    public String itemName = string.Empty;
    public String icon = String.Empty;    //icon图
    public byte type;	
    public byte propNum;	//魂石属性数量，item才有效
    public ArrayList propList = new ArrayList();
    public int level;		//魂石等级，item才有效
    public byte quality;
    public byte isMax;
    public int nextLvl;		//下一品质等级，仅当玩家持有道具，该值才有效 item才有效

    public int spiritNumber;	//该道具在魂石系统中的数量
    public int number;		//道具数量
    
    public SPIRIT_INFO()
    {
        Clear();
    }
    public void Clear()
    {
        mServerPos = 0;
        itemId = 0;
        isMax = 0;
        nextLvl = 0;
        itemName = string.Empty;
        icon = string.Empty;
        type = 0;
        propNum = 0;
        propList.Clear();
        level = 0;
        quality = 0;
        spiritNumber = -1;
        number = 0;
    }
    /// <summary>
    /// Reads into the existing fields without calling Clear, so propList keeps any entries from an
    /// earlier parse.
    /// </summary>
    public override void parserBytes(FieldStream stream)
    {
        mServerPos = stream.readShort();
        itemId = stream.readInt();
        itemName = stream.readString();
        icon = stream.readString();
        type = stream.readByte();

        if (type == 0)
        {
            propNum = stream.readByte();
            // Example: propNum 2 reads two SoulProp blocks before the level.
            for (int i = 0; i < propNum; i++)
            {
                SoulProp prop = new SoulProp();
                prop.parserBytes(stream);
                propList.Add(prop);
            }
            level = stream.readInt();
            quality = stream.readByte();
            isMax = stream.readByte();
            // spiritNumber and nextLvl are present only when isMax is 0. Otherwise they keep their
            // prior values, which are -1 and 0 after Clear.
            if (isMax == 0)
            {
                spiritNumber = stream.readInt();
                nextLvl = stream.readInt();
            }
            number = stream.readInt();
        }
        else
        {      
            number = stream.readInt();
            quality = stream.readByte();
        }

    }
    public override void toBytes(FieldStream stream)
    {
        stream.writeShort(mServerPos);
        stream.writeInt(itemId);
        stream.writeString(itemName);
        stream.writeString(icon);
        stream.writeByte(type);
        stream.writeByte(propNum);
        // Both propNum, as a byte, and the list count, as a short, are written.
        stream.writeShort((short)propList.Count);
        for(int i = 0; i < propList.Count; i ++)
        {
            ((SoulProp)propList[i]).toBytes(stream);
        }
        stream.writeInt(level);        
        stream.writeByte(quality);
        stream.writeInt(spiritNumber);
        stream.writeInt(number);
    }
}
