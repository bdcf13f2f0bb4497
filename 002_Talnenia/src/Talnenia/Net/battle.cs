/*
 * Defines battle messages exchanged with the game server and the nested records they carry. Each
 * message reports its numeric id through MessageId, writes its payload in toBytes through a
 * FieldStream, and reads it back in parseBytes, which returns the stream position reached. Some
 * payloads depend on global battle state. BattleResultRequest picks its layout from
 * BattleAPI.Type, and EnterBattleResponse stores its first byte in BattleAPI.IsCanAuto before
 * picking a layout from the map type. Nested records such as EnterBattleToken and
 * EnterBattleAttribute read themselves from the shared stream in a fixed field order, so every
 * read must line up with the sender's write order.
 */
using System;

namespace Talnenia.Net
{
    // 9480
    [Serializable]	// BattleLeaveRequest
    public class BattleLeaveRequest
        : Protocol
    {
        public BattleLeaveRequest()
        {
        }

        /// <summary>
        /// The returned number is what identifies this message on the wire, so it must stay equal
        /// to the id the other side uses for it.
        /// </summary>
        public override UInt16 MessageId()
        {
            return 9480;
        }

        /// <summary>
        /// The message has no fields, so an empty FieldStream is serialized and the payload is
        /// empty.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream allocator = new FieldStream();
            return allocator.toBytes();
        }

        /// <summary>
        /// A null buffer reports 0 bytes consumed. Otherwise nothing is read, so the returned
        /// position is the one the stream was created at.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

