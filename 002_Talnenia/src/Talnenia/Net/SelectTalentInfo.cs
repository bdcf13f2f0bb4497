/*
 * Carries one talent choice in network messages. parserBytes reads id, name, icon, description and
 * sort in that order, and toBytes writes them in the same order, so the two must change together.
 * The selection panel uses sort to choose which card slot an entry fills.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talnenia.Net
{
	[Serializable]
    public class SelectTalentInfo : Parserable
    {
        public byte id;
        public string name;
        public string icon;
        public string desc;
        public byte sort;

        public override void parserBytes(FieldStream stream)
        {
            this.id = stream.readByte();
            this.name = stream.readString();
            this.icon = stream.readString();
            this.desc = stream.readString();
            this.sort = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(this.id);
            stream.writeString(this.name);
            stream.writeString(this.icon);
            stream.writeString(this.desc);
            stream.writeByte(this.sort);
        }
    }
}
