/*
 * Defines the data read from the NPC menu network message. NpcMenuResponse first reads a byte
 * count. When the header option is 0, it then reads that many NpcMenuData records, each made of an
 * int NPC id, a byte count and that many NpcMenuDetailData entries (an int id, a string name and a
 * byte type). For any other option it reads that many int menu ids. Everything is read in order
 * from one FieldStream, so the field order must match the bytes as sent.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    public class NPC_MENU_ITEM
    {
        public NPC_MENU_TYPE optType;
        public BaseTask task;
        public int nShopID;
        public string strShopName;
    }

    public class NpcMenuDetailData : Parserable
    {
        public int menuId;
        public string menuName = string.Empty;
        public byte menuType;
        /// <summary>
        /// The three fields are read in the fixed order int, string, byte.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            menuId = stream.readInt();
            DEBUG.GYMLog("menuId:" + menuId);
            menuName = stream.readString();
            DEBUG.GYMLog("menuName:" + menuName);
            menuType = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
            
        }
    }

    public class NpcMenuData : Parserable
    {
        public int npcId;
        public List<NpcMenuDetailData> menuDetailList = new List<NpcMenuDetailData>();
        public override void parserBytes(FieldStream stream)
        {
            npcId = stream.readInt();
            DEBUG.GYMLog("npcId:" + npcId + string.Empty);
                byte count = stream.readByte();
                // A byte count caps each NPC at 255 menu entries.
                for (byte i = 0; i < count; i++)
                {
                    NpcMenuDetailData detailData = new NpcMenuDetailData();
                    detailData.parserBytes(stream);
                    menuDetailList.Add(detailData);
                }
        }

        /// <summary>
        /// Only the NPC id is written. The menu list is not serialized.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(npcId);
        }
    }
    
    public class NpcMenuResponse : Protocol
	{
        public short msgCode;
        /// <summary>
        /// Each parse fills only one of these two lists, chosen by the header option.
        /// </summary>
        public List<NpcMenuData> npcList = new List<NpcMenuData>();
        public List<int> menuIdList = new List<int>(); 

		public NpcMenuResponse ()
		{
		}


		public void Clear()
		{
		}

		public override ushort MessageId ()
		{
			return 5377;
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			// Null input returns 0 and leaves both lists empty.
			if (bytes == null)
				return 0;

			FieldStream stream = new FieldStream (bytes, 0);
            byte npcCount = stream.readByte();
            if (header.option == 0)
            {
                for (byte i = 0; i < npcCount; i++)
                {
                    NpcMenuData npcMenuData = new NpcMenuData();
                    npcMenuData.parserBytes(stream);
                    npcList.Add(npcMenuData);
                }
            }
            else
            {
                for (int i = 0; i < (int)npcCount; i++)
                {
                    int id = stream.readInt();
                    menuIdList.Add(id);
                }
            }
				
            
			// The position reached after the last read is returned.
			return stream.currentPos ();
		}

		public override byte[] toBytes ()
		{
			FieldStream stream = new FieldStream ();
			return stream.toBytes ();
		}
	}
}
