/*
 * Reply with id 5125 listing skills: one count byte followed by that many SkillInfo records. Each
 * record is read as an int id, a short level and a byte quality. SkillInfo is the Parserable
 * record the loop fills from the shared stream.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 技能列表 [MSG_SKILL_LIST->CGSkillList]
     */
    [Serializable]
    public class SkillListResponse : Protocol
    {
        public List<SkillInfo> skillList = new List<SkillInfo>();

        public SkillListResponse()
        {
        }

        public override ushort MessageId()
        {
            return 5125;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            // The count is a single byte, so one reply holds at most 255 skills; a count of 0
            // leaves the list as it was.
            byte length = stream.readByte();
            int temp = 0;
            while (temp < length)
            {
                SkillInfo info = new SkillInfo();
                info.parserBytes(stream);
                // Entries are appended to skillList, which is not cleared first, so parsing into
                // the same object again keeps the earlier entries.
                skillList.Add(info);
                temp++;
            }
            return stream.currentPos();
        }
    }

    [Serializable]
    public class SkillInfo : Parserable
    {
        /** 技能id */
        public int id;

        /** 技能等级 */
        public short lv;

        /** 技能品质 */
        public byte quality;

        public SkillInfo()
        {
        }

        /// <summary>
        /// Reads one record from the shared stream and leaves the stream positioned at the next
        /// record.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            id = stream.readInt();
            lv = stream.readShort();
            quality = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }
}
