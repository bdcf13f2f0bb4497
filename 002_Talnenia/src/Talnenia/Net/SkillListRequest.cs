/*
 * Request for the skill list. It has no fields, so toBytes sends an empty body, and parseBytes
 * consumes nothing and returns the position of a fresh stream, or 0 for null input.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    /**
     * 技能列表请求 [MSG_SKILL_LIST->CGSkillList]
     */
    [Serializable]
    public class SkillListRequest : Protocol
    {
        public SkillListRequest()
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
            return stream.currentPos();
        }
    }
}
