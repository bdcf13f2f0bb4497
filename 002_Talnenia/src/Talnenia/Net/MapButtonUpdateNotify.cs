/*
 * Incoming message holding one count-prefixed list of function ids. parseBytes reads a count byte,
 * then that many ints into topIds, and returns the reader position after the last one. toBytes
 * produces null, so only parseBytes fills this message.
 */
using System.Collections.Generic;
using System;

namespace Talnenia.Net
{
    /// <summary>
    ///  地图小图标及按钮更新通知
    /// </summary>
    [System.Serializable]
    public class MapButtonUpdateNotify : Protocol
    {
        /// <summary>
        /// A one-byte count, so at most 255 ids per message.
        /// </summary>
        public byte funNum;
        public List<int> topIds = new List<int>();// 开启功能Id


        public MapButtonUpdateNotify()
        {
        }

        // 协议编号
        public override ushort MessageId()
        {
            return 0x1207;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        // -------------- 反序列化 ------------------------
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                // Null input returns 0 and leaves topIds untouched.
                return 0;
            }
            FieldStream wrapper = new FieldStream(bytes, 0);
            funNum = wrapper.readByte();
			for (int p = 0; p < funNum; p++) {
				int tops = wrapper.readInt();
				// Each id is appended in wire order; earlier contents of topIds stay in place.
				topIds.Add(tops);
			}
            return wrapper.currentPos();
        }
    }
}
