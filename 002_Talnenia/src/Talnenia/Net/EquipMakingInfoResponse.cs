/*
 * MakeMaterialProp is one material entry of strings, two short ids and two int counts.
 * EquipMakingInfoResponse holds the making info: icon, name, a flag, an optional level, then a
 * byte-counted Prop list and a byte-counted material list. The level is on the wire only when
 * isEnhanced is 0. parseBytes clears both lists first, so parsing into a reused instance replaces
 * its contents.
 */
using System;
using Talnenia.Net;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
	public class MakeMaterialProp : Parserable
	{
		public string icon;
		public string name;
		public short pFBID;
		public short cFBID;
		public string fbName;
		public int allNum;
		public int curNum;
		
		public MakeMaterialProp() {}
		
		/// <summary>
		/// Reads must follow the same order toBytes writes: three strings interleaved with two
		/// shorts, then two ints.
		/// </summary>
		public override void parserBytes(FieldStream stream)
		{
			icon = stream.readString();
			name = stream.readString();
			pFBID = stream.readShort();
			cFBID = stream.readShort();
			fbName = stream.readString();
			allNum = stream.readInt();
			curNum = stream.readInt();
		}
		
		public override void toBytes(FieldStream stream)
		{
			stream.writeString(icon);
            stream.writeString(name);
            stream.writeShort(pFBID);
            stream.writeShort(cFBID);
            stream.writeString(fbName);
			stream.writeInt(allNum);
			stream.writeInt(curNum);
		}
	}
	
	//打造信息定义
	[Serializable]
	public class EquipMakingInfoResponse : Protocol
	{
		public string iconName;
		public string name;
		public byte isEnhanced;
		public int enhanceLvl;
		public byte propNum;
		public byte materialNum;
		public List<Prop> propList = new List<Prop>();
		public List<MakeMaterialProp> materialList = new List<MakeMaterialProp>();
		
		public EquipMakingInfoResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 39318;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs=new FieldStream();
			fs.writeString(iconName);
			fs.writeString(name);
			fs.writeByte(isEnhanced);
			// When the flag is non-zero, no level is written, and parsing leaves enhanceLvl at
			// whatever value it held before.
			if(isEnhanced == 0)
				fs.writeInt(enhanceLvl);
			fs.writeByte(propNum);
			// The loop trusts propNum, not propList.Count; if propNum exceeds the list size,
			// indexing throws ArgumentOutOfRangeException.
			for(int i = 0; i < propNum; i ++)
			{
				propList[i].toBytes(fs);
			}
			fs.writeByte(materialNum);
			for(int i = 0; i < materialNum; i ++)
			{
				materialList[i].toBytes(fs);
			}
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
			{
				return 0;
			}

            propList.Clear();
            materialList.Clear();

			FieldStream fs=new FieldStream(bytes);
			iconName = fs.readString();
			name = fs.readString();
			isEnhanced = fs.readByte();
			
			if(isEnhanced == 0)
				enhanceLvl = fs.readInt();
			// Each list count is one byte, so at most 255 props and 255 materials fit.
			propNum = fs.readByte();
			
			for(int i = 0; i < propNum; i ++)
			{
				Prop prop = new Prop();
				prop.parserBytes(fs);
				propList.Add(prop);
			}
			
			materialNum = fs.readByte();
			for(int i = 0; i < materialNum; i ++)
			{
				MakeMaterialProp mat = new MakeMaterialProp();
				mat.parserBytes(fs);
				materialList.Add(mat);
			}
				
			return fs.currentPos();
		}
	}
}
