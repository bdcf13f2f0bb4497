/*
 * Incoming message that carries a status byte and a list of function ids. parseBytes reads the
 * status, a count byte and then that many ints, and returns the reader position after the last
 * one. toBytes produces null, so only parseBytes fills this message.
 */
using System.Collections.Generic;
using System;
namespace Talnenia.Net
{
    /// <summary>
    ///  功能模块开启通知
    /// </summary>
    [System.Serializable]
    public class FunGuildHintNotify : Protocol
    {
        public byte status;
        /// <summary>
        /// A one-byte count, so a message carries at most 255 ids.
        /// </summary>
        public byte size;
        public List<int> openFunIds = new List<int>();// 开启Id

        public FunGuildHintNotify()
        {
        }

        // 协议编号
        public override ushort MessageId()
        {
            return 0x1137;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        // -------------- 反序列化 ------------------------
        public override int parseBytes(byte[] bytes, int begin)
        {
            // Null input returns 0 and leaves every field untouched.
            if (bytes == null)
            {
                return 0;
            }
            FieldStream wrapper = new FieldStream(bytes, 0);
			status = wrapper.readByte();
			size = wrapper.readByte();
            for (int p = 0; p < size; p++)
            {
				// Ids are appended; the list is not cleared before parsing.
				int openFunId = wrapper.readInt();
				openFunIds.Add(openFunId);
			}
			return wrapper.currentPos();
		}
    }
}
