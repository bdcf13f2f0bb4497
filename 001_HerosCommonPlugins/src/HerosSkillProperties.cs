/*
 * Holds a skill's settings: an int ratio defaulting to 100, an int damage value, a clean-buff
 * flag, a position index and an attack type. Clone copies each field. WriteExternal and
 * ReadExternal use the same order: int, int, bool, int, byte.
 */
using System;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.Attributes;

namespace HerosCommon.Plugins
{
    [MessageType(655365)]
    [Desc("技能属性")]
    public class HerosSkillProperties : ISkillProperties, ICloneable, IExternalizable
    {
        [Desc("技能系数(百分数)")]
        public int SkillRatioPrecent = 100;

        [Desc("技能伤害")]
        public int SkillAttack = 0;

        [Desc("清理BUFF")]
        public bool CleanBuff = false;

        [Desc("技能位置")]
        public int SkillPosIndex = 0;

        [Desc("攻击类型", "功防")]
        public HerosAttackType AttackType = HerosAttackType.Player_Normal;

        public HerosSkillProperties()
        {
        }

        public override string ToString()
        {
            return "Heros 技能扩展属性";
        }

        public object Clone()
        {
            HerosSkillProperties p = new HerosSkillProperties();
            p.SkillRatioPrecent = SkillRatioPrecent;
            p.SkillAttack = SkillAttack;
            p.CleanBuff = CleanBuff;
            p.SkillPosIndex = SkillPosIndex;
            p.AttackType = AttackType;
            return p;
        }

        public void WriteExternal(IOutputStream output)
        {
            output.PutS32(SkillRatioPrecent);
            output.PutS32(SkillAttack);
            output.PutBool(CleanBuff);
            output.PutS32(SkillPosIndex);
            // AttackType is cast to a byte here and cast back from GetU8 in ReadExternal. The enum
            // value only round-trips when its underlying number is between 0 and 255.
            output.PutU8((byte)AttackType);
        }

        public void ReadExternal(IInputStream input)
        {
            SkillRatioPrecent = input.GetS32();
            SkillAttack = input.GetS32();
            CleanBuff = input.GetBool();
            SkillPosIndex = input.GetS32();
            AttackType = (HerosAttackType)input.GetU8();
        }
    }
}
