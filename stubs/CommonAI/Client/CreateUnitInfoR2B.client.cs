// Stand-in for the battle engine's server messages (CommonAI.ZoneServer): the unit data travels as a message; not the engine.
using CommonLang.IO;
using CommonLang.IO.Attribute;

namespace CommonAI.ZoneServer
{
    [MessageType(0x7B0703)]
    public partial class CreateUnitInfoR2B : IExternalizable
    {
        public void WriteExternal(IOutputStream output)
        {
            output.PutS32(UnitTemplateID);
            output.PutU8(Force);
            output.PutExt(UnitPropData);
        }

        public void ReadExternal(IInputStream input)
        {
            UnitTemplateID = input.GetS32();
            Force = input.GetU8();
            UnitPropData = input.GetExtAny() as IExternalizable;
        }
    }
}
