/*
 * Request for a skill's detailed tips that carries one skill id. toBytes writes it as an int and
 * parseBytes reads it back the same way, so a request round-trips through the two methods.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 技能信息详细请求 [MSG_SKILL_INFO_TIPS->CGSkillInfoTips]
     */
    [Serializable]
    public class SkillInfoTipsRequest : Protocol
    {
        public int skillId;

        public SkillInfoTipsRequest()
        {
        }

        public override ushort MessageId()
        {
            return 0;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(skillId);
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
            return stream.currentPos();
        }
    }
}
