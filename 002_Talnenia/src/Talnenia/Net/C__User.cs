/*
 * Decodes character data sent by the server: base stats, attribute and combat-power lists, login
 * details, level-ups, resources and stamina. Each Protocol class names its message id and reads
 * its fields from a FieldStream in a fixed order. Nested records are handed to Parserable
 * parserBytes calls that advance the same stream, so the field order must match the wire layout
 * exactly. Only the level-up and stamina messages write their fields back out; the other writers
 * produce nothing. CharacterAbility1 also maps byte keys to stats for incremental updates and
 * lookups.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    //角色基本属性
    [Serializable]
    public class CharacterAbility1 : Parserable
    {
        public float maxHP = 0;                             //最大生命值
        public float pugong = 0;                            //物理攻击力
        public float pufang = 0;                            //物理防御力
        public float baoji = 0;                             //暴击
        public float baoji_rate = 0;                             //暴击
        public float renxing = 0;                           //韧性
        public float renxing_rate = 0;                           //韧性
        public float pojia = 0;                             //破甲
        public float pojia_rate = 0;                             //破甲
        public float kangji = 0;                            //抗击
        public float kangji_rate = 0;                            //抗击
        public float xixue_rate = 0;                       //普通攻击吸血百分比
        public float baoji_damage = 0;                      //暴击伤害
        public float ewai_damage = 0;                       //额外伤害
        public float coolingdown = 0;                       //降低技能冷却时间
        public float battle_move_sp = 0;                       //战场移动速度
        public float region_move_sp = 0;                       //区域移动速度
        public float mount_play_sp = 0;                       //坐骑移动速度
        /// <summary>
        /// The only int in the block; it is read last and replaced wholesale by OnAbilityNotify.
        /// </summary>
        public int combatEffect = 0;

        /// <summary>
        /// （目前客户端用）
        /// </summary>
        /// <param name="stream"></param>
        public override void parserBytes(FieldStream stream)
        {
            // Reads 18 floats then one int, in exactly this field order; any change to the layout
            // shifts every later field.
            maxHP = stream.readFloat();
            pugong = stream.readFloat();
            pufang = stream.readFloat();
            baoji = stream.readFloat();
            baoji_rate = stream.readFloat();
            renxing = stream.readFloat();
            renxing_rate = stream.readFloat();
            pojia = stream.readFloat();
            pojia_rate = stream.readFloat();
            kangji = stream.readFloat();
            kangji_rate = stream.readFloat();
            xixue_rate = stream.readFloat();
            baoji_damage = stream.readFloat();
            ewai_damage = stream.readFloat();
            coolingdown = stream.readFloat();
            battle_move_sp = stream.readFloat();
            region_move_sp = stream.readFloat();
            mount_play_sp = stream.readFloat();
            combatEffect = stream.readInt();
        }

        /// <summary>
        /// Writes nothing, so this record is only ever read from the wire.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
        }

        public  void OnAbilityNotify(CharacterAbilityNotify notify)
        {
            // Each entry is applied to the ability held by the global character info, which is not
            // necessarily this instance, while combatEffect below is set on this one.
            for (int i = 0; i < notify.abilityArray.Count; i++)
            {
                CharacterAbilityProp data = notify.abilityArray[i] as CharacterAbilityProp;
				global::GameData.Instance.m_Data_CharacterInfo.ability.UpdateAttr(data.propKey, data.propValue, data.propRate);
            }
            combatEffect = notify.combatEffect;
        }

        public void UpdateAttr(byte key, float value, float rate)
        {
            // Keys 6 to 9 set both a value and its rate. The other known keys set only the value,
            // with key 19 going to xixue_rate, and unknown keys are ignored. Example: key 8 with
            // value 120 and rate 0.05 sets baoji to 120 and baoji_rate to 0.05.
            switch (key)
            {
                case 1:
                    maxHP = value;
                    break;
                case 2:
                    pugong = value;
                    break;
                case 3:
                    pufang = value;
                    break;
                case 8:
                    baoji = value;
                    baoji_rate = rate;
                    break;
                case 7:
                     kangji = value;
                     kangji_rate = rate;
                    break;
                case 6:
                     pojia = value;
                     pojia_rate = rate;
                    break;
                case 9:
                    renxing = value;
                    renxing_rate = rate;
                    break;
                case 19: //吸血
                    xixue_rate = value;
                    break;
                case 18: //暴击伤害
                    baoji_damage = value;
                    break;
                case 17: //额外伤害
                    ewai_damage = value;
                    break;
                case 21: //冷却时间
                    coolingdown = value;
                    break;
                case 22: //战场移动速度
                    battle_move_sp = value;
                    break;
                case 24: //区域移动速度
                    region_move_sp = value;
                    break;
                case 27: //坐骑移动速度
                    mount_play_sp = value;
                    break;
                default:
                    break;
            }
        }

        public float GetCharacterPropertyValue(byte key)
        {
            float val = 0;
            // Uses the same key table as UpdateAttr but returns values only; of the rate fields
            // only xixue_rate comes back, for key 19. An unknown key logs a message and returns 0.
            // Example: after UpdateAttr(8, 120, 0.05f), key 8 returns 120.
            switch (key)
            {
                case 1:
                    val = maxHP;
                    break;
                case 2:
                    val = pugong;
                    break;
                case 3:
                    val = pufang;
                    break;
                case 8:
                    val = baoji;
                    break;
                case 7:
                    val = kangji;
                    break;
                case 6:
                    val = pojia;
                    break;
                case 9:
                    val = renxing;
                    break;
                case 19: //吸血
                    val = xixue_rate;
                    break;
                case 18: //暴击伤害
                    val = baoji_damage;
                    break;
                case 17: //额外伤害
                    val = ewai_damage;
                    break;
                case 21: //冷却时间
                    val = coolingdown;
                    break;
                case 22: //战场移动速度
                    val = battle_move_sp;
                    break;
                case 24: //区域移动速度
                    val = region_move_sp;
                    break;
                case 27: //坐骑移动速度
                    val = mount_play_sp;
                    break;
                default:
                    DEBUG.GYMLog(TextConstant.GetValue(TextConstantName.PROPERTY_KEY_ERROR));
                    break;
            }

            return val;
        }
    }

    //角色属性
    public class CharacterAttr : Parserable
    {
        public byte attrKey;                          //key值,具体定义见本地GlobalConstant.cs
        public int attrNum;                           //对应的属性数值

        public override void parserBytes(FieldStream stream)
        {
            // Wire layout: one byte key, then an int value.
            attrKey = stream.readByte();
            attrNum = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }

    //角色战力
    public class CharacterCombat : Parserable
    {
        public byte type;							//战力类型
        public int combat;              //战力值

        public override void parserBytes(FieldStream stream)
        {
            // Same layout as an attribute: one byte type, then an int value.
            type = stream.readByte();
            combat = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }

    //角色属性和战力
    public class CharacterAbility : Parserable
    {
        /// <summary>
        /// Both lists start empty and are filled only by parserBytes.
        /// </summary>
        public List<CharacterAttr> attrList = new List<CharacterAttr>();                //角色属性列表
        public List<CharacterCombat> combatList = new List<CharacterCombat>();        //角色战力列表

        public override void parserBytes(FieldStream stream)
        {
            // Counts are single bytes, so each list gains at most 255 entries per parse. Entries
            // are appended, so parsing the same instance twice keeps the earlier ones.
            byte attrSize = stream.readByte();
            for (int i = 0; i < attrSize; i++)
            {
                // Each CharacterAttr reads from the shared stream, so entries must appear back to
                // back.
                CharacterAttr attr = new CharacterAttr();
                attr.parserBytes(stream);
                attrList.Add(attr);
            }

            // The combat list follows the last attribute directly, with its own count byte.
            byte combatSize = stream.readByte();
            for (int j = 0; j < combatSize; j++)
            {
                CharacterCombat combat = new CharacterCombat();
                combat.parserBytes(stream);
                combatList.Add(combat);
            }
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }

    //角色登陆，战场进入角色数据通知
    [Serializable]
    public class CharacterInitInfoNotify : Protocol
    {
        /// <summary>
        /// parseBytes leaves money, merits, both diamond counts and military rank untouched, so
        /// after parsing they still hold -1.
        /// </summary>
        public long roleID = -1;             //角色ID
        public string prefix = string.Empty;             //称谓
        public string name = string.Empty;             //角色名称
        public byte prof = 1;   //职业
        public int lvl = -1;                 //角色等级
        public int exp = -1;                 //角色经验
        public int nextExp = -1;				//升级需要的经验
        public int vipLvl = -1;							    //VIP等级
        public int vipExp = -1;							    //VIP经验
        public int vit = -1;                             //体力
        public int maxvit = -1;							    //最大体力

        public int mountsId;   //坐骑id
        public byte mountsColor = 0;    //坐骑颜色
        public int titleId;        //称号id
        public int mountsPoint;   //坐骑升星
        public int mountsPiece;   //坐骑碎片
        public string mountModel = null;   //坐骑模型
        public string mountEffect = null;   //光影
        public string mountAction = null;   //动作
        public string titleName;   //字
        public byte titleQlevel;   //品质
        public string titleImg;   //图片
        /// <summary>
        /// setStatus and isDress start at 1 and are overwritten by parseBytes; synPlayerNum starts
        /// at 15 and is also overwritten.
        /// </summary>
        public byte setStatus = (byte)1;    //人物形象是否设置
        public byte isDress = (byte)1;  //是否穿戴精品装备
        public int synPlayerNum = 15;   //联盟人数上线
        public string militaryRankName;     //军阶名字
        public string militaryIcon;     //军阶图标
        public byte tanlent;       //天赋
        public int money = -1;  //铜钱数
        public int merits = -1;     //功勋数
        public int diamond = -1;    //钻石数
        public int unattachdiamond = -1;    //非绑定钻石数
        public int militaryRank = -1;   //军阶

        /// <summary>
        /// Only characterAbility is filled by parseBytes; ability keeps its zeroed stats until its
        /// own parser or updates run.
        /// </summary>
        public CharacterAbility characterAbility = new CharacterAbility();
        public CharacterAbility1 ability = new CharacterAbility1();
        public CharacterInitInfoNotify() { }
        /// <summary>
        /// Each Protocol class here returns its own distinct constant as its message id.
        /// </summary>
        override public ushort MessageId()
        {
            return 4353;
        }
        /// <summary>
        /// Sends no fields: the stream is returned empty.
        /// </summary>
        override public byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }
        override public int parseBytes(byte[] bytes, int begin)
        {
            // Null input returns 0. Reading starts at index 0 of bytes, whatever begin is.
            if (bytes == null) return 0;
            FieldStream stream = new FieldStream(bytes, 0);
            // Field order is the wire layout: id, prefix, name, profession byte, seven ints, mount
            // id, mount color byte, title id, two flag bytes, synPlayerNum, then the nested
            // attribute and combat lists.
            roleID = stream.readLong();
            prefix = stream.readString();
            name = stream.readString();
            prof = stream.readByte();
            lvl = stream.readInt();
            exp = stream.readInt();
            nextExp = stream.readInt();
            vipLvl = stream.readInt();
            vipExp = stream.readInt();
            vit = stream.readInt();
            maxvit = stream.readInt();

            mountsId = stream.readInt();
            mountsColor = stream.readByte();
            titleId = stream.readInt();
            setStatus = stream.readByte();
            isDress = stream.readByte();
            synPlayerNum = stream.readInt();

            characterAbility.parserBytes(stream);
            // Returns the stream's position after the last field read.
            return stream.currentPos();
        }
    }

    //角色升级通知
    public class CharacterLevelUpNotify : Protocol
    {
        public int lvl = 0;             //角色等级
        public int curExp = 0;          //当前经验
        public int nextExp = 0;         //下级经验
        public CharacterLevelUpNotify() { }

        public override ushort MessageId()
        {
            return 4357;
        }
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            // Writes the same three ints that parseBytes reads, in the same order, so the message
            // round-trips.
            stream.writeInt(lvl);
            stream.writeInt(curExp);
            stream.writeInt(nextExp);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            // As in the other parsers here, null gives 0 and reading starts at index 0 of bytes.
            if (bytes == null) return 0;
            FieldStream stream = new FieldStream(bytes, 0);
            lvl = stream.readInt();
            curExp = stream.readInt();
            nextExp = stream.readInt();
            return stream.currentPos();
        }
    }

    /// <summary>
    /// A resource record parsed inside CharacterMoneyNotify; it writes nothing when sent.
    /// </summary>
    public class CharacterRes : Parserable
    {
        public int resId;
        public int num;

        public override void toBytes(FieldStream stream)
        {
        }

        public override void parserBytes(FieldStream stream)
        {
            // Each resource entry is two ints: id, then amount.
            resId = stream.readInt();
            num = stream.readInt();
        }
    }

    //角色资源通知
    public class CharacterMoneyNotify : Protocol
    {
        /// <summary>
        /// Holds the count byte read last, so at most 255 entries per parse.
        /// </summary>
        byte resCount;                                 //资源数量
        public List<CharacterRes> resList = new List<CharacterRes>();                        //资源列表

        public CharacterMoneyNotify() { }

        public override ushort MessageId()
        {
            return 4361;
        }
        public override byte[] toBytes()
        {
            // Sends no fields; only parsing is implemented for this message.
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream stream = new FieldStream(bytes, 0);
            // Entries are appended to resList, so a reused instance accumulates them across
            // parses.
            resCount = stream.readByte();
            for (int i = 0; i < resCount; i++)
            {
                // Each entry parses itself from the shared stream, advancing it by two ints.
                CharacterRes res = new CharacterRes();
                res.parserBytes(stream);
                resList.Add(res);
            }
            return stream.currentPos();
        }
    }

    [Serializable]
    public class CharacterVitNotify : Protocol
    {
        /// <summary>
        /// These are 16-bit here, while the login message carries vit and maxvit as ints.
        /// </summary>
        public short curVit;		//当前体力
        public short maxVit;		//最大体力

        public CharacterVitNotify() { }
        override public ushort MessageId()
        {
            return 4369;
        }
        override public byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            // Both values are shorts, written and read in the same order.
            stream.writeShort(curVit);
            stream.writeShort(maxVit);
            return stream.toBytes();
        }
        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream stream = new FieldStream(bytes, 0);
            curVit = stream.readShort();
            maxVit = stream.readShort();
            return stream.currentPos();
        }
    }
}
