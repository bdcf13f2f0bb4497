/*
 * Holds the values a buff carries. These are a long block of int stats, each with a _Pct twin,
 * then status numbers, flags, two enums and a source skill id. Clone, WriteExternal and
 * ReadExternal all go through the fields in declaration order. Clone copies them into a new
 * instance, and the two stream methods write and read them. Any new field must go into the same
 * position in all three methods. If a field is left out of Clone, clones quietly reset it to its
 * default. If the order differs between the two stream methods, every value after the mismatch is
 * read into the wrong field.
 */
using System;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.Attributes;

namespace HerosCommon.Plugins
{
    /// <summary>
    /// The message type 655363 keeps this class apart from the other property classes in the
    /// plugin, which use the neighbouring numbers.
    /// </summary>
    [MessageType(655363)]
    [Desc("BUFF属性")]
    public class HerosBuffProperties : IBuffProperties, ICloneable, IExternalizable
    {
        /// <summary>
        /// From here to MoveSpeed_Pct, each stat comes as a pair: a plain int and an int with a
        /// _Pct suffix. Percentages are therefore stored as whole numbers. A new instance starts
        /// with zero in every one of these fields.
        /// </summary>
        [Desc("生命", "增益/削减")]
        public int HealthPoint;
        [Desc("生命_百分比", "增益/削减")]
        public int HealthPoint_Pct;
        [Desc("攻击", "增益/削减")]
        public int NormalAttack;
        [Desc("攻击_百分比", "增益/削减")]
        public int NormalAttack_Pct;
        [Desc("防御", "增益/削减")]
        public int NormalDefense;
        [Desc("防御_百分比", "增益/削减")]
        public int NormalDefense_Pct;
        [Desc("破防", "增益/削减")]
        public int BreakDef;
        [Desc("破防_百分比", "增益/削减")]
        public int BreakDef_Pct;
        [Desc("暴击", "增益/削减")]
        public int Critical;
        [Desc("暴击_百分比", "增益/削减")]
        public int Critical_Pct;
        [Desc("抗暴", "增益/削减")]
        public int Ductility;
        [Desc("抗暴_百分比", "增益/削减")]
        public int Ductility_Pct;
        [Desc("最终伤害", "增益/削减")]
        public int AddDam;
        [Desc("最终伤害_百分比", "增益/削减")]
        public int AddDam_Pct;
        [Desc("免伤", "增益/削减")]
        public int MinDam;
        [Desc("免伤_百分比", "增益/削减")]
        public int MinDam_Pct;
        [Desc("命中", "增益/削减")]
        public int Hit;
        [Desc("命中_百分比", "增益/削减")]
        public int Hit_Pct;
        [Desc("闪避", "增益/削减")]
        public int Dodge;
        [Desc("闪避_百分比", "增益/削减")]
        public int Dodge_Pct;
        /// <summary>
        /// From NormalVampirismPct on, several names already end in Pct and still have a _Pct twin.
        /// Both members of each pair are plain ints and are copied, written and read the same way
        /// as the rest of the block.
        /// </summary>
        [Desc("吸血", "增益/削减")]
        public int NormalVampirismPct;
        [Desc("吸血_百分比", "增益/削减")]
        public int NormalVampirismPct_Pct;
        [Desc("增伤", "增益/削减")]
        public int IncDamPct;
        [Desc("增伤_百分比", "增益/削减")]
        public int IncDamPct_Pct;
        [Desc("减伤", "增益/削减")]
        public int DecDamPct;
        [Desc("减伤_百分比", "增益/削减")]
        public int DecDamPct_Pct;
        [Desc("破防百分比", "增益/削减")]
        public int BreakDefPct;
        [Desc("破防百分比_百分比", "增益/削减")]
        public int BreakDefPct_Pct;
        [Desc("暴击百分比", "增益/削减")]
        public int CritPct;
        [Desc("暴击百分比_百分比", "增益/削减")]
        public int CritPct_Pct;
        [Desc("抗暴百分比", "增益/削减")]
        public int DecritPct;
        [Desc("抗暴百分比_百分比", "增益/削减")]
        public int DecritPct_Pct;
        [Desc("命中百分比", "增益/削减")]
        public int HitPct;
        [Desc("命中百分比_百分比", "增益/削减")]
        public int HitPct_Pct;
        [Desc("闪避百分比", "增益/削减")]
        public int DodgePct;
        [Desc("闪避百分比_百分比", "增益/削减")]
        public int DodgePct_Pct;
        [Desc("移动速度", "增益/削减")]
        public int MoveSpeed;
        [Desc("移动速度_百分比", "增益/削减")]
        public int MoveSpeed_Pct;

