/*
 * Defines the map messages sent to and received from the server, plus the records nested inside
 * them, all carried through a FieldStream. Each Protocol subclass reports its ProtocolID in
 * MessageId and writes its fields in toBytes. In parseBytes it reads them in a fixed order and
 * returns the stream position reached, or 0 for a null array. Nested Parserable records read
 * themselves from the caller's stream, each using up its share before the next field is read.
 * Writer and reader must use the same field order.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// Carries one int, npcid, which stays -1 unless the caller sets it before toBytes.
    /// </summary>
    [Serializable]
    public class ChangeMapRequest:Protocol
    {
        public int npcid = -1;

        public ChangeMapRequest() : base()
        {
        }
        public override ushort MessageId()
        {
            return ProtocolID.CHANGE_MAP_REQUEST;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(npcid);
            return stream.toBytes();
        }

        /// <summary>
        /// A null array reports 0 bytes consumed; otherwise the result is the stream position just
        /// after npcid.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) 
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);

            npcid = stream.readInt();

            return stream.currentPos();
        }
    }

    /// <summary>
    /// Appearance of four slots: weapon, head, cloth and weather. Each slot starts with a presence
    /// byte, and the weapon slot also has a both-hands flag before its two strings.
    /// </summary>
    [Serializable]
    public class MapSyncClothInfo : Parserable
    {
        public byte existWeapon;
        public byte isBothHands;
        public string modeWeapon;
        public string charletWeapon;
        public byte existHead;
        public string modeHead;
        public string charletHead;
        public byte existCloth;
        public string modeCloth;
        public string charletCloth;
        public byte existWeather;
        public string modeWeather;
        public string charletWeather;

        public MapSyncClothInfo()
        {
        }

        public override void parserBytes(FieldStream stream)
        {   
            existWeapon = stream.readByte();
            // Only the value 1 means the slot's fields follow. Any other value leaves them unread,
            // so they keep their earlier values (null on a fresh instance), and the next presence
            // byte is read at once.
            if (existWeapon == (byte)1) 
            {
                isBothHands = stream.readByte();
                modeWeapon=stream.readString();
                charletWeapon = stream.readString();
            }

            existHead = stream.readByte();
            if (existHead == (byte)1)
            {
                modeHead = stream.readString();
                charletHead = stream.readString();
            }

            existCloth = stream.readByte();
            if (existCloth == (byte)1) 
            {
                modeCloth = stream.readString();
                charletCloth = stream.readString();
            }

            existWeather = stream.readByte();
            if (existWeather == (byte)1) 
            {
                modeWeather = stream.readString();
                charletWeather = stream.readString();
            }

        }

        /// <summary>
        /// Compares every field, including the strings of absent slots, which are null on both
        /// sides for fresh instances and so match. String != compares contents, so equal text in
        /// separate strings counts as equal.
        /// </summary>
        public bool Equal(ref MapSyncClothInfo cloth)
        {
            if (cloth.existWeapon != existWeapon)
            {
                return false;
            }
            if (cloth.isBothHands != isBothHands)
            {
                return false;
            }
            if (cloth.modeWeapon != modeWeapon)
            {
                return false;
            }
            if (cloth.charletWeapon != charletWeapon)
            {
                return false;
            }
            if (cloth.existHead != existHead)
            {
                return false;
            }
            if (cloth.modeHead != modeHead)
            {
                return false;
            }
            if (cloth.charletHead != charletHead)
            {
                return false;
            }
            if (cloth.existCloth != existCloth)
            {
                return false;
            }
            if (cloth.modeCloth != modeCloth)
            {
                return false;
            }
            if (cloth.charletCloth != charletCloth)
            {
                return false;
            }
            if (cloth.existWeather != existWeather)
            {
                return false;
            }
            if (cloth.modeWeather != modeWeather)
            {
                return false;
            }
            if (cloth.charletWeather != charletWeather)
            {
                return false;
            }
            return true;
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }

    /// <summary>
    /// One player's profile, read in this order: ID, prefix, name, level, VIP level, profession,
    /// equipment IDs, dress IDs, title, mount, mount color and speed.
    /// </summary>
    [Serializable]
    public class MapSyncPlayerInfo : Parserable
    {
        public Int64 roleID;
        public string rolePrefix;
        public string name;
        public int lvl;
        public int viplvl;
        public byte prof;
        public byte equipNum;
        public byte dressNum;
        public int titleid;
        public int mountid;
        public byte mountColor;
        public int speed;
        public List<int> itemId = new List<int>();
        public List<int> dressId = new List<int>();

        public MapSyncPlayerInfo()
        {
        }

        public override void parserBytes(FieldStream stream)
        {
            roleID = stream.readLong();
            rolePrefix = stream.readString();
            name = stream.readString();
            lvl = stream.readInt();
            viplvl = stream.readInt();
            // RRegionSyncPlayer shows prof 1 and 3 in separate cell pools and rejects 2 when it
            // applies this record.
            prof = stream.readByte();
            equipNum = stream.readByte();
            // equipNum is a byte, so at most 255 IDs follow. Each parse appends to itemId without
            // clearing it, and dressId below works the same way.
            for (int i = 0; i < equipNum; i++)
            {
                int id = stream.readInt();
                itemId.Add(id);
            }
            dressNum = stream.readByte();
            for (int i = 0; i < dressNum; i++)
            {
                int id = stream.readInt();
                dressId.Add(id);
            }
            titleid = stream.readInt();
            mountid = stream.readInt();
            mountColor = stream.readByte();
            speed = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }

    /// <summary>
    /// A short count followed by that many MapSyncPlayerInfo records, read one after another from
    /// the same stream. RRegionSyncPlayer queues each entry by role ID.
    /// </summary>
    [Serializable]
    public class MapPlayerSyncInfoResponse : Protocol
    {
        public short count;
        public List<MapSyncPlayerInfo> m_MapSyncPlayerInfoList = new List<MapSyncPlayerInfo>();
        public MapPlayerSyncInfoResponse()
        {
        }

        public override ushort MessageId()
        {
            return ProtocolID.MAP_PLAYER_SYNC_INFO_RESPONSE;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // Cleared first so that parsing into a reused object keeps no entries from an earlier
            // packet.
            m_MapSyncPlayerInfoList.Clear();
            FieldStream stream = new FieldStream(bytes, 0);
            // A count of zero or below skips the loop and leaves the list empty.
            count = stream.readShort();
            for (int i = 0; i < count; i++)
            {
                MapSyncPlayerInfo info = new MapSyncPlayerInfo();
                info.parserBytes(stream);
                m_MapSyncPlayerInfoList.Add(info);
            }
            return stream.currentPos();
        }

        public override byte[] toBytes()
        {
            return null;
        }
    }

    /// <summary>
    /// Same single-int layout as ChangeMapRequest, sent under PRE_CHANGE_MAP_REQUEST.
    /// </summary>
    [Serializable]
    public class PreChangeMapRequest:Protocol
    {
        public int npcid = -1;

        public PreChangeMapRequest() : base()
        {
        }
        public override ushort MessageId()
        {
            return ProtocolID.PRE_CHANGE_MAP_REQUEST;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(npcid);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) 
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            npcid = stream.readInt();
            return stream.currentPos();
        }
    }

    /// <summary>
    /// Reply made of npcid followed by a Message record; toBytes returns the bytes of an empty
    /// stream.
    /// </summary>
    [Serializable]
    public class PreChangeMapResponse : Protocol
    {
        public Message message;
        public int npcid = -1;

        public PreChangeMapResponse()
            : base()
        {
        }
        public override ushort MessageId()
        {
            return ProtocolID.PRE_CHANGE_MAP_RESPONSE;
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
            // npcid is read before the Message, the reverse of the order the fields are declared.
            npcid = stream.readInt();
            this.message = new Message();
            this.message.parserBytes(stream);
            return stream.currentPos();
        }
    }

    /// <summary>
    /// Single-int npcid message sent under ENTER_MAP_REQUEST; npcid stays -1 unless set.
    /// </summary>
    [Serializable]
    public class EnterMapRequest:Protocol
    {
        public int npcid = -1;

        public EnterMapRequest() : base()
        {
        }
        public override ushort MessageId()
        {
            return ProtocolID.ENTER_MAP_REQUEST;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(npcid);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) 
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            npcid = stream.readInt();
            return stream.currentPos();
        }
    }

    /// <summary>
    /// Two short coordinates, written and read X first, then Y.
    /// </summary>
    [Serializable]
    public class Point : Parserable
    {
        public short pointX;
        public short pointY;

        public override void parserBytes(FieldStream stream)
        {
            pointX = stream.readShort();
            pointY = stream.readShort();
        }
        public override void toBytes(FieldStream stream)
        {
            stream.writeShort(pointX);
            stream.writeShort(pointY);
        }
    }
    /// <summary>
    /// Three floats in X, Y, Z order; parserBytes and toBytes use the same order.
    /// </summary>
    [Serializable]
    public class Vec3d : Parserable
    {
        public float vecX;
        public float vecY;
        public float vecZ;

        public override void parserBytes(FieldStream stream)
        {
            vecX = stream.readFloat();
            vecY = stream.readFloat();
            vecZ = stream.readFloat();
        }
        public override void toBytes(FieldStream stream)
        {
            stream.writeFloat(vecX);
            stream.writeFloat(vecY);
            stream.writeFloat(vecZ);
        }
    }

    /// <summary>
    /// Position then direction, each a Vec3d created up front, so parsing fills existing objects
    /// instead of making new ones.
    /// </summary>
    [Serializable]
    public class Tran3d : Parserable
    {
        public Vec3d pos = new Vec3d();
        public Vec3d dir = new Vec3d();

        public override void parserBytes(FieldStream stream)
        {
            pos.parserBytes(stream);
            dir.parserBytes(stream);
        }
        public override void toBytes(FieldStream stream)
        {
            pos.toBytes(stream);
            dir.toBytes(stream);
        }
    }

    /// <summary>
    /// Position is a Point of two shorts plus a separate float posY, followed by a Vec3d direction:
    /// two shorts and four floats in all.
    /// </summary>
    [Serializable]
    public class SyncTran3d : Parserable
    {
        public Point pos = new Point();
        public float posY;
        public Vec3d dir = new Vec3d();

        public override void parserBytes(FieldStream stream)
        {
            pos.parserBytes(stream);
            posY = stream.readFloat();
            dir.parserBytes(stream);
        }
        public override void toBytes(FieldStream stream)
        {
            pos.toBytes(stream);
            stream.writeFloat(posY);
            dir.toBytes(stream);
        }
    }

    /// <summary>
    /// NPC description. The transform is read first, before id, name, dialogue, Effect3d and title.
    /// </summary>
    [Serializable]
    public class NPCInfo : Parserable
    {
        public int id;
        public string name;
        public string dialogue;
        public Tran3d tran = new Tran3d();
        public string Effect3d;
        public string title;


        public override void parserBytes(FieldStream stream)
        {
            tran.parserBytes(stream);
            id = stream.readInt();
            name = stream.readString();
            dialogue = stream.readString();
            Effect3d = stream.readString();
            title = stream.readString();
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }

    /// <summary>
    /// Holds either a Message alone or the entry result: the player's transform, the map ID and a
    /// scene effect byte.
    /// </summary>
    [Serializable]
    public class EnterMapResponse : Protocol
    {
        public Message message;

        public Tran3d playerSync = new Tran3d();
        public int mapID;
        public byte sceneEffect;
        
        public EnterMapResponse() : base()
        {
        }
        public override ushort MessageId()
        {
            return ProtocolID.ENTER_MAP_RESPONSE;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            playerSync.toBytes(stream);
            stream.writeInt(mapID);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) 
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);

            // Opt() comes from the Protocol base. When it is 1, only the Message is read, and
            // playerSync, mapID and sceneEffect keep their previous values. Otherwise message is
            // left as it was.
            if (this.Opt() == 1) 
            {
                message = new Message();
                message.parserBytes(stream);
                return stream.currentPos();
            }

            playerSync.parserBytes(stream);
            mapID = stream.readInt();
            sceneEffect = stream.readByte();
            return stream.currentPos();
        }
    }

    /// <summary>
    /// Sends mapid followed by the player's Tran3d, six floats of position and direction.
    /// </summary>
    [Serializable]
    public class MapPlayerSyncRequest : Protocol
    {
        public int mapid;
        public Tran3d playerSync = new Tran3d();
      
        public MapPlayerSyncRequest()
            : base()
        {
        }
        public override ushort MessageId()
        {
            return ProtocolID.MAP_PLAYER_SYNC_REQUEST;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(mapid);
            playerSync.toBytes(stream);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) 
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            playerSync.parserBytes(stream);
            return stream.currentPos();
        }
    }

    /// <summary>
    /// One roster entry. RRegionSyncPlayer uses prof and roleName to claim a cell for a new role,
    /// and trans to move a role that is already shown.
    /// </summary>
    public class MapPlayerSyncPosInfo : Parserable
    {
        public Int64 roleID;
        public string rolePrefix;
        public string roleName;
        public byte prof;
        public Tran3d trans = new Tran3d();

        public MapPlayerSyncPosInfo()
        {
        }

        public override void parserBytes(FieldStream stream)
        {
            roleID = stream.readLong();
            rolePrefix = stream.readString();
            roleName = stream.readString();
            prof = stream.readByte();
            trans.parserBytes(stream);
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }

    /// <summary>
    /// RRegionSyncPlayer treats this list as the complete roster, so a shown role missing from one
    /// response is queued for removal.
    /// </summary>
    [Serializable]
    public class MapPlayerSyncResponse : Protocol
    {
        public short count;
        public List<MapPlayerSyncPosInfo> m_MapPlayerSyncPosList = new List<MapPlayerSyncPosInfo>();
        public MapPlayerSyncResponse()
            : base()
        {
        }
        public override ushort MessageId()
        {
            return ProtocolID.MAP_PLAYER_SYNC_RESPONSE;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // Cleared before reading so a reused instance holds only this packet's entries.
            m_MapPlayerSyncPosList.Clear();
            FieldStream stream = new FieldStream(bytes, 0);
            // A count of zero or below leaves the list empty, which queues every shown role for
            // removal.
            count = stream.readShort();
            for (int i = 0; i < count; i++)
            {
                MapPlayerSyncPosInfo info = new MapPlayerSyncPosInfo();
                info.parserBytes(stream);
                m_MapPlayerSyncPosList.Add(info);
            }
            return stream.currentPos();
        }

        public override byte[] toBytes()
        {
            return null;
        }
    }
}
