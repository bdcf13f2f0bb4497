/*
 * Request with id 5126 that holds one skill id; toBytes writes it as an int and parseBytes reads
 * the same int back, so the two methods mirror each other.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 技能觉醒 [MSG_SKILL_AWAKEN->CGSkillAwaken]
     */
    [Serializable]
    public class SkillAwakenRequest : Protocol
    {
        public int skillId;

        public SkillAwakenRequest()
        {
        }

        public override ushort MessageId()
        {
            return 5126;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(skillId);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            // A null buffer reads nothing and reports 0 bytes used.
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            skillId = stream.readInt();
            return stream.currentPos();
        }
    }
}