        /// <summary>
        /// The status block mixes types, and the stream methods follow those types.
        /// IronMaidenNormal is the only float here and goes through PutF32 and GetF32. The other
        /// numbers use PutS32 and GetS32.
        /// </summary>
        [Desc("击回", "状态")]
        public int AddHP_Attack;
        [Desc("伤回", "状态")]
        public int AddHP_Hit;
        [Desc("反弹伤害(%)", "状态")]
        public float IronMaidenNormal;
        /// <summary>
        /// The three damage-shield fields are independent ints. Nothing in this class relates them
        /// to each other or limits their range.
        /// </summary>
        [Desc("吸收伤害（按伤害）", "状态")]
        public int DamageShield;
        [Desc("吸收伤害（按伤害百分比）", "状态")]
        public int DamageShield_Pct;
        [Desc("吸收伤害（按次数，比伤害优先级高）", "状态")]
        public int DamageShield_HitCount;
        /// <summary>
        /// IsStoic and IsInvincible rely on the language default of false. IsMovementImpairing sets
        /// the same value explicitly.
        /// </summary>
        [Desc("霸体", "状态")]
        public bool IsStoic;
        [Desc("无敌", "状态")]
        public bool IsInvincible;
        [Desc("是否为移动控制类(眩晕或减速)", "标志")]
        public bool IsMovementImpairing = false;
        /// <summary>
        /// AttackType defaults to Player_Normal and ChangeAmmorType to Player_Light. This class
        /// stores ChangeAmmorType and sends it over the stream even while IsChangeAmmor is false.
        /// </summary>
        [Desc("攻击类型", "功防")]
        public HerosAttackType AttackType = HerosAttackType.Player_Normal;
        [Desc("是否改变护甲", "功防")]
        public bool IsChangeAmmor = false;
        [Desc("改变护甲类型", "功防")]
        public HerosAmmorType ChangeAmmorType = HerosAmmorType.Player_Light;
        [Desc("伤害", "来源技能Id")]
        public int SkillId = 0;

        public HerosBuffProperties()
        {
        }

        public override string ToString()
        {
            return "Heros BUFF扩展属性";
        }

        /// <summary>
        /// Every field is an int, float, bool or enum. The copy therefore shares no objects with
        /// the original, and changing one instance never affects the other.
        /// </summary>
        public object Clone()
        {
            HerosBuffProperties p = new HerosBuffProperties();
            p.HealthPoint = HealthPoint;
            p.HealthPoint_Pct = HealthPoint_Pct;
            p.NormalAttack = NormalAttack;
            p.NormalAttack_Pct = NormalAttack_Pct;
            p.NormalDefense = NormalDefense;
            p.NormalDefense_Pct = NormalDefense_Pct;
            p.BreakDef = BreakDef;
            p.BreakDef_Pct = BreakDef_Pct;
            p.Critical = Critical;
            p.Critical_Pct = Critical_Pct;
            p.Ductility = Ductility;
            p.Ductility_Pct = Ductility_Pct;
            p.AddDam = AddDam;
            p.AddDam_Pct = AddDam_Pct;
            p.MinDam = MinDam;
            p.MinDam_Pct = MinDam_Pct;
            p.Hit = Hit;
            p.Hit_Pct = Hit_Pct;
            p.Dodge = Dodge;
            p.Dodge_Pct = Dodge_Pct;
            p.NormalVampirismPct = NormalVampirismPct;
            p.NormalVampirismPct_Pct = NormalVampirismPct_Pct;
            p.IncDamPct = IncDamPct;
            p.IncDamPct_Pct = IncDamPct_Pct;
            p.DecDamPct = DecDamPct;
            p.DecDamPct_Pct = DecDamPct_Pct;
            p.BreakDefPct = BreakDefPct;
            p.BreakDefPct_Pct = BreakDefPct_Pct;
            p.CritPct = CritPct;
            p.CritPct_Pct = CritPct_Pct;
            p.DecritPct = DecritPct;
            p.DecritPct_Pct = DecritPct_Pct;
            p.HitPct = HitPct;
            p.HitPct_Pct = HitPct_Pct;
            p.DodgePct = DodgePct;
            p.DodgePct_Pct = DodgePct_Pct;
            p.MoveSpeed = MoveSpeed;
            p.MoveSpeed_Pct = MoveSpeed_Pct;

            // The status fields are copied in the same order as they are declared and written,
            // which makes a missing line easy to spot when comparing the three methods.
            p.AddHP_Attack = AddHP_Attack;
            p.AddHP_Hit = AddHP_Hit;
            p.IronMaidenNormal = IronMaidenNormal;
            p.DamageShield = DamageShield;
            p.DamageShield_Pct = DamageShield_Pct;
            p.DamageShield_HitCount = DamageShield_HitCount;
            p.IsStoic = IsStoic;
            p.IsInvincible = IsInvincible;
            p.IsMovementImpairing = IsMovementImpairing;
            p.AttackType = AttackType;
            p.IsChangeAmmor = IsChangeAmmor;
            p.ChangeAmmorType = ChangeAmmorType;
            p.SkillId = SkillId;
            return p;
        }

