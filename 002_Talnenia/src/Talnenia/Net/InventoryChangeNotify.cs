/*
 * Decodes an inventory change made of two byte-counted sections, each count preceding its entries.
 * The first section holds reductions, each a short index and an int count; the second holds
 * covered entries, each a PackItem. InventoryNewItemInfo reads a short index and an ItemNetData
 * and keeps the base data that GetItemBaseByType returns.
 */
using System;
using System.Collections.Generic;

using Talnenia.Net;


namespace Talnenia.Net
{
	[Serializable]
	public class InventoryReduceItemInfo : Parserable
	{
		public short itemIndex;
		public int itemCount;

		public InventoryReduceItemInfo() {}

		public override void parserBytes(FieldStream stream)
		{
			itemIndex = stream.readShort();
			itemCount = stream.readInt();
		}

		public override void toBytes(FieldStream stream)
		{
			stream.writeShort(itemIndex);
			stream.writeInt(itemCount);
		}
	}

	[Serializable]
	public class InventoryNewItemInfo : Parserable
	{
		public short itemIndex;
		public GoodItemBase itemProp;
		/// <summary>
		/// Created up front, but parserBytes replaces it with the object GetItemBaseByType returns.
		/// </summary>
		public ItemBaseNetData itemData = new ItemBaseNetData();
		
		public InventoryNewItemInfo() 
		{
		}
		
		public override void parserBytes(FieldStream stream)
		{
			itemIndex = stream.readShort();

			ItemNetData item = new ItemNetData();
			item.parserBytes(stream);
            itemData = item.GetItemBaseByType();
		}
		
		public override void toBytes(FieldStream stream)
		{
		}
	}

	//背包变化通知
	[Serializable]
	public class InventoryChangeNotify : Protocol
	{
		/// <summary>
		/// parseBytes adds to these lists without clearing them, so a reused instance keeps entries
		/// from earlier parses.
		/// </summary>
		public List<InventoryReduceItemInfo> m_ReduceItemList = new List<InventoryReduceItemInfo>();
		public List<PackItem> m_CoverItemList = new List<PackItem>();
		
		public byte reduceCount;
		public byte coverCount;

		public InventoryChangeNotify()
		{
		}

		public override ushort MessageId()
		{
			return 4871;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs=new FieldStream();
			fs.writeByte(reduceCount);
			// The loops trust the count fields; each count must not exceed its list's size, or
			// indexing throws.
			for(int i = 0; i < reduceCount; i ++)
				m_ReduceItemList[i].toBytes(fs);
			
			fs.writeByte(coverCount);
			for(int i = 0; i < coverCount; i ++)
				m_CoverItemList[i].toBytes(fs);
			return fs.toBytes();
		}

		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
				return 0;

			FieldStream fs=new FieldStream(bytes);
			
			reduceCount = fs.readByte();
			for(int i = 0; i < reduceCount; i ++)
			{
				InventoryReduceItemInfo item = new InventoryReduceItemInfo();
				item.parserBytes(fs);
				m_ReduceItemList.Add(item);
			}
			
			coverCount = fs.readByte();
			for(int i = 0; i < coverCount; i ++)
			{
				PackItem item = new PackItem();
				item.parserBytes(fs);
				m_CoverItemList.Add(item);
			}
				
			return fs.currentPos();
		}
    }
}
