/*
 * Holds a spell's settings: a normal-attack flag, an int ratio defaulting to 100, an attack type
 * and a source skill id. Clone copies each field. The stream order is bool, int, byte, int, which
 * differs from HerosSkillProperties.
 */
using System;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.Attributes;

namespace HerosCommon.Plugins
{
    [MessageType(655366)]
    [Desc("法术属性")]
    public class HerosSpellProperties : ISpellProperties, ICloneable, IExternalizable
    {
        [Desc("是否是普通攻击")]
        public bool IsNormalAttack = false;

        [Desc("技能系数(百分数)")]
        public int SkillRatioPrecent = 100;

        [Desc("攻击类型", "功防")]
        public HerosAttackType AttackType = HerosAttackType.Player_Normal;

        [Desc("伤害", "来源技能Id")]
        public int SkillId = 0;

        public HerosSpellProperties()
        {
        }

        public override string ToString()
        {
            return "Heros 法术扩展属性";
        }

        public object Clone()
        {
            HerosSpellProperties p = new HerosSpellProperties();
            p.IsNormalAttack = IsNormalAttack;
            p.SkillRatioPrecent = SkillRatioPrecent;
            p.AttackType = AttackType;
            p.SkillId = SkillId;
            return p;
        }

        public void WriteExternal(IOutputStream output)
        {
            output.PutBool(IsNormalAttack);
            output.PutS32(SkillRatioPrecent);
            // The enum is written as one byte. ReadExternal must call GetU8 at this third position
            // and cast the result back, and values above 255 do not survive the trip.
            output.PutU8((byte)AttackType);
            output.PutS32(SkillId);
        }

        public void ReadExternal(IInputStream input)
        {
            IsNormalAttack = input.GetBool();
            SkillRatioPrecent = input.GetS32();
            AttackType = (HerosAttackType)input.GetU8();
            SkillId = input.GetS32();
        }
    }
}
