/*
 * Detailed tip for one skill: its name, id, current and next-level effect text, prerequisite skill
 * name, and a state byte. toBytes and parseBytes use the same order (string, int, three strings,
 * byte), so a value written by one is read back by the other.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 技能信息详细请求 [MSG_SKILL_INFO_TIPS->CGSkillInfoTips]
     */
    [Serializable]
    public class SkillInfoTipsResponse : Protocol
    {
        /** 技能名字 */
        public string name;

        /** 技能的id */
        public int id;

        /** 当前效果 */
        public string curPro;

        /** 下一级 */
        public string nextPro;

        /** 前置技能名字 */
        public string preSkillName;

        /** 0:未满足 1:已满足 2:已满级 */
        public byte state;

        public SkillInfoTipsResponse()
        {
        }

        public override ushort MessageId()
        {
            return 0;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeString(name);
            stream.writeInt(id);
            stream.writeString(curPro);
            stream.writeString(nextPro);
            stream.writeString(preSkillName);
            stream.writeByte(state);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // Fields are read strictly in the order they are written, so adding or reordering a
            // field means changing both methods together.
            FieldStream stream = new FieldStream(bytes, 0);
            name = stream.readString();
            id = stream.readInt();
            curPro = stream.readString();
            nextPro = stream.readString();
            preSkillName = stream.readString();
            state = stream.readByte();
            return stream.currentPos();
        }
    }
}
