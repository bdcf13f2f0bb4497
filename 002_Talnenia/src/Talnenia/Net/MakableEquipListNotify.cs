/*
 * Lists two sets of locations: a byte count of one-byte equipment slots, then a short count of
 * short inventory slots. parseBytes clears both lists and refills them in that order. toBytes
 * loops on the count fields rather than the list sizes.
 */
using System;
using Talnenia.Net;
using System.Collections.Generic;

namespace Talnenia.Net
{
	//可打造装备列表通知返回
	[Serializable]
	public class MakableEquipListNotify : Protocol
	{
		public byte makeableEquipCount;
		/// <summary>
		/// Being a signed short, a negative count makes both loops run zero times, while the count
		/// itself is still written or kept.
		/// </summary>
		public short makeableInventoryCount;
        public List<byte> equipLocList = new List<byte>();
		public List<short> inventoryLocList = new List<short>();
		
		public MakableEquipListNotify()
		{
		}
		
		public override ushort MessageId()
		{
			return 39316;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs=new FieldStream();
			fs.writeByte(makeableEquipCount);
			// Precondition: makeableEquipCount must not exceed equipLocList.Count, and the same
			// holds for the inventory pair below.
			for(int i = 0; i < makeableEquipCount; i ++)
			{
				fs.writeByte(equipLocList[i]);
			}
			fs.writeShort(makeableInventoryCount);
			for(int i = 0; i < makeableInventoryCount; i ++)
			{
				fs.writeShort(inventoryLocList[i]);
			}
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
			{
				return 0;
			}

            equipLocList.Clear();
            inventoryLocList.Clear();

			FieldStream fs=new FieldStream(bytes);
			makeableEquipCount = fs.readByte();
			for(int i = 0; i < makeableEquipCount; i ++)
			{
				byte loc = fs.readByte();
				equipLocList.Add(loc);
			}
			makeableInventoryCount = fs.readShort();
			for(int i = 0; i < makeableInventoryCount; i ++)
			{
				short loc = fs.readShort();
				inventoryLocList.Add(loc);
			}
				
			return fs.currentPos();
		}
	}
}
