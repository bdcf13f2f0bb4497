/*
 * Trigger properties with no fields. Clone returns a new empty instance, and the two stream
 * methods write and read nothing.
 */
using System;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.Attributes;

namespace HerosCommon.Plugins
{
    [MessageType(655367)]
    [Desc("被动触发器属性")]
    public class HerosUnitTriggerProperties : IUnitTriggerProperties, ICloneable, IExternalizable
    {
        public HerosUnitTriggerProperties()
        {
        }

        public override string ToString()
        {
            return "Heros 被动触发器扩展属性";
        }

        public object Clone()
        {
            HerosUnitTriggerProperties p = new HerosUnitTriggerProperties();
            return p;
        }

        /// <summary>
        /// The serialized form is empty. If a field is added, both this method and ReadExternal
        /// must handle it in the same order.
        /// </summary>
        public void WriteExternal(IOutputStream output)
        {
        }

        public void ReadExternal(IInputStream input)
        {
        }
    }
}
