/*
 * Reads a miscellaneous item's list of sources. Each entry starts with a GoodPath header: source
 * type byte, description string, a found byte, and a tip string when found is 0. A found entry
 * continues with a body whose layout depends on the source type. That body is parsed by one of
 * three GoodPath subclasses, which receive the header values afterwards. All the toBytes methods
 * here are empty, so these types are only read.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class MiscProp : Parserable
    {
        public List<GoodPath> pathList = new List<GoodPath>();

        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            // This byte holds the number of entries that follow, from 0 to 255.
            byte type = stream.readByte();
            for(int i = 0; i < type; i++)
            {
                GoodPath path = new GoodPath();
                path.parserBytes(stream);
                // An unfound entry has no body and is stored as the plain GoodPath along with its
                // tip.
                if (path.isFind == 0)
                {
                    pathList.Add(path);
                }
                else
                {
                    // Source types 1, 2 and 3 select MiscPathNPC, MiscPathGateway or
                    // MiscPathActitvy. Any other type reads no body and the entry is not added, so
                    // the list can end up shorter than the count.
                    switch (path.sourcetype)
                    {
                        case 1:
                            MiscPathNPC miscpath = new MiscPathNPC();
                            miscpath.parserBytes(stream);
                            // The subclass parserBytes does not read the header, so these fields
                            // are copied over from the header object.
                            miscpath.sourcedesc = path.sourcedesc;
                            miscpath.sourcetype = path.sourcetype;
                            miscpath.isFind = path.isFind;
                            pathList.Add(miscpath);
                            break;
                        case 2:
                            MiscPathGateway gwpath = new MiscPathGateway();
                            gwpath.parserBytes(stream);
                            gwpath.sourcedesc = path.sourcedesc;
                            gwpath.sourcetype = path.sourcetype;
                            gwpath.isFind = path.isFind;
                            pathList.Add(gwpath);
                            break;
                        case 3:
                            MiscPathActitvy actpath = new MiscPathActitvy();
                            actpath.parserBytes(stream);
                            actpath.sourcedesc = path.sourcedesc;
                            actpath.sourcetype = path.sourcetype;
                            actpath.isFind = path.isFind;
                            pathList.Add(actpath);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public override void toBytes(FieldStream stream)
        {
        }

        #endregion
    }

	[Serializable]
    public class GoodPath : Parserable
    {
        public bool bIsFind;
        public byte isFind;
        public string tipContent;
        public string sourcedesc;
        public byte sourcetype;


        #region Parserable 成员

        /// <summary>
        /// Reads the header shared by every entry. tipContent is present only when isFind is 0;
        /// otherwise it keeps its previous value.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            sourcetype = stream.readByte();
            sourcedesc = stream.readString();
            isFind = stream.readByte();
            if (isFind == 0)
            {
                tipContent = stream.readString();
            }
        }

        public override void toBytes(FieldStream stream)
        {
        }

        #endregion
    }

	[Serializable]
    public class MiscPathNPC : GoodPath
    {
        public int mapid;
        public int npcId;
        public byte label;
        public int menuId;
        public short shopPropId;

        #region Parserable 成员

        /// <summary>
        /// Reads only the NPC body, in this order: map id, NPC id and menu id ints, a label byte,
        /// and a shop prop id short.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            mapid = stream.readInt();
            npcId = stream.readInt();
            menuId = stream.readInt();
            label = stream.readByte();
            shopPropId = stream.readShort();
        }

        public override void toBytes(FieldStream stream)
        {
        }

        #endregion
    }

	[Serializable]
    public class MiscPathGateway : GoodPath
    {
        public int mapid;
        public int gatewayid;
        public int parentId;
        public int dungeonId;
        public byte levelType;

        #region Parserable 成员

        /// <summary>
        /// Reads only the gateway body: four ints for the map, gateway, parent and dungeon ids,
        /// then a level type byte.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            mapid = stream.readInt();
            gatewayid = stream.readInt();
            parentId = stream.readInt();
            dungeonId = stream.readInt();
            levelType = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
        }

        #endregion
    }

	[Serializable]
    public class MiscPathActitvy : GoodPath
    {
        public int activeId;

        #region Parserable 成员

        /// <summary>
        /// Reads its own string and byte before activeId. When MiscProp builds this object, those
        /// two fields are then overwritten with the header values.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            sourcedesc = stream.readString();
            sourcetype = stream.readByte();
            activeId = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
        }

        #endregion
    }
}