        /// <summary>
        /// The layout is the stat block first, then the status block, with no count or version
        /// written ahead of it. The reader has to know the exact field list and order.
        /// </summary>
        public void WriteExternal(IOutputStream output)
        {
            output.PutS32(HealthPoint);
            output.PutS32(HealthPoint_Pct);
            output.PutS32(NormalAttack);
            output.PutS32(NormalAttack_Pct);
            output.PutS32(NormalDefense);
            output.PutS32(NormalDefense_Pct);
            output.PutS32(BreakDef);
            output.PutS32(BreakDef_Pct);
            output.PutS32(Critical);
            output.PutS32(Critical_Pct);
            output.PutS32(Ductility);
            output.PutS32(Ductility_Pct);
            output.PutS32(AddDam);
            output.PutS32(AddDam_Pct);
            output.PutS32(MinDam);
            output.PutS32(MinDam_Pct);
            output.PutS32(Hit);
            output.PutS32(Hit_Pct);
            output.PutS32(Dodge);
            output.PutS32(Dodge_Pct);
            output.PutS32(NormalVampirismPct);
            output.PutS32(NormalVampirismPct_Pct);
            output.PutS32(IncDamPct);
            output.PutS32(IncDamPct_Pct);
            output.PutS32(DecDamPct);
            output.PutS32(DecDamPct_Pct);
            output.PutS32(BreakDefPct);
            output.PutS32(BreakDefPct_Pct);
            output.PutS32(CritPct);
            output.PutS32(CritPct_Pct);
            output.PutS32(DecritPct);
            output.PutS32(DecritPct_Pct);
            output.PutS32(HitPct);
            output.PutS32(HitPct_Pct);
            output.PutS32(DodgePct);
            output.PutS32(DodgePct_Pct);
            output.PutS32(MoveSpeed);
            output.PutS32(MoveSpeed_Pct);

            output.PutS32(AddHP_Attack);
            output.PutS32(AddHP_Hit);
            // This float sits between int slots. ReadExternal must use GetF32 at the same
            // position, or the following damage-shield ints are read from misaligned data.
            output.PutF32(IronMaidenNormal);
            output.PutS32(DamageShield);
            output.PutS32(DamageShield_Pct);
            output.PutS32(DamageShield_HitCount);
            // Three bools come next, then AttackType, IsChangeAmmor and ChangeAmmorType. The bool
            // sits between the two enums, in the same place as in the declarations.
            output.PutBool(IsStoic);
            output.PutBool(IsInvincible);
            output.PutBool(IsMovementImpairing);
            // The enums here use PutEnum8, paired with GetEnum8 in ReadExternal. The skill, spell
            // and unit property classes write their enums with a byte cast instead, and each class
            // must keep its own writer and reader matched.
            output.PutEnum8(AttackType);
            output.PutBool(IsChangeAmmor);
            output.PutEnum8(ChangeAmmorType);
            output.PutS32(SkillId);
        }

        /// <summary>
        /// Every field is overwritten from the stream. The stream must be positioned at data
        /// produced by WriteExternal of this same class, because nothing here checks the length or
        /// validates the values.
        /// </summary>
        public void ReadExternal(IInputStream input)
        {
            HealthPoint = input.GetS32();
            HealthPoint_Pct = input.GetS32();
            NormalAttack = input.GetS32();
            NormalAttack_Pct = input.GetS32();
            NormalDefense = input.GetS32();
            NormalDefense_Pct = input.GetS32();
            BreakDef = input.GetS32();
            BreakDef_Pct = input.GetS32();
            Critical = input.GetS32();
            Critical_Pct = input.GetS32();
            Ductility = input.GetS32();
            Ductility_Pct = input.GetS32();
            AddDam = input.GetS32();
            AddDam_Pct = input.GetS32();
            MinDam = input.GetS32();
            MinDam_Pct = input.GetS32();
            Hit = input.GetS32();
            Hit_Pct = input.GetS32();
            Dodge = input.GetS32();
            Dodge_Pct = input.GetS32();
            NormalVampirismPct = input.GetS32();
            NormalVampirismPct_Pct = input.GetS32();
            IncDamPct = input.GetS32();
            IncDamPct_Pct = input.GetS32();
            DecDamPct = input.GetS32();
            DecDamPct_Pct = input.GetS32();
            BreakDefPct = input.GetS32();
            BreakDefPct_Pct = input.GetS32();
            CritPct = input.GetS32();
            CritPct_Pct = input.GetS32();
            DecritPct = input.GetS32();
            DecritPct_Pct = input.GetS32();
            HitPct = input.GetS32();
            HitPct_Pct = input.GetS32();
            DodgePct = input.GetS32();
            DodgePct_Pct = input.GetS32();
            MoveSpeed = input.GetS32();
            MoveSpeed_Pct = input.GetS32();

            AddHP_Attack = input.GetS32();
            AddHP_Hit = input.GetS32();
            IronMaidenNormal = input.GetF32();
            DamageShield = input.GetS32();
            DamageShield_Pct = input.GetS32();
            DamageShield_HitCount = input.GetS32();
            IsStoic = input.GetBool();
            IsInvincible = input.GetBool();
            IsMovementImpairing = input.GetBool();
            // GetEnum8<HerosAttackType> mirrors the PutEnum8 call in WriteExternal. Changing only
            // one side would desynchronise everything read after it.
            AttackType = input.GetEnum8<HerosAttackType>();
            IsChangeAmmor = input.GetBool();
            ChangeAmmorType = input.GetEnum8<HerosAmmorType>();
            SkillId = input.GetS32();
        }
    }
}
