/*
 * Skill hint with id 5129: a skill id and a qLvl byte, whose field comment lists 0 as a new skill,
 * 1 as points left and 2 as an awakenable skill. toBytes writes the int and then the byte, and
 * parseBytes reads them in that order.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 提示技能 [MSG_SKILL_TIPS->CGSkillTips]
     */
    [Serializable]
    public class SkillTipsResponse : Protocol
    {
        public int skillId;
        /** 0：有新加技能 1：剩余技能点 2：可觉醒技能 */
        public byte qLvl;

        public SkillTipsResponse()
        {
        }

        public override ushort MessageId()
        {
            return 5129;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(skillId);
            stream.writeByte(qLvl);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            skillId = stream.readInt();
            qLvl = stream.readByte();
            return stream.currentPos();
        }
    }
}
