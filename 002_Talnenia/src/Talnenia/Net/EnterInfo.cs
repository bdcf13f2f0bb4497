/*
 * These are the binary message types for battle entry data and a few client requests. Each
 * Parserable writes its fields to a FieldStream in toBytes and reads them back in the same order
 * in parserBytes, so any reordering must change both methods together. Composite types such as
 * EnterPaiWei write their nested parts one after another into the same stream. Protocol types
 * build a standalone byte array and report a message id. Variable-length lists are usually
 * preceded by an explicit count field that drives both loops, and that count must match the data
 * actually held.
 */
namespace Talnenia.Net
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class EnterBattleTrigger : Parserable
    {
        /// <summary>
        /// A byte count limits a trigger list to 255 entries; toBytes writes only the first
        /// triggerCount ids, so triggerId must hold at least that many.
        /// </summary>
        public byte triggerCount;
        public int[] triggerId;

        public EnterBattleTrigger()
        {
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(this.triggerCount);
            for (byte i = 0; i < this.triggerCount; i = (byte)(i + 1))
            {
                stream.writeInt(this.triggerId[i]);
            }
        }

        public override void parserBytes(FieldStream stream)
        {
            this.triggerCount = stream.readByte();
            this.triggerId = new int[this.triggerCount];
            for (byte i = 0; i < this.triggerCount; i = (byte)(i + 1))
            {
                this.triggerId[i] = stream.readInt();
            }
        }
    }

    [Serializable]
    public class EnterBattleBuff : Parserable
    {
        public int[] buffId;
        /// <summary>
        /// The count is never written to the stream, so the writer and the reader must already
        /// agree on it; by default exactly one int is written and read.
        /// </summary>
        public byte buffCount = 1;

        public EnterBattleBuff()
        {
        }

        public override void toBytes(FieldStream stream)
        {
            for (byte i = 0; i < this.buffCount; i = (byte)(i + 1))
            {
                stream.writeInt(this.buffId[i]);
            }
        }

        public override void parserBytes(FieldStream stream)
        {
            this.buffId = new int[this.buffCount];
            for (byte i = 0; i < this.buffCount; i = (byte)(i + 1))
            {
                this.buffId[i] = stream.readInt();
            }
        }
    }

    //血量
    [Serializable]
    public class EnterBattleHP : Parserable
    {
        /// <summary>
        /// Two ints, written in the order Actor then VIP.
        /// </summary>
        public int Actor;
        public int VIP;
        public EnterBattleHP()
        {
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.Actor);
            stream.writeInt(this.VIP);
        }

        public override void parserBytes(FieldStream stream)
        {
            this.Actor = stream.readInt();
            this.VIP = stream.readInt();
        }
    }

    [Serializable]
    public class EnterEditorSkill : Parserable
    {
        public int prof;
        /// <summary>
        /// The writer loops to skillCount rather than skills.Count, so skillCount must not exceed
        /// the list length. The parser appends to the existing list, so parsing into a reused
        /// instance adds to its skills.
        /// </summary>
        public int skillCount;
        public List<EditorSkill> skills = new List<EditorSkill>();

        public EnterEditorSkill()
        {
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.prof);
            stream.writeInt(this.skillCount);
            for (int i = 0; i < this.skillCount; i++)
            {
                this.skills[i].toBytes(stream);
            }
        }

        public override void parserBytes(FieldStream stream)
        {
            this.prof = stream.readInt();
            this.skillCount = stream.readInt();
            for (int i = 0; i < this.skillCount; i++)
            {
                // Each skill is parsed in place from the shared stream, reading three ints as
                // defined by EditorSkill.
                EditorSkill item = new EditorSkill();
                item.parserBytes(stream);
                this.skills.Add(item);
            }
        }
    }

    [Serializable]
    public class EditorSkill : Parserable
    {
        public int skillId;
        public int SkillTemplateID;
        public int skillLv;

        public EditorSkill()
        {
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.skillId);
            stream.writeInt(this.SkillTemplateID);
            stream.writeInt(this.skillLv);
        }

        public override void parserBytes(FieldStream stream)
        {
            this.skillId = stream.readInt();
            this.SkillTemplateID = stream.readInt();
            this.skillLv = stream.readInt();
        }
    }

    [Serializable]
    public class EnterBattlePet : Parserable
    {
        public int templateId;
        public int petLv;
        /// <summary>
        /// Same count-then-items layout as EnterEditorSkill, but after template id and level; each
        /// pet skill takes two ints.
        /// </summary>
        public int skillCount;
        public List<EnterPetSkill> skills = new List<EnterPetSkill>();

        public EnterBattlePet()
        {
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.templateId);
            stream.writeInt(this.petLv);
            stream.writeInt(this.skillCount);
            for (int i = 0; i < this.skillCount; i++)
            {
                this.skills[i].toBytes(stream);
            }
        }

        public override void parserBytes(FieldStream stream)
        {
            this.templateId = stream.readInt();
            this.petLv = stream.readInt();
            this.skillCount = stream.readInt();
            for (int i = 0; i < this.skillCount; i++)
            {
                EnterPetSkill item = new EnterPetSkill();
                item.parserBytes(stream);
                this.skills.Add(item);
            }
        }
    }
    [Serializable]
    public class EnterPetSkill : Parserable
    {
        public int skillId;
        public int skillLv;

        public EnterPetSkill()
        {
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.skillId);
            stream.writeInt(this.skillLv);
        }

        public override void parserBytes(FieldStream stream)
        {
            this.skillId = stream.readInt();
            this.skillLv = stream.readInt();
        }
    }
    [Serializable]
    public class EnterBattleTalk : Parserable
    {
        public int TalkCount;
        public List<string> Talks = new List<string>();

        public EnterBattleTalk()
        {
        }

        /// <summary>
        /// The count is written as stored, but every string in Talks is written. If TalkCount does
        /// not equal Talks.Count, the reader takes the wrong number of strings and every later
        /// field in the stream shifts.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.TalkCount);
            foreach (string str in this.Talks)
            {
                stream.writeString(str);
            }
        }

        public override void parserBytes(FieldStream stream)
        {
            this.TalkCount = stream.readInt();
            for (int i = 0; i < this.TalkCount; i++)
            {
                this.Talks.Add(stream.readString());
            }
        }
    }

    [Serializable]
    public class EnterBattleTask : Parserable
    {
        public int TaskCount;
        public List<int> Tasks = new List<int>();

        public EnterBattleTask()
        {
        }

        /// <summary>
        /// Same rule as talks: TaskCount must equal Tasks.Count, or the reader drifts out of step.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.TaskCount);
            foreach (int num in this.Tasks)
            {
                stream.writeInt(num);
            }
        }

        public override void parserBytes(FieldStream stream)
        {
            this.TaskCount = stream.readInt();
            for (int i = 0; i < this.TaskCount; i++)
            {
                this.Tasks.Add(stream.readInt());
            }
        }
    }
    [Serializable]
    public class EnterShenYuan : Parserable
    {
        public int Id = 1;
        public int Lv = 2;
        public int Hp = 100;
        public int Count = 10;

        public EnterShenYuan()
        {
        }

        /// <summary>
        /// Four ints in fixed order; the field defaults are used only when an instance is written
        /// without being set first.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.Id);
            stream.writeInt(this.Lv);
            stream.writeInt(this.Hp);
            stream.writeInt(this.Count);
        }

        public override void parserBytes(FieldStream stream)
        {
            this.Id = stream.readInt();
            this.Lv = stream.readInt();
            this.Hp = stream.readInt();
            this.Count = stream.readInt();
        }
    }

    public class EnterPaiWei : Parserable
    {
        public EnterBattleAttribute attribute;
        public EnterEditorSkill lvSkill;
        public EnterBattleTask task;
        public EnterBattlePet pet;
        public int avatorCount;
        public List<int> avators = new List<int>();
        public int unitId;
        public int unitLevel;
        public string unitName;
        public byte unitProf;
        public EnterPaiWei()
        {
        }

        /// <summary>
        /// The four nested parts must be non-null before writing, because each writes straight into
        /// the stream. The avatar list follows the same count-must-match rule as the other lists.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            this.attribute.toBytes(stream);
            this.lvSkill.toBytes(stream);
            this.task.toBytes(stream);
            this.pet.toBytes(stream);
            stream.writeInt(this.avatorCount);
            foreach (int num in this.avators)
            {
                stream.writeInt(num);
            }
            stream.writeInt(this.unitId);
            stream.writeInt(this.unitLevel);
            stream.writeString(this.unitName);
            stream.writeByte(this.unitProf);
        }

        /// <summary>
        /// Builds each nested part fresh and reads it in the same order toBytes wrote it, then
        /// reads the avatar list and the unit fields.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            this.attribute = new EnterBattleAttribute();
            this.attribute.parserBytes(stream);
            this.lvSkill = new EnterEditorSkill();
            this.lvSkill.parserBytes(stream);
            this.task = new EnterBattleTask();
            this.task.parserBytes(stream);
            this.pet = new EnterBattlePet();
            this.pet.parserBytes(stream);
            this.avatorCount = stream.readInt();
            for (int i = 0; i < this.avatorCount; i++)
            {
                int item = stream.readInt();
                this.avators.Add(item);
            }
            this.unitId = stream.readInt();
            this.unitLevel = stream.readInt();
            this.unitName = stream.readString();
            this.unitProf = stream.readByte();
        }
    }
    [Serializable]
    public class EnterShenYuanRequest : Protocol
    {
        public int id;
        public int type;
        public int duringTime;
        public int hpPrecent;
        public int killNum;

        public EnterShenYuanRequest()
        {
        }

        public override ushort MessageId()
        {
            return 12288;
        }

        /// <summary>
        /// Five ints written in declaration order, as a standalone message body.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(this.id);
            stream.writeInt(this.type);
            stream.writeInt(this.duringTime);
            stream.writeInt(this.hpPrecent);
            stream.writeInt(this.killNum);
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

    [Serializable]
    public class EnterShenYuanResponse : Protocol
    {
        public int grade;

        public EnterShenYuanResponse()
        {
        }

        public override ushort MessageId()
        {
            return 12289;
        }

        public override byte[] toBytes()
        {
            return new FieldStream().toBytes();
        }

        /// <summary>
        /// Reads grade from the start of the array and returns the stream position after it, which
        /// is the number of bytes consumed.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            this.grade = stream.readInt();
            return stream.currentPos();
        }
    }
    [Serializable]
    public class GetItemRequest : Protocol
    {
        public int itemId;
        public short itemCount = 1;
        public int itemNum = 1;

        public GetItemRequest()
        {
        }

        public override ushort MessageId()
        {
            return 9506;
        }

        /// <summary>
        /// The short item count is written first, ahead of the item id, then the int item number;
        /// both counts default to 1.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeShort(this.itemCount);
            stream.writeInt(this.itemId);
            stream.writeInt(this.itemNum);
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
    [Serializable]
    public class WildPlayerInfo : Parserable
    {
        public long id;
        public byte line;
        public string name;
        public short lv;
        public short killPlayer;
        public short deadNum;
        public short killMonster;
        public short destroyBuild;

        public WildPlayerInfo()
        {
        }

        /// <summary>
        /// Reads one long, one byte, one string and five shorts, in the same order toBytes writes
        /// them.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            this.id = stream.readLong();
            this.line = stream.readByte();
            this.name = stream.readString();
            this.lv = stream.readShort();
            this.killPlayer = stream.readShort();
            this.deadNum = stream.readShort();
            this.killMonster = stream.readShort();
            this.destroyBuild = stream.readShort();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeLong(this.id);
            stream.writeByte(this.line);
            stream.writeString(this.name);
            stream.writeShort(this.lv);
            stream.writeShort(this.killPlayer);
            stream.writeShort(this.deadNum);
            stream.writeShort(this.killMonster);
            stream.writeShort(this.destroyBuild);
        }
    }
}
