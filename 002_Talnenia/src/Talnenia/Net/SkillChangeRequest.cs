/*
 * Request with id 5122 to place a skill in a slot: toBytes writes the skill id as an int followed
 * by the type byte. The field comment defines 0 as main hand and 1 as off hand.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 替换技能 [MSG_SKILL_CHANGE->CGSkillChange]
     */
    [Serializable]
    public class SkillChangeRequest : Protocol
    {
        public int skillId;
        /** 类型0是主手 1是副手 */
        public byte type;

        public SkillChangeRequest()
        {
        }

        public override ushort MessageId()
        {
            return 5122;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(skillId);
            stream.writeByte(type);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            return stream.currentPos();
        }
    }
}
