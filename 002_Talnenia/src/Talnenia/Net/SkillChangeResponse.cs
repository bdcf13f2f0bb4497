/*
 * Reply with id 5123 to a skill-change request; its whole payload is one Message, which parseBytes
 * creates fresh on each call so no earlier result carries over.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 替换技能 [MSG_SKILL_CHANGE->CGSkillChange]
     */
    [Serializable]
    public class SkillChangeResponse : Protocol
    {
        public Message message;

        public SkillChangeResponse()
        {
        }

        public override ushort MessageId()
        {
            return 5123;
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
                // A null buffer leaves message unchanged and returns 0.
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            message = new Message();
            message.parserBytes(stream);
            return stream.currentPos();
        }
    }
}
