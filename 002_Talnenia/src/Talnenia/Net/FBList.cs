/*
 * Reads and writes the binary payloads of the FB messages: list pages, monster waves and stats,
 * battle results, sweeps and star awards. Each Parserable class reads or writes its fields on a
 * FieldStream handed in by its parent, so one stream flows down through nested objects in strict
 * field order. Each Protocol class makes its own FieldStream, and some pick a layout from Opt() or
 * Success; parseBytes returns the stream position reached. Lists go on the wire as a count
 * followed by that many entries. Most writers loop over the count field rather than the list, so
 * callers must keep counts and lists in step.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

namespace Talnenia.Net
{
    /*************************fb List ****************************/
    public class FBBigItemInfo : Parserable
    {
        /// <summary>
        /// The stream carries values back to back with no tags, so parserBytes and toBytes must
        /// keep the same field order; one field moved in only one method shifts every read after
        /// it.
        /// </summary>
        public short pdid = 0;
        public string pname = string.Empty;
        /// <summary>
        /// Defaults such as type 1 and showFlag 1 only last on instances that are never parsed,
        /// because parserBytes overwrites every field.
        /// </summary>
        public byte type = 1;
        public short prefixID = 0;
        public short suffixID = 0;
        public string background = string.Empty;
        public byte showFlag = 1;
        public FBBigItemInfo() { }

        public override void parserBytes(FieldStream stream)
        {
            pdid = stream.readShort();
            pname = stream.readString();
            type = stream.readByte();
            prefixID = stream.readShort();
            suffixID = stream.readShort();
            background = stream.readString();
            showFlag = stream.readByte(); 
        }

        /// <summary>
        /// Mirror of parserBytes. A field added to one method must go at the same position in the
        /// other.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            stream.writeShort(pdid);
            stream.writeString(pname);
            stream.writeByte(type);
            stream.writeShort(prefixID);
            stream.writeShort(suffixID);
            stream.writeString(background);
            stream.writeByte(showFlag);
        }
    }

    public class FBSmallItemInfo : Parserable
    {
        public int did = 0;
        public string name = string.Empty;
        /// <summary>
        /// pos is created up front because parserBytes fills it in place through Point's own
        /// parserBytes rather than assigning a new object.
        /// </summary>
        public Point pos = new Point();
        public byte state = 2;
        public byte starCount = 0;
        public string pathPoints = string.Empty;

        public FBSmallItemInfo() { }

        public override void parserBytes(FieldStream stream)
        {
            did = stream.readInt();
            name = stream.readString();
            // Whatever Point reads is taken from the middle of this record, between name and
            // state, so a change in Point's layout moves state, starCount and pathPoints too.
            pos.parserBytes(stream);
            state = stream.readByte();
            starCount = stream.readByte();
            pathPoints = stream.readString();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(did);
            stream.writeString(name);
            pos.toBytes(stream);
            stream.writeByte(state);
            stream.writeByte(starCount);
            stream.writeString(pathPoints);
        }
    }
  
    public class FBSmallListInfo : Parserable
    {
        /// <summary>
        /// size is the count written before the items, and toBytes trusts it: it must not exceed
        /// fbsmallItemlist.Count, or the List indexer throws ArgumentOutOfRangeException. List
        /// entries beyond size are not written.
        /// </summary>
        public short size = 0;
        public List<FBSmallItemInfo> fbsmallItemlist = new List<FBSmallItemInfo>();

        public FBSmallListInfo() { }
        public override void parserBytes(FieldStream stream)
        {
            // Clearing first lets the same object be parsed again without keeping items from an
            // earlier payload.
            fbsmallItemlist.Clear();
            // A negative short makes the loop run zero times, leaving the list empty. Example:
            // size 3 reads three FBSmallItemInfo records back to back.
            size = stream.readShort();
            for (int i = 0; i < size; i++)
            {
                FBSmallItemInfo item = new FBSmallItemInfo();
                item.parserBytes(stream);
                fbsmallItemlist.Add(item);
            }
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeShort(size);
            for (int i = 0; i < size; i++)
            {
                fbsmallItemlist[i].toBytes(stream);
            }
        }

    }
    
    [Serializable]
    public class FBListResponse : Protocol
    {
        /// <summary>
        /// msgCode is private and set only by parseBytes, so toBytes on branch 1 writes 0 unless
        /// this object was first parsed from an error payload.
        /// </summary>
        private short msgCode = 0;
        public byte showAnimal = 0;
        public short pageNum = 0;
        public short fbBigItemPageId = 0;
        public string error = string.Empty;
        /// <summary>
        /// Both nested objects are created here and parsed in place; on branch 1 they keep whatever
        /// they held before.
        /// </summary>
        public FBBigItemInfo fbbigItemInfo = new FBBigItemInfo();
        public FBSmallListInfo fbsmalllistinfo = new FBSmallListInfo();

        public FBListResponse() { }
        public override ushort MessageId()
        {
            return 34952;
        }

        /// <summary>
        /// A fresh stream is built per call. For Opt() 0 the payload is the big item, the small
        /// list, then three trailing scalars. For Opt() 1 it is just the message code, and any
        /// other value gives an empty payload.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            switch (Opt())
            {
                case 0:
                    fbbigItemInfo.toBytes(stream);
                    fbsmalllistinfo.toBytes(stream);
                    stream.writeByte(showAnimal);
                    stream.writeShort(pageNum);
                    stream.writeShort(fbBigItemPageId);
                    break;

                case 1:
                    stream.writeShort(msgCode);
                    break;
            }
            return stream.toBytes();
        }

        /// <summary>
        /// A null array returns 0 before any field is touched. The branch taken must match the
        /// Opt() value used when the bytes were written, because nothing in the payload marks which
        /// layout it holds.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;
            FieldStream stream = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case 0:
                    fbbigItemInfo.parserBytes(stream);
                    fbsmalllistinfo.parserBytes(stream);
                    showAnimal = stream.readByte();
                    pageNum = stream.readShort();
                    fbBigItemPageId = stream.readShort();
                break;

                case 1:
                    msgCode = stream.readShort();
                    // Besides storing the numeric code, the error branch fills error through
                    // HerosComAny.ComCode, so callers read text from error rather than decoding
                    // msgCode.
                    error = HerosComAny.ComCode(msgCode);
                    break;
            }
            // Returns the stream position after the last read. This grows with string lengths and
            // list sizes, so it is not a fixed size.
            return stream.currentPos();

        }
    }

    /**********************FBMonster**************************/
    [Serializable]
    public class MonsterElement : Parserable
    {
        //怪物ID
        public int index;
        //怪物对应ID 127
        public int id;
        //怪物类型 0普通  1精英  2boss
        public byte type;
        /// <summary>
        /// item_drop_count is both a field and the number of ChestItem records that follow it on
        /// the wire.
        /// </summary>
        public short point = 0;
        public byte item_drop_count = 1;
        /// <summary>
        /// toBytes indexes itemData up to item_drop_count, so the list needs at least that many
        /// entries.
        /// </summary>
        public List<ChestItem> itemData = new List<ChestItem>();

        public MonsterElement() { }

        public override void parserBytes(FieldStream stream)
        {
            index = stream.readInt();
            id = stream.readInt();
            type = stream.readByte();
            point = stream.readShort();
            item_drop_count = stream.readByte();
            // Example: item_drop_count 2 reads two ChestItem records right after the count, each a
            // byte, an int, a short and a string. Entries are added to itemData as they are read.
            for (int i = 0; i < item_drop_count; i++)
            {
                ChestItem item = new ChestItem();
                item.parserBytes(stream);
                itemData.Add(item);
            }
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(index);
            stream.writeInt(id);
            stream.writeByte(type);
            stream.writeShort(point);
            stream.writeByte(item_drop_count);
            for (int i = 0; i < item_drop_count; i++)
            {
                itemData[i].toBytes(stream);
            }
        }
    }

    [Serializable]
    public class MonsterGroup : Parserable 
    {
        /// <summary>
        /// m_count is a byte, so a group carries at most 255 elements. toBytes loops over m_count
        /// rather than monsterList.Count.
        /// </summary>
        public byte m_count = 0;
        public List<MonsterElement> monsterList = new List<MonsterElement>();

        public MonsterGroup() { }

        public override void parserBytes(FieldStream stream)
        {
            // Clearing first means a reparse replaces the group's elements instead of adding to
            // them.
            monsterList.Clear();
            m_count = stream.readByte();
            for (int i = 0; i < m_count; i++)
            {
                MonsterElement m_element = new MonsterElement();
                m_element.parserBytes(stream);
                monsterList.Add(m_element);
            }
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(m_count);
            for (int i = 0; i < m_count; i++)
            {
                monsterList[i].toBytes(stream);
            }
        }
    }
    
    [Serializable]
    public class NormalFBMonster : Parserable
    {
        /// <summary>
        /// Each MonsterGroup read here has its own byte count and MonsterElement list, which gives
        /// two nested counted lists on the wire.
        /// </summary>
        public byte groupNum=0;
        public List<MonsterGroup> monsterList = new List<MonsterGroup>();
        public NormalFBMonster() { }

        public override void parserBytes(FieldStream stream)
        {
            // Trace markers bracket the nested reads so a trace of a long payload shows where this
            // record starts and ends.
            DEBUG.StreamTracer(">--------------< parseBytes  NormalFBMonster");
            groupNum = stream.readByte();
            DEBUG.StreamTracer("NormalFBMonster groupNum " + groupNum);
            for (int i = 0; i < groupNum; i++)
            {
                MonsterGroup item = new MonsterGroup();
                item.parserBytes(stream);
                monsterList.Add(item);
            }
            DEBUG.StreamTracer("<--------------> parseBytes  NormalFBMonster");
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(groupNum);
            for (int i = 0; i < groupNum; i++)
            {
                monsterList[i].toBytes(stream);
            }
        }
    }
    [Serializable]
    public class EliteFBMonster : Parserable
    {
        /// <summary>
        /// Unlike NormalFBMonster, this layout is a single flat counted list of MonsterElement with
        /// no grouping level.
        /// </summary>
        public byte monsterNum = 0;
        public List<MonsterElement> monsterList = new List<MonsterElement>();
        public EliteFBMonster() { }

        public override void parserBytes(FieldStream stream)
        {
            DEBUG.StreamTracer(">--------------< parseBytes  EliteFBMonster");
            monsterNum = stream.readByte();
            DEBUG.StreamTracer("EliteFBMonster groupNum " + monsterNum);
            for (int i = 0; i < monsterNum; i++)
            {
                MonsterElement item = new MonsterElement();
                item.parserBytes(stream);
                monsterList.Add(item);
            }
            DEBUG.StreamTracer("<--------------> parseBytes  EliteFBMonster");
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(monsterNum);
            for (int i = 0; i < monsterNum; i++)
            {
                monsterList[i].toBytes(stream);
            }
        }
    }
    [Serializable]
    public class FBDataMonster : Parserable
    {
        /// <summary>
        /// m_mid comes first as an int, then the whole MonsterInfo record. That record's length
        /// varies with its isGa flag, skill count and strings.
        /// </summary>
        public int m_mid;
        /// <summary>
        /// Allocated here so parserBytes can fill it in place.
        /// </summary>
        public MonsterInfo monsterData = new MonsterInfo();
        public FBDataMonster() { }

        public override void parserBytes(FieldStream stream)
        {
            DEBUG.StreamTracer(">--------------< parseBytes  FBDataMonster");
            m_mid = stream.readInt();
            monsterData.parserBytes(stream);
            DEBUG.StreamTracer("<--------------> parseBytes  FBDataMonster");
        }

        public override void toBytes(FieldStream stream)
        {
            DEBUG.StreamTracer("<--------------> toBytes  FBDataMonster");
            stream.writeInt(m_mid);
            monsterData.toBytes(stream);
            DEBUG.StreamTracer("<--------------> toBytes  FBDataMonster");
        }
    }

    [Serializable]
    public class FBMonsterDataNotify : Protocol
    {
        //刷新
        public float monster_refresh = 0;
        /// <summary>
        /// groupCount and m_Count count two separate lists, each sent as a byte just before its own
        /// list.
        /// </summary>
        public byte groupCount = 0;
        public byte m_Count = 0;
        public List<MonsterGroup> monsterGroupList = new List<MonsterGroup>();
        public List<FBDataMonster> monsterDatalist = new List<FBDataMonster>();

        public FBMonsterDataNotify() { }

        public override ushort MessageId()
        {
            return 34952;
        }

        /// <summary>
        /// Layout: refresh float, groupCount, that many MonsterGroup records, m_Count, that many
        /// FBDataMonster records. Both loops index the lists by the count fields, so each list
        /// needs at least as many entries as its count.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeFloat(monster_refresh);
            stream.writeByte(groupCount);
            for (int i = 0; i < groupCount; i++)
            {
                monsterGroupList[i].toBytes(stream);
            }
            stream.writeByte(m_Count);
            for (int i = 0; i < m_Count; i++)
            {
                monsterDatalist[i].toBytes(stream);
            }
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            DEBUG.StreamTracer(">--------------< parseBytes  FBMonsterDataNotify");
            // Both lists are cleared before reading, so a second parse replaces rather than
            // extends them. The clear comes after the null check, so a null payload leaves the old
            // lists as they were.
            monsterGroupList.Clear();
            monsterDatalist.Clear();

            FieldStream stream = new FieldStream(bytes, 0);
            monster_refresh = stream.readFloat();
            groupCount = stream.readByte();
            // Example: groupCount 2 reads two MonsterGroup records, each starting with its own
            // byte count, before m_Count is read. A miscounted group shifts every later field,
            // including m_Count.
            for (int i = 0; i < groupCount; i++)
            {
                MonsterGroup mg = new MonsterGroup();
                mg.parserBytes(stream);
                monsterGroupList.Add(mg);
            }

            m_Count = stream.readByte();
            for (int i = 0; i < m_Count; i++)
            {
                FBDataMonster fm = new FBDataMonster();
                fm.parserBytes(stream);
                monsterDatalist.Add(fm);
            }
            return stream.currentPos();
        }
    }
    [Serializable]
    public class ChestItem : Parserable
    {
        /// <summary>
        /// These defaults apply only to ChestItem objects that are created and never parsed;
        /// parserBytes replaces all four.
        /// </summary>
        public byte chestType =1;
        public int chestPro = 1;
        public short lastTime = 10;
        public string modeName = "chestMode";
        public ChestItem() { }

        public override void parserBytes(FieldStream stream)
        {
            chestType = stream.readByte();
            chestPro = stream.readInt();
            lastTime = stream.readShort();
            modeName = stream.readString();      
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(chestType);
            stream.writeInt(chestPro);
            stream.writeShort(lastTime);
            stream.writeString(modeName);
        }
    }
    /******************************result********************************/
    [Serializable]
    public class FBResultRequest : Protocol
    {
        /// <summary>
        /// The whole payload is this single int, and parseBytes reads it back from position 0.
        /// </summary>
        public int hp = 0;

        public FBResultRequest() { }

        public override ushort MessageId()
        {
            return 0;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(hp);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;
            FieldStream stream = new FieldStream(bytes, 0);
            hp = stream.readInt();
            return stream.currentPos();
        }
    }

    [Serializable]
    public class FBResultItem : Parserable
    {
        /// <summary>
        /// name and icon have no default and stay null until parsed. toBytes hands whatever they
        /// hold to writeString, so set them before writing an item that was not parsed.
        /// </summary>
        public String name;
        public String icon;
        public Int16 num;

        public FBResultItem() { }
        public override void parserBytes(FieldStream stream)
        {
            name = stream.readString();
            icon = stream.readString();
            num = stream.readShort();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeString(name);
            stream.writeString(icon);
            stream.writeShort(num);
        }
    }
    [Serializable]
    public class FBResultResponse : Protocol
    {
        public String msg;
        public Int16 msgCode = 0;

        public byte starLevel;
        public int exp;
        public byte lvlUp;
        /// <summary>
        /// lvlUp is also the length of lvlExps. parseBytes allocates lvlExps with lvlUp entries,
        /// and toBytes reads lvlExps[0] up to lvlExps[lvlUp-1], so lvlExps may stay null only when
        /// lvlUp is 0.
        /// </summary>
        public int[] lvlExps;
        public int money;
        public int memory;
        public byte itemCount;
        /// <summary>
        /// itemCount decides how many ItemProp records are read and written, and toBytes indexes
        /// itemList by it.
        /// </summary>
        public List<ItemProp> itemList = new List<ItemProp>();

        public FBResultResponse() { }

        public override ushort MessageId()
        {
            return 0;
        }
        /// <summary>
        /// Success picks the layout: true writes the full reward record, false writes only msgCode.
        /// The reader must see the same Success value, because the payload has no marker of its
        /// own.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            if (Success)
            {

                stream.writeByte(starLevel);
                stream.writeInt(exp);
                stream.writeByte(lvlUp);
                // A byte counter against a byte bound: with lvlUp 255 the strict test stops at i =
                // 255, so the counter cannot wrap.
                for (byte i = 0; i < lvlUp; i++)
                    stream.writeInt(lvlExps[i]);
                stream.writeInt(money);
                stream.writeInt(memory);
                stream.writeByte(itemCount);
                for (int i = 0; i < itemCount; i++)
                    itemList[i].toBytes(stream);

            }
            else
            {
                stream.writeShort(msgCode);
            }

            return stream.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            // The list is cleared before the branch, so even an error payload leaves itemList
            // empty.
            itemList.Clear();
            FieldStream stream = new FieldStream(bytes, 0);
            if (Success)
            {
                starLevel = stream.readByte(); //星级
                exp = stream.readInt(); //经验
                lvlUp = stream.readByte();
                // Example: lvlUp 2 makes a two-element array and reads two ints into it before
                // money. lvlUp 0 gives an empty array, not null.
                lvlExps = new int[lvlUp];
                DEBUG.ZHTLog("lvlUp" + lvlUp);
                for (byte i = 0; i < lvlUp; i++)
                {
                    lvlExps[i] = stream.readInt();
                    DEBUG.ZHTLog("lvlExps" + lvlExps[i]);
                }
                money = stream.readInt(); //金钱
                DEBUG.ZHTLog("money" + money);
                memory = stream.readInt(); //内力
                DEBUG.ZHTLog("memory" + memory);
                itemCount = stream.readByte(); //物品详细
                DEBUG.ZHTLog("itemCount" + itemCount);
                for (int i = 0; i < itemCount; i++)
                {
                    ItemProp prop = new ItemProp();
                    prop.parserBytes(stream);
                    itemList.Add(prop);
                    DEBUG.ZHTLog("ItemProp" + i);
                }
            }
            else
            {
                msgCode = stream.readShort();
                // On this branch only msgCode and msg change; starLevel, exp and the other success
                // fields keep their earlier values.
                msg = HerosComAny.ComCode(msgCode);

            }

            return stream.currentPos();
        }
    }

    /*************************FBSD****************************/
     
    [Serializable]
    public class FBSDRequest : Protocol
    {

        public override ushort MessageId()
        {
            return 34952;
        }
        public int fbid;//副本ID
        public short sdCount;//扫荡次数
        public byte type = 1;

        public FBSDRequest() { }

        /// <summary>
        /// Wire order is fbid int, sdCount short, type byte, the same in toBytes and parseBytes.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(fbid);
            stream.writeShort(sdCount);
            stream.writeByte(type);

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);
            fbid = stream.readInt();
            sdCount = stream.readShort();
            type = stream.readByte();

            return stream.currentPos();
        }
    }


    [Serializable]
    public class FBAwardObjectItem : Parserable
    {
        public string itemName;
        public short itemNumber = 0;
        public byte itemQLevel = 0;

        public FBAwardObjectItem() { }
        /// <summary>
        /// A string, a short and a byte, read in the same order toBytes writes them.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            itemName = stream.readString();
            itemNumber = stream.readShort();
            itemQLevel = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeString(itemName);
            stream.writeShort(itemNumber);
            stream.writeByte(itemQLevel);
        }
    }
    [Serializable]
    public class FBSweepItem : Parserable
    {
        public int awardExp = 0;
        public int awardMoney = 0;
        public byte itemCount = 0;
        /// <summary>
        /// Holds GoodItemBase objects, not the GoodProp values parsed from the stream.
        /// </summary>
        public List<GoodItemBase> awardobjectItemList = new List<GoodItemBase>();
        public FBSweepItem() { }

        public override void parserBytes(FieldStream stream)
        {
            awardExp = stream.readInt();
            awardMoney = stream.readInt();
            itemCount = stream.readByte();
            // Each entry is parsed as a GoodProp and then replaced by the object its
            // GetItemBaseByType returns. The byte counter matches the byte itemCount, so at most
            // 255 entries are read.
            for (byte i = 0; i < itemCount; i++)
            {
                GoodProp citemProp = new GoodProp();
                citemProp.parserBytes(stream);
                GoodItemBase models = citemProp.GetItemBaseByType();
                awardobjectItemList.Add(models);
            }          
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }
    [Serializable]
    public class FBSDResponse : Protocol
    {
        public string error;
        /// <summary>
        /// Private, and set only by parseBytes on Opt() 1 or 3.
        /// </summary>
        private short errorCode = 0;
        public short sweepCount = 0;//次数
        public List<FBSweepItem> detailsList = new List<FBSweepItem>();  //详细
        
        public FBSDResponse() { }

        public override ushort MessageId()
        {
            return 34952;
        }
        /// <summary>
        /// Opt() 0 writes sweepCount and then each entry actually in detailsList. Opt() 1 and 3
        /// share the error layout, and 2, 4 and any other value write nothing.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            switch (Opt())
            {
                case 0:
                    stream.writeShort(sweepCount);
                    foreach (FBSweepItem item in detailsList)
                    {
                        item.toBytes(stream);
                    }
                    break;
                case 1:
                case 3:
                    stream.writeShort(errorCode);
                    break;
                case 2:
                case 4:
                    break;
                default: break;

            }
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);

            // The cases mirror toBytes: 0 is the sweep list, 1 and 3 carry a short error code, and
            // 2, 4 and other values read nothing.
            switch (Opt())
            {
                case 0:
                    // detailsList is cleared only on this branch, so an error payload leaves
                    // earlier sweep entries in place.
                    detailsList.Clear();
                    sweepCount = stream.readShort();
                    // sweepCount is a short, so a negative value reads no entries. Example: 3
                    // reads three FBSweepItem records, each with its own item count.
                    for (short i = 0; i < sweepCount; i++)
                    {
                        FBSweepItem item = new FBSweepItem();
                        item.parserBytes(stream);
                        detailsList.Add(item);
                    }
                    break;
                case 1:
                case 3:
                    errorCode = stream.readShort();
                    error = HerosComAny.ComCode(errorCode);
                    break;
                case 2:
                case 4:
                    break;
                default: break;
            }
            return stream.currentPos();

        }
    }


    /***********************FBSD RESULT***********************/

    [Serializable]
    public class FBSDResultRequest : Protocol
    {

        public override ushort MessageId()
        {
            return 34952;
        }
        public int did;//小副本ID
        //type使用类型 //1进入副本小关 
        public byte type = 1;

        public FBSDResultRequest() { }

        /// <summary>
        /// The payload is did as an int followed by type as a byte.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(did);
            stream.writeByte(type);

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);
            did = stream.readInt();
            type = stream.readByte();
            return stream.currentPos();
        }
    }
    
    [Serializable]
    public class FBSDResultResponse : Protocol
    {
        /// <summary>
        /// Filled only on the error branch of parseBytes, so toBytes on Opt() 1 writes 0 for an
        /// object that was never parsed.
        /// </summary>
        private short errorCode = 0;
        public short needVit = 0;
        public string errorMsg = string.Empty;
        public FBSDResultResponse() { }

        public override ushort MessageId()
        {
            return 34952;
        }
        /// <summary>
        /// Opt() 0 carries needVit and 1 the error code; other values give an empty payload.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            switch (Opt())
            {
                case 0:
                    stream.writeShort(needVit);
                    break;
                case 1:
                    stream.writeShort(errorCode);
                    break;
            }
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);

            // Both branches read one short, so the payload length is the same either way; only
            // Opt() tells needVit from an error code.
            switch (Opt())
            {
                case 0:
                    needVit = stream.readShort();
                    break;
                case 1:
                    // On the error branch the code is read as a short, matching how toBytes
                    // writes it.
                    errorCode = stream.readShort();
                    errorMsg = HerosComAny.ComCode(errorCode);
                    break;
            }
            return stream.currentPos();

        }
    }

    /************************FB StarAward**********************/
    /// <summary>
    /// 星级奖励请求
    /// </summary>
     
    [Serializable]
    public class FBStarAwardRequest : Protocol
    {

        public override ushort MessageId()
        {
            return 34952;

        }

        public short pdid;//关卡ID
        public short starlevel;//星级
        public byte type;
        public FBStarAwardRequest() { }

        /// <summary>
        /// The payload is two shorts then a byte, in the order pdid, starlevel, type.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeShort(pdid);
            stream.writeShort(starlevel);
            stream.writeByte(type);
            
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);
            pdid = stream.readShort();
            starlevel = stream.readShort();
            type = stream.readByte();
          
            return stream.currentPos();
        }
    }

    [Serializable]
    public class StarAwardItem : Parserable
    {
        public string awardItemName = string.Empty;
        public int awardItemNumber = 0;

        public StarAwardItem() { }

        /// <summary>
        /// Declared before parserBytes but writes the same order it reads: the name string, then
        /// the int count.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            stream.writeString(awardItemName);
            stream.writeInt(awardItemNumber);
        }

        public override void parserBytes(FieldStream stream)
        {
            awardItemName = stream.readString();
            awardItemNumber = stream.readInt();
        }
    }


    [Serializable]
    public class FBStarAwardResponse : Protocol
    {
        /// <summary>
        /// errorCode and error are set only by parseBytes.
        /// </summary>
        private short errorCode = 0;
        public string error = string.Empty;
        public FBStarAwardResponse() { }

        public override ushort MessageId()
        {
            return 34952;
        }
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);
            // Only Opt() 0 reads nothing. Value 1 and every other value fall into the same block,
            // which reads a short code, so unknown options are handled as errors.
            switch (Opt())
            {
                case 0:
                    break;
                case 1:
                default:
                { 
                    errorCode = stream.readShort();
                    error = HerosComAny.ComCode(errorCode);
                    break;
                
                }
                
            }
            return stream.currentPos();
        }
    }

    //MonsterInfo
     [Serializable]
    public class MonsterInfoRequest : Protocol
     {
         public Int32 monsterID;

         public MonsterInfoRequest() { }

         public override ushort MessageId()
         {
             return 0;
         }

         /// <summary>
         /// The payload is only monsterID as an int.
         /// </summary>
         public override byte[] toBytes()
         {
             FieldStream stream = new FieldStream();
             stream.writeInt(monsterID);
             return stream.toBytes();
         }
         public override int parseBytes(byte[] bytes, int begin)
         {
             if (bytes == null)
                 return 0;

             FieldStream stream = new FieldStream(bytes, 0);
             monsterID = stream.readInt();

             return stream.currentPos();
         }
     }

      [Serializable]
     public class BossSkillAttribute : Parserable
     {
         public short skillID;//技能ID
         public byte triggerType;//触发类型
         public byte triggerRatio;//触发概率
         public short triggerHP;//触发血量
         public byte triggerHPPercent;//触发血量百分比
         public string modelName;//技能模型名

         public BossSkillAttribute() { }

         /// <summary>
         /// Reads a short, three bytes in between with a short among them, and a trailing string,
         /// in the exact order toBytes writes them.
         /// </summary>
         public override void parserBytes(FieldStream stream)
         {
             DEBUG.StreamTracer(">--------------< parseBytes  BossSkillAttribute");
             skillID = stream.readShort();
             triggerType = stream.readByte();
             triggerRatio = stream.readByte();
             triggerHP = stream.readShort();
             triggerHPPercent = stream.readByte();
             modelName = stream.readString();
             DEBUG.StreamTracer("<--------------> parseBytes  BossSkillAttribute");
         }

         public override void toBytes(FieldStream stream)
         {
             stream.writeShort(skillID);
             stream.writeByte(triggerType);
             stream.writeByte(triggerRatio);
             stream.writeShort(triggerHP);
             stream.writeByte(triggerHPPercent);
             stream.writeString(modelName);
         }
     }

      [Serializable]
      public class FBMonsterInfoProp : Parserable 
      {
          public Int32 monsterid = 1;
          /// <summary>
          /// Preallocated and filled in place after monsterid.
          /// </summary>
          public MonsterInfo mi = new MonsterInfo();
          public FBMonsterInfoProp() { }

          public override void parserBytes(FieldStream stream)
          {
              DEBUG.StreamTracer(">--------------< parseBytes  FBMonsterInfoProp");
              monsterid = stream.readInt();
              mi.parserBytes(stream);
              DEBUG.StreamTracer("<--------------> parseBytes  FBMonsterInfoProp");
          }

          public override void toBytes(FieldStream stream)
          {
              stream.writeInt(monsterid);
              mi.toBytes(stream);
          }
      }

      [Serializable]
      public class FBMonsterInfo : Parserable
      {
          /// <summary>
          /// A byte count of FBMonsterInfoProp records. toBytes indexes monsterList by it, so the
          /// list needs at least that many entries.
          /// </summary>
          public byte monsterNum = 0;
          public List<FBMonsterInfoProp> monsterList = new List<FBMonsterInfoProp>();
          public FBMonsterInfo() { }

          public override void parserBytes(FieldStream stream)
          {
              monsterNum = stream.readByte();
              for (int i = 0; i < monsterNum; i++)
              {
                  FBMonsterInfoProp prop = new FBMonsterInfoProp();
                  prop.parserBytes(stream);
                  monsterList.Add(prop);
              }
          }

          public override void toBytes(FieldStream stream)
          {
              stream.writeByte(monsterNum);
              for (int i = 0; i < monsterNum; i++)
              {
                  monsterList[i].toBytes(stream);
              }
          }
      }

      [Serializable]
      public class MonsterInfoSkill : Parserable
      {
          /// <summary>
          /// The wire form is two shorts, skillid then sratio.
          /// </summary>
          public Int16 skillid = 0;
          public Int16 sratio = 0;
          public MonsterInfoSkill() { }

          public override void parserBytes(FieldStream stream)
          {
              skillid = stream.readShort();
              sratio = stream.readShort();
          }

          public override void toBytes(FieldStream stream)
          {
              stream.writeShort(skillid);
              stream.writeShort(sratio);
          }
      }
      [Serializable]
      public class MonsterInfo : Parserable
      {
          /// <summary>
          /// Fields are declared in wire order. The block from name to maxBreak is always present,
          /// while normalAttack and coolingTime appear on the wire only when isGa is 1.
          /// </summary>
          public String name;
          public Int32 level = 0;
          public byte monstertype = 1;
          public byte attackType = 1;

          public Int16 searchrange = 0;
          public Int16 warnrange = 0;
          public Int16 attrange = 0;

          public Int32 hp = 0;
          public Int32 pa = 0;
          public Int32 pd = 0;
          public Int32 sa = 0;
          public Int32 sd = 0;
          public Int32 damage_exd = 0;
          public Int32 att = 0;
          public Int32 evade = 0;
          public Int32 crit = 0;
          public Int32 thn = 0;
          public Int32 br = 0;
          public Int32 thr = 0;
          public Int32 ms = 0;
          public Int32 asas = 0;
          public Int16 critDamageExd = 0;
          public Int32 maxBreak = 0;

          /// <summary>
          /// Gates the optional attack block. Only the value 1 enables it, so 0 and 2 both skip
          /// normalAttack and coolingTime, in reading and writing alike.
          /// </summary>
          public byte isGa;
          public NormalAttackAttribute normalAttack = new NormalAttackAttribute();
          
          public Int16 coolingTime = 0;
          /// <summary>
          /// Sets how many MonsterInfoSkill records follow. toBytes reads skills[i] up to it, so
          /// skills needs at least that many entries.
          /// </summary>
          public byte skillcount = 0;
          public List<MonsterInfoSkill> skills = new List<MonsterInfoSkill>();

          public String effect3D;
          public String ai;
         
          public MonsterInfo() { }

          public override void parserBytes(FieldStream stream)
          {
              DEBUG.StreamTracer(">--------------< parseBytes  MonsterInfo");
              name = stream.readString();
              level = stream.readInt();
              monstertype = stream.readByte();
              attackType = stream.readByte();
              searchrange = stream.readShort();
              warnrange = stream.readShort();
              attrange = stream.readShort();
              hp = stream.readInt();
              pa = stream.readInt();
              pd = stream.readInt();
              sa = stream.readInt();
              sd = stream.readInt();
              damage_exd = stream.readInt();
              att = stream.readInt();
              evade = stream.readInt();
              crit = stream.readInt();
              thn = stream.readInt();
              br = stream.readInt();
              thr = stream.readInt();
              ms = stream.readInt();
              asas = stream.readInt();
              critDamageExd = stream.readShort();
              maxBreak = stream.readInt();
              isGa = stream.readByte();
              // Example: isGa 1 reads a NormalAttackAttribute, with its own frame and buff blocks,
              // then a short before skillcount. isGa 0 goes straight to skillcount and leaves
              // coolingTime at its old value.
              if (isGa == 1)
              {
                  normalAttack.parserBytes(stream);
                  coolingTime = stream.readShort();
              }
              skillcount = stream.readByte();
              // Each skill is two shorts, so skillcount 3 reads six shorts here before effect3D.
              for (int i = 0; i < skillcount; i++)
              {
                  MonsterInfoSkill skill = new MonsterInfoSkill();
                  skill.parserBytes(stream);
                  skills.Add(skill);
              }
              effect3D = stream.readString();
              ai = stream.readString();
              DEBUG.StreamTracer("MonsterInfo ai " + ai);
              DEBUG.StreamTracer("<--------------> parseBytes  MonsterInfo");
          }

          public override void toBytes(FieldStream stream)
          {
              stream.writeString(name);
              stream.writeInt(level);
              stream.writeByte(monstertype);
              stream.writeByte(attackType);
              stream.writeShort(searchrange);
              stream.writeShort(warnrange);
              stream.writeShort(attrange);
              stream.writeInt(hp);
              stream.writeInt(pa);
              stream.writeInt(pd);
              stream.writeInt(sa);
              stream.writeInt(sd);
              stream.writeInt(damage_exd);
              stream.writeInt(att);
              stream.writeInt(evade);
              stream.writeInt(crit);
              stream.writeInt(thn);
              stream.writeInt(br);
              stream.writeInt(thr);
              stream.writeInt(ms);
              stream.writeInt(asas);
              stream.writeShort(critDamageExd);
              stream.writeInt(maxBreak);
              stream.writeByte(isGa);
              // Must test the same condition as parserBytes, or a reader would take coolingTime or
              // skillcount from the wrong bytes.
              if (isGa == 1)
              {
                  normalAttack.toBytes(stream);
                  stream.writeShort(coolingTime);
              }

              stream.writeByte(skillcount);
              for (int i = 0; i < skillcount; i++)
              {
                  MonsterInfoSkill skill = skills[i];
                  skill.toBytes(stream);
              }

              stream.writeString(effect3D);
              stream.writeString(ai);

          }
      }

      //技能Buff
      [Serializable]
      public class BuffAttribute : Parserable
      {
          public int buffId;//Buff ID
          public byte buffType;//Buff类型
          public byte classification;//Buff种类
          public byte weight;//Buff权重
          public string buffIcon;//Buff图标
          public string action;//buff动作
          public string effect;//buff特效
          public short durationTime;//Buffer持续时间
          public byte buffCount;//Buff属性个数
          public byte[] propKey;//Buff属性key
          public int[] propValue;//Buffer属性值
          public byte removeBuff;//删除BUFF方式

          public BuffAttribute() { }

          /// <summary>
          /// After the fixed header come buffCount pairs, each a key byte followed by an int value;
          /// keys and values are interleaved, not all keys first. removeBuff is the final byte.
          /// </summary>
          public override void parserBytes(FieldStream stream)
          {
              buffId = stream.readInt();
              buffType = stream.readByte();
              classification = stream.readByte();
              weight = stream.readByte();
              buffIcon = stream.readString();
              action = stream.readString();
              effect = stream.readString();
              durationTime = stream.readShort();
              buffCount = stream.readByte();
              // With buffCount 0 the arrays are not allocated and no pairs are read. Example:
              // buffCount 2 reads key0, value0, key1, value1 in that order.
              if (buffCount > 0)
              {
                  propKey = new byte[buffCount];
                  propValue = new int[buffCount];
                  for (byte i = 0; i < buffCount; i++)
                  {
                      propKey[i] = stream.readByte();
                      propValue[i] = stream.readInt();
                  }
              }
              removeBuff = stream.readByte();
          }

          public override void toBytes(FieldStream stream)
          {
              stream.writeInt(buffId);
              stream.writeByte(buffType);
              stream.writeByte(classification);
              stream.writeByte(weight);
              stream.writeString(buffIcon);
              stream.writeString(action);
              stream.writeString(effect);
              stream.writeShort(durationTime);

              stream.writeByte(buffCount);
              // Writes buffCount pairs from the arrays, so with a nonzero count both arrays need
              // at least that many entries, or indexing throws IndexOutOfRangeException.
              if (buffCount > 0)
              {
                  for (byte i = 0; i < buffCount; i++)
                  {
                      stream.writeByte(propKey[i]);
                      stream.writeInt(propValue[i]);
                  }
              }
              stream.writeByte(removeBuff);
          }
      }

      //技能属性
      [Serializable]
      public class NormalAttackAttribute : Parserable
      {
          public int attackId;//技能ID
          public short damageRevised;//伤害修正
          public short damageRevisedRatio;//伤害修正比率
          public string action;//动作名称
          public short attackDistance;//攻击距离
          public short attackAngle;//攻击角度
          public byte count;//有效帧数数量
          public short[] attackFrame;//有效帧数
          public short collapse;//debuff 击散概率
          public short repelSpeed;//击退初始速度
          public short flySpeed;//击飞初速为
          public short floateSpeed;//浮空打击垂直速度
          public byte isKnockDown;//是否击倒
          public short playSpeed;//动作播放速度百分比
          public short moveDistance;//移动距离
          public byte isBuff;//Buff
          //BUFF列表
          //只有 Buff 是true才会出现
          public BuffAttribute BuffData = new BuffAttribute();
          public short buffRatio;//Buff概率
          public byte choiceDirection;//选择方向
          public byte cameraShake;//镜头抖动

          public NormalAttackAttribute() { }

          /// <summary>
          /// Two optional parts sit inside this record: count short frame values after attackAngle
          /// and, when isBuff is 1, a whole BuffAttribute plus buffRatio before the last two bytes.
          /// </summary>
          public override void parserBytes(FieldStream stream)
          {
              attackId = stream.readInt();
              damageRevised = stream.readShort();
              damageRevisedRatio = stream.readShort();
              action = stream.readString();
              attackDistance = stream.readShort();
              attackAngle = stream.readShort();
              count = stream.readByte();
              // count 0 leaves attackFrame unallocated. count 3 makes a new array and reads three
              // shorts into it.
              if (count > 0)
              {
                  attackFrame = new short[count];
                  for (byte i = 0; i < count; i++)
                  {
                      attackFrame[i] = stream.readShort();
                  }
              }
              collapse = stream.readShort();
              repelSpeed = stream.readShort();
              flySpeed = stream.readShort();
              floateSpeed = stream.readShort();
              isKnockDown = stream.readByte();
              playSpeed = stream.readShort();
              moveDistance = stream.readShort();
              isBuff = stream.readByte();
              // Only the value 1 enables the buff block, and BuffData is parsed in place into the
              // object made at construction.
              if (isBuff == 1)
              {
                  BuffData.parserBytes(stream);
                  buffRatio = stream.readShort();
              }
              choiceDirection = stream.readByte();
              cameraShake = stream.readByte();
          }

          public override void toBytes(FieldStream stream)
          {
              stream.writeInt(attackId);
              stream.writeShort(damageRevised);
              stream.writeShort(damageRevisedRatio);
              stream.writeString(action);
              stream.writeShort(attackDistance);
              stream.writeShort(attackAngle);

              stream.writeByte(count);
              // With count above zero, attackFrame must hold at least count shorts, or indexing
              // throws IndexOutOfRangeException.
              if (count > 0)
              {
                  for (byte i = 0; i < count; i++)
                  {
                      stream.writeShort(attackFrame[i]);
                  }
              }
              stream.writeShort(collapse);
              stream.writeShort(repelSpeed);
              stream.writeShort(flySpeed);
              stream.writeShort(floateSpeed);
              stream.writeByte(isKnockDown);
              stream.writeShort(playSpeed);
              stream.writeShort(moveDistance);
              stream.writeByte(isBuff);
              // Must use the same isBuff test as parserBytes so that buffRatio and the trailing
              // bytes line up.
              if (isBuff == 1)
              {
                  BuffData.toBytes(stream);
                  stream.writeShort(buffRatio);
              }
              stream.writeByte(choiceDirection);
              stream.writeByte(cameraShake);
          }
      }
}
