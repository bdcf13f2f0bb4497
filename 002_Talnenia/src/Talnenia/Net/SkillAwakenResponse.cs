/*
 * Reply to a skill-awaken request: on success it carries the skill's id, level and quality, and in
 * every case a Message follows. parseBytes builds a new Message on each call, so no earlier text
 * carries over.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 技能觉醒 [MSG_SKILL_AWAKEN->CGSkillAwaken]
     */
    [Serializable]
    public class SkillAwakenResponse : Protocol
    {
        public int skillId;
        public short skillLv;
        public byte skillQuality;
        public Message message;

        public SkillAwakenResponse()
        {
        }

        public override ushort MessageId()
        {
            return 0;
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
            // Success gates the three skill fields, read as int, short, byte; when it is false,
            // the Message starts at the first byte.
            if (Success)
            {
                skillId = stream.readInt();
                skillLv = stream.readShort();
                skillQuality = stream.readByte();
            }
            message = new Message();
            message.parserBytes(stream);
            return stream.currentPos();
        }
    }
}
