/*
 * Incoming message with two count-prefixed id lists read one after the other: the added-function
 * count and its ints, then the removed-function count and its ints. The second count is read only
 * after all of the first list's ids, so the lists' order in the buffer is fixed. parseBytes
 * returns the reader position after the last id.
 */
using System.Collections.Generic;
using System;
namespace Talnenia.Net
{
    /// <summary>
    ///  地图小图标及按钮更新通知
    /// </summary>
    [System.Serializable]
    public class MapButtonRemoveNotify : Protocol
    {
        public byte funAddNume;
        /// <summary>
        /// Both counts are single bytes, so each list holds at most 255 ids.
        /// </summary>
        public byte funRemoveNume;
        public List<int> funAddNumeIds = new List<int>();// 开启功能Id
		public List<int> funRemoveNumeIds = new List<int>();

        public MapButtonRemoveNotify()
        {
        }

        // 协议编号
        public override ushort MessageId()
        {
            return 0x1209;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        // -------------- 反序列化 ------------------------
        public override int parseBytes(byte[] bytes, int begin)
        {
            // Null input returns 0 and leaves both lists unchanged.
            if (bytes == null)
            {
                return 0;
            }
            FieldStream wrapper = new FieldStream(bytes, 0);
			funAddNume = wrapper.readByte();
			for (int p = 0; p < funAddNume; p++) 
			{
				int funonIds = wrapper.readInt();
				funAddNumeIds.Add(funonIds);
			}
			// Read only after the added ids; a wrong added count shifts where this byte is taken
			// from.
			funRemoveNume = wrapper.readByte();
			for (int p = 0; p < funRemoveNume; p++) 
			{
				int funoffIds = wrapper.readInt();
				// Ids are appended to lists that parseBytes does not clear beforehand.
				funRemoveNumeIds.Add(funoffIds);
			}
            return wrapper.currentPos();
        }
    }
}