            return _fieldStream_.currentPos();
        }
    }

    // 9474
    [Serializable]	// BattleMonsterDeadRequest
    public class BattleMonsterDeadRequest
        : Protocol
    {
        /// <summary>
        /// The only payload field, written and read as a single int.
        /// </summary>
        public int monsterId;

        public BattleMonsterDeadRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return 9474;
        }

        public override byte[] toBytes()
        {
            FieldStream _fieldStream_ = new FieldStream();
            // parseBytes reads this int back at the same position, so the two methods stay
            // symmetric.
            _fieldStream_.writeInt(monsterId);

            return _fieldStream_.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            // Null input returns 0 and leaves monsterId as it was.
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

            monsterId = _fieldStream_.readInt();

            return _fieldStream_.currentPos();
        }
    }

    // 9476
    [Serializable]	// BattlePlayerLeaveRequest
    public class BattlePlayerLeaveRequest
        : Protocol
    {
        public BattlePlayerLeaveRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return 9476;
        }

        /// <summary>
        /// Like the other field-less requests here, only the message id carries meaning; the body
        /// is empty.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream allocator = new FieldStream();
            return allocator.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

            return _fieldStream_.currentPos();
        }
    }

    // 9488
    [Serializable]	// BattleRebirthRequest
    public class BattleRebirthRequest
        : Protocol
    {
        public BattleRebirthRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return 9488;
        }

        public override byte[] toBytes()
        {
            // An empty body: the rebirth request carries no arguments.
            FieldStream allocator = new FieldStream();
            return allocator.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

            return _fieldStream_.currentPos();
        }
    }

    // 9489
    [Serializable]	// BattleRebirthResponse
    public class BattleRebirthResponse
        : Protocol
    {
        /// <summary>
        /// Created eagerly so parseBytes can fill it in place without a null check; it keeps its
        /// default state when no message is present.
        /// </summary>
        public Message msgData = new Message();

        public BattleRebirthResponse()
        {
        }

        public override UInt16 MessageId()
        {
            return 9489;
        }

        public override byte[] toBytes()
        {
            // Writes an empty payload; msgData is not serialized.
            FieldStream allocator = new FieldStream();
            return allocator.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

           	// Opt() decides whether msgData is present. 1 parses it from the stream, 0 skips it,
           	// and any other value also leaves it untouched.
           	int opt_msgData = Opt();

            switch(opt_msgData)
            {
            case 1:
                msgData.parserBytes(_fieldStream_);
                break;
            case 0:
                break;
            }

            return _fieldStream_.currentPos();
        }
    }

    // 9478
    [Serializable]	// BattleResultRequest
    public class BattleResultRequest
        : Protocol
    {
        public byte win;
        public int health;
        public short combos;
        /// <summary>
        /// Number of yrId/idCount pairs sent, at most 255 since it is a byte. Both arrays need at
        /// least this many elements before toBytes, or indexing throws IndexOutOfRangeException.
        /// </summary>
        public byte yrCount;
        public int[] yrId;
        public int[] idCount;

        public BattleResultRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return 9478;
        }

        /// <summary>
        /// Layout: the win byte first, then a body that depends on the battle type. The type itself
        /// is not written, so sender and receiver must have the same BattleAPI.Type when the bytes
        /// are produced and read.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream _fieldStream_ = new FieldStream();
            _fieldStream_.writeByte(win);
            if (BattleAPI.Type == BattleType.YuRen)
            {
                // Example with yrCount 2: the byte 2, then yrId[0], idCount[0], yrId[1],
                // idCount[1] as four ints. The pairs are interleaved rather than sent as two
                // separate arrays.
                _fieldStream_.writeByte(yrCount);
                for (int i = 0; i < yrCount; i++)
                {
                    _fieldStream_.writeInt(yrId[i]);
                    _fieldStream_.writeInt(idCount[i]);
                }
            }
            else
            {
                // Every other battle type sends health as an int followed by combos as a short.
                _fieldStream_.writeInt(health);
                _fieldStream_.writeShort(combos);
            }
            return _fieldStream_.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

            win = _fieldStream_.readByte();
            // Read order mirrors toBytes. The two conditions are exclusive, so only one of these
            // blocks consumes bytes.
            if (BattleAPI.Type != BattleType.YuRen)
            {
                health = _fieldStream_.readInt();
                combos = _fieldStream_.readShort();
            }
            if (BattleAPI.Type == BattleType.YuRen)
            {
                yrCount = _fieldStream_.readByte();
                // Arrays are reallocated at exactly yrCount on each parse, so a count of 0 gives
                // empty arrays, not null.
                yrId = new int[yrCount];
                idCount = new int[yrCount];
                for (int i = 0; i < yrCount; i++)
                {
                    yrId[i] = _fieldStream_.readInt();
                    idCount[i] = _fieldStream_.readInt();
                }
            }
            return _fieldStream_.currentPos();
        }
    }

    // 9504
    [Serializable]	// BattleStartRequest
    public class BattleStartRequest
        : Protocol
    {
        public BattleStartRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return 9504;
        }

        public override byte[] toBytes()
        {
            FieldStream allocator = new FieldStream();
            return allocator.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

            return _fieldStream_.currentPos();
        }
    }

    // 9490
    [Serializable]	// BattleUseItemRequest
    public class BattleUseItemRequest
        : Protocol
    {
        public int ItemId;
        public int ItemCount;

        public BattleUseItemRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return 9490;
        }

        /// <summary>
        /// Writes ItemId then ItemCount as two ints, in that order.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream _fieldStream_ = new FieldStream();
            _fieldStream_.writeInt(ItemId);
            _fieldStream_.writeInt(ItemCount);

            return _fieldStream_.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

            return _fieldStream_.currentPos();
        }
    }


    // 9473
    [Serializable]	// EnterBattleResponse
    public class EnterBattleResponse
        : Protocol
    {

        public int mPackageIndex;
        public int mapName;
        /// <summary>
        /// Selects which of the optional sections below are filled. Sections not read for the
        /// current mapType keep their previous value, which is null on a fresh instance.
        /// </summary>
        public byte mapType;
        public int mapGrade;

        public EnterBattleToken token;
        public EnterBattleAttribute attribute;
        public EnterBattleTrigger trigger;
        public EnterBattleBuff buff;
        public EnterBattleHP hp;
        public EnterEditorSkill lvSkill;
        public EnterBattlePet pet;
        public EnterBattleTask task;
        public EnterShenYuan shenyuan;
        public EnterPaiWei paiwei;
        public int DeadCount;

        public EnterBattleResponse()
        {
        }

        public override UInt16 MessageId()
        {
            return 9473;
        }

        public override byte[] toBytes()
        {
            // Writes an empty payload; this class fills its fields only through parseBytes.
            FieldStream _fieldStream_ = new FieldStream();
            return _fieldStream_.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream _fieldStream_ = new FieldStream(bytes, 0);

            // The first byte is not kept on this object. It is stored globally in
            // BattleAPI.IsCanAuto, so parsing a response changes battle-wide state as a side
            // effect.
            BattleAPI.IsCanAuto = _fieldStream_.readByte();
            mapType = _fieldStream_.readByte();
            // Each listed branch starts with mapName and mapGrade and differs only in what
            // follows. An unlisted mapType reads nothing more, so only the two leading bytes are
            // consumed.
            switch(mapType)
            {
                case 0:
                case 1:
                case 2:
                case 5:
                    // Shared layout: mapName, mapGrade and mPackageIndex as ints, then attribute,
                    // lvSkill, task and pet, each parsing itself from the same stream in this
                    // order.
                    mapName = _fieldStream_.readInt();
                    mapGrade = _fieldStream_.readInt();
                    mPackageIndex = _fieldStream_.readInt();
                    attribute = new EnterBattleAttribute();
                    attribute.parserBytes(_fieldStream_);
                    lvSkill = new EnterEditorSkill();
                    lvSkill.parserBytes(_fieldStream_);
                    task = new EnterBattleTask();
                    task.parserBytes(_fieldStream_);
                    pet = new EnterBattlePet();
                    pet.parserBytes(_fieldStream_);
                    break;
                case 98:
                    mapName = _fieldStream_.readInt();
                    mapGrade = _fieldStream_.readInt();
                    mPackageIndex = _fieldStream_.readInt();
                    attribute = new EnterBattleAttribute();
                    attribute.parserBytes(_fieldStream_);
                    lvSkill = new EnterEditorSkill();
                    lvSkill.parserBytes(_fieldStream_);
                    task = new EnterBattleTask();
                    task.parserBytes(_fieldStream_);
                    pet = new EnterBattlePet();
                    pet.parserBytes(_fieldStream_);
                    // Same as the shared layout, with an EnterPaiWei section appended last.
                    paiwei = new EnterPaiWei();
                    paiwei.parserBytes(_fieldStream_);
                    break;
                case 4:
                    mapName = _fieldStream_.readInt();
                    mapGrade = _fieldStream_.readInt();
                    mPackageIndex = _fieldStream_.readInt();
                    attribute = new EnterBattleAttribute();
                    attribute.parserBytes(_fieldStream_);
                    lvSkill = new EnterEditorSkill();
                    lvSkill.parserBytes(_fieldStream_);
                    task = new EnterBattleTask();
                    task.parserBytes(_fieldStream_);
                    pet = new EnterBattlePet();
                    pet.parserBytes(_fieldStream_);
                    // Shared layout followed by hp, buff and a trailing DeadCount int.
                    hp = new EnterBattleHP();
                    hp.parserBytes(_fieldStream_);
                    buff = new EnterBattleBuff();
                    buff.parserBytes(_fieldStream_);
                    DeadCount = _fieldStream_.readInt();
                    break;
                case 10:
                    mapName = _fieldStream_.readInt();
                    mapGrade = _fieldStream_.readInt();
                    mPackageIndex = _fieldStream_.readInt();
                    attribute = new EnterBattleAttribute();
                    attribute.parserBytes(_fieldStream_);
                    lvSkill = new EnterEditorSkill();
                    lvSkill.parserBytes(_fieldStream_);
                    task = new EnterBattleTask();
                    task.parserBytes(_fieldStream_);
                    pet = new EnterBattlePet();
                    pet.parserBytes(_fieldStream_);
                    // Shared layout followed by an EnterShenYuan section.
                    shenyuan = new EnterShenYuan();
                    shenyuan.parserBytes(_fieldStream_);
                    break;
                case 3:
                case 6:
                case 7:
                case 11:
                case 99:
                    // These types carry no package index and no combat sections. After mapName and
                    // mapGrade they hold only the connection token.
                    mapName = _fieldStream_.readInt();
                    mapGrade = _fieldStream_.readInt();
                    token = new EnterBattleToken();
                    token.parserBytes(_fieldStream_);
                    break;
            }
            return _fieldStream_.currentPos();
        }

        public override bool Success
        {
            get
            {
                // Success is false only when the header option equals 1; any other option value
                // counts as success.
                return (header.option != 1);
            }
        }
    }

    /// <summary>
    /// Holds the connection fields of the token section. toBytes and parserBytes handle them in the
    /// same order: ID, NetDriver, IP, port, uuid, tokenString.
    /// </summary>
    [Serializable]	// EnterBattleToken
    public class EnterBattleToken
        : Parserable
    {
        public Int32 ID;
        public String NetDriver;
        public String IP;
        public Int32 port;
        public String uuid;
        public String tokenString;


        public EnterBattleToken()
        {
        }
        
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt (ID);
            stream.writeString (NetDriver);
            stream.writeString (IP);
            stream.writeInt (port);
            stream.writeString (uuid);
            stream.writeString (tokenString);
        }
        public override void parserBytes(FieldStream stream)
        {
            this.ID = stream.readInt ();
            this.NetDriver = stream.readString ();
            this.IP = stream.readString ();
            this.port = stream.readInt ();
            this.uuid = stream.readString ();
            this.tokenString = stream.readString ();
        }
    }

    /// <summary>
    /// Actor combat stats read as 22 consecutive ints in declaration order. HealthPoint defaults to
    /// 100 until it is parsed.
    /// </summary>
    [Serializable]	// EnterBattleAttribute
    public class EnterBattleAttribute
        : Parserable
    {
        public Int32 ActorId;
        public Int32 HealthPoint = 100;
        public Int32 NormalAttack;
        public Int32 NormalDefense;
        public Int32 BreakDef;
        public Int32 Critical;
        public Int32 Ductility;
        public Int32 AddDam;
        public Int32 MinDam;
        public Int32 Hit;
        public Int32 Dodge;
        public Int32 NormalVampirismPct;
        public Int32 IncDamPct;
        public Int32 DecDamPct;
        public Int32 BreakDefPct;
        public Int32 CritPct;
        public Int32 DecritPct;
        public Int32 HitPct;
        public Int32 DodgePct;
        public Int32 MoveSpeed;
        public Int32 SalveId;
        public Int32 SalveCount;


        public EnterBattleAttribute()
        {
        }
        
        /// <summary>
        /// Writes nothing; these stats are only read from the stream.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
        }
        /// <summary>
        /// Reads must match the sender field for field. Inserting or reordering one read shifts
        /// every later value.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            this.ActorId = stream.readInt ();
            this.HealthPoint = stream.readInt ();
            this.NormalAttack = stream.readInt ();
            this.NormalDefense = stream.readInt ();
            this.BreakDef = stream.readInt ();
            this.Critical = stream.readInt ();
            this.Ductility = stream.readInt ();
            this.AddDam = stream.readInt ();
            this.MinDam = stream.readInt ();
            this.Hit = stream.readInt ();
            this.Dodge = stream.readInt ();
            this.NormalVampirismPct = stream.readInt ();
            this.IncDamPct = stream.readInt ();
            this.DecDamPct = stream.readInt ();
            this.BreakDefPct = stream.readInt ();
            this.CritPct = stream.readInt ();
            this.DecritPct = stream.readInt ();
            this.HitPct = stream.readInt ();
            this.DodgePct = stream.readInt ();
            this.MoveSpeed = stream.readInt ();
            this.SalveId = stream.readInt ();
            this.SalveCount = stream.readInt ();
        }
    }
}
