/*
 * Describes a hero unit for the zone: combat stats, auto-use potion settings, accepted quests and
 * four nested records for server identity, avatar items, career skills and the carried pet. Clone
 * builds an independent copy with new lists and cloned nested records, while CopyToPanelData
 * copies only the stat block onto an existing object. WriteExternal and ReadExternal share one
 * fixed field order, so both must change together. The nested TriggerSkill also keeps private
 * timer state, advanced by CheckStart and CheckEnd, that gates a skill by chance, active duration
 * and cooldown.
 */
using System;
using System.Collections.Generic;

using CommonLang;
using CommonLang.IO;
using CommonLang.Log;
using CommonLang.Property;
using CommonLang.IO.Attribute;

using CommonAI.Zone;
using CommonAI.Zone.Attributes;
using HerosCommon.Plugins.Skills;

namespace HerosCommon.Plugins
{
    [MessageType( 655360 )]
    public class HerosUnitData : ICloneable, IExternalizable
    {
        /// <summary>
        /// HealthPoint alone defaults to 100; every other stat and both potion fields start at 0
        /// until set, copied or read from a stream.
        /// </summary>
        [DescAttribute("生命", "基本")]
        public int HealthPoint = 100;//生命
        [DescAttribute("攻击", "基本")]
        public int NormalAttack = 0;//攻击
        [DescAttribute("防御", "基本")]
        public int NormalDefense = 0;//防御
        [DescAttribute("破防", "基本")]
        public int BreakDef = 0;//破防
        [DescAttribute("暴击", "基本")]
        public int Critical = 0;//暴击
        [DescAttribute("抗暴", "基本")]
        public int Ductility = 0;//抗暴
        [DescAttribute("最终伤害", "基本")]
        public int AddDam = 0;//最终伤害
        [DescAttribute("免伤", "基本")]
        public int MinDam = 0;//免伤
        [DescAttribute("命中", "基本")]
        public int Hit = 0;// 命中
        [DescAttribute("闪避", "基本")]
        public int Dodge = 0;//闪避
        [DescAttribute("吸血", "基本")]
        public int NormalVampirismPct = 0;//吸血
        [DescAttribute("增伤", "基本")]
        public int  IncDamPct = 0;//增伤
        [DescAttribute("减伤", "基本")]
        public int DecDamPct = 0;//减伤

        /// <summary>
        /// The percentage variants travel with the flat values above: they are copied, cloned and
        /// serialized in the same block, right after DecDamPct.
        /// </summary>
        [DescAttribute("破防百分比", "扩展")]
        public int BreakDefPct = 0;//破防百分比
        [DescAttribute("暴击百分比", "扩展")]
        public int CritPct = 0;//暴击百分比
        [DescAttribute("抗暴百分比", "扩展")]
        public int DecritPct = 0;//抗暴百分比
        [DescAttribute("命中百分比", "扩展")]
        public int HitPct = 0; //命中
        [DescAttribute("闪避百分比", "扩展")]
        public int DodgePct = 0;//闪避

        [DescAttribute("移动速度", "扩展")]
        public int MoveSpeed = 0;//移动速度
        


        [DescAttribute("血瓶Id", "血瓶相关")]
        public int SalveId = 0;//自动使用血瓶的Id
        [DescAttribute("血瓶数量", "血瓶相关")]
        public int SalveCount = 0;//自动使用血瓶数量

        /// <summary>
        /// Starts as an empty list; ReadExternal replaces it with a new list from the stream
        /// instead of filling this one, so references held to the old list stop tracking the unit.
        /// </summary>
        [DescAttribute("当前任务列表", "服务器")]
        public List<int> AcceptedQuests = new List<int>();
        /// <summary>
        /// The four nested records have no initializer and stay null until assigned, cloned or
        /// read.
        /// </summary>
        [DescAttribute("游戏服务器数据", "服务器")]
        public ServerInfo ServerInfoData;
        [DescAttribute("Avatar数据", "服务器")]
        public AvatarInfo AvatarInfoData;
        [DescAttribute("职业天赋数据", "服务器")]
        public HerosUnitSkillInfo CareerSkillInfo;
        [DescAttribute("携带宠物数据", "服务器")]
        public PetInfo PetInfoData;

        /// <summary>
        /// Copies the 19 stat fields, HealthPoint through MoveSpeed, onto ret and leaves ret's
        /// potion fields, quests and nested records as they were; ret must not be null.
        /// </summary>
        public void CopyToPanelData(HerosUnitData ret)
		{
            ret.HealthPoint = this.HealthPoint;
            ret.NormalAttack = this.NormalAttack;
            ret.NormalDefense = this.NormalDefense;
            ret.BreakDef = this.BreakDef;
            ret.Critical = this.Critical;
            ret.Ductility = this.Ductility;
            ret.AddDam = this.AddDam;
            ret.MinDam = this.MinDam;
            ret.Hit = this.Hit;
            ret.Dodge = this.Dodge;
            ret.NormalVampirismPct = this.NormalVampirismPct;
            ret.IncDamPct = this.IncDamPct;
            ret.DecDamPct = this.DecDamPct;
            ret.BreakDefPct = BreakDefPct;
            ret.CritPct = CritPct;
            ret.DecritPct = DecritPct;
            ret.HitPct = HitPct;
            ret.DodgePct = DodgePct;
            ret.MoveSpeed = MoveSpeed;
		}
        /// <summary>
        /// Value fields are copied directly, the nested records go through CUtils.TryClone, and
        /// AcceptedQuests gets a new list, so adding a quest to the clone does not change this
        /// object's list.
        /// </summary>
        public object Clone()
        {
            HerosUnitData ret = new HerosUnitData();
            ret.HealthPoint = this.HealthPoint;
            ret.NormalAttack = this.NormalAttack;
            ret.NormalDefense = this.NormalDefense;
            ret.BreakDef = this.BreakDef;
            ret.Critical = this.Critical;
            ret.Ductility = this.Ductility;
            ret.AddDam = this.AddDam;
            ret.MinDam = this.MinDam;
            ret.Hit = this.Hit;
            ret.Dodge = this.Dodge;
            ret.NormalVampirismPct = this.NormalVampirismPct;
            ret.IncDamPct = this.IncDamPct;
            ret.DecDamPct = this.DecDamPct;
            ret.BreakDefPct = BreakDefPct;
            ret.CritPct = CritPct;
            ret.DecritPct = DecritPct;
            ret.HitPct = HitPct;
            ret.DodgePct = DodgePct;
            ret.MoveSpeed = MoveSpeed;
            ret.SalveId = SalveId;
            ret.SalveCount = SalveCount;

            ret.ServerInfoData = CUtils.TryClone<ServerInfo>( this.ServerInfoData );
            ret.AvatarInfoData = CUtils.TryClone<AvatarInfo>( this.AvatarInfoData );
            ret.CareerSkillInfo = CUtils.TryClone<HerosUnitSkillInfo>( this.CareerSkillInfo );
            ret.PetInfoData = CUtils.TryClone<PetInfo>( this.PetInfoData );          

            ret.AcceptedQuests = new List<int>( this.AcceptedQuests );
            return ret;
        }

        /// <summary>
        /// Layout: 21 signed 32-bit values from HealthPoint to SalveCount, then the nested records
        /// in the order server, avatar, career skill, pet, then the quest list. ReadExternal
        /// mirrors it exactly, so a new field must go at the same position on both sides.
        /// </summary>
        public void WriteExternal( IOutputStream output )
        {
            output.PutS32( this.HealthPoint );
            output.PutS32( this.NormalAttack );
            output.PutS32( this.NormalDefense );
            output.PutS32( this.BreakDef );
            output.PutS32( this.Critical );
            output.PutS32( this.Ductility );
            output.PutS32( this.AddDam );
            output.PutS32( this.MinDam );
            output.PutS32( this.Hit );
            output.PutS32( this.Dodge );
            output.PutS32( this.NormalVampirismPct );
            output.PutS32( this.IncDamPct );
            output.PutS32( this.DecDamPct );
            output.PutS32( this.BreakDefPct );
            output.PutS32( this.CritPct );
            output.PutS32( this.DecritPct );
            output.PutS32( this.HitPct );
            output.PutS32( this.DodgePct );
            output.PutS32( this.MoveSpeed );
            output.PutS32( this.SalveId );
            output.PutS32( this.SalveCount );
            output.PutExt( this.ServerInfoData );
            output.PutExt( this.AvatarInfoData );
            output.PutExt( this.CareerSkillInfo );
            output.PutExt( this.PetInfoData );
            output.PutList( this.AcceptedQuests, output.PutS32 );
        }

        /// <summary>
        /// Must consume values in exactly the order WriteExternal produced them; any mismatch
        /// shifts every later field.
        /// </summary>
        public void ReadExternal( IInputStream input )
        {
            this.HealthPoint = input.GetS32();
            this.NormalAttack = input.GetS32();
            this.NormalDefense = input.GetS32();
            this.BreakDef = input.GetS32();
            this.Critical = input.GetS32();
            this.Ductility = input.GetS32();
            this.AddDam = input.GetS32();
            this.MinDam = input.GetS32();
            this.Hit = input.GetS32();
            this.Dodge = input.GetS32();
            this.NormalVampirismPct = input.GetS32();
            this.IncDamPct = input.GetS32();
            this.DecDamPct = input.GetS32();
            this.BreakDefPct = input.GetS32();
            this.CritPct = input.GetS32();
            this.DecritPct = input.GetS32();
            this.HitPct = input.GetS32();
            this.DodgePct = input.GetS32();
            this.MoveSpeed = input.GetS32();
            this.SalveId = input.GetS32();
            this.SalveCount = input.GetS32();
            this.ServerInfoData = input.GetExt<ServerInfo>();
            this.AvatarInfoData = input.GetExt<AvatarInfo>();
            this.CareerSkillInfo = input.GetExt<HerosUnitSkillInfo>();
            this.PetInfoData = input.GetExt<PetInfo>();
            this.AcceptedQuests = input.GetList( input.GetS32 );
        }
		
        
        /// <summary>
        /// Server-side identity of the unit; UnitProf is a byte and is written with PutU8, so only
        /// values 0 to 255 fit.
        /// </summary>
        [MessageType( 655616 )]
        public class ServerInfo : IExternalizable, ICloneable
        {
            [DescAttribute( "名字", "服务器" )]
            public string UnitName;
            [DescAttribute("等级", "服务器")]
            public int UnitLevel;
            [DescAttribute("职业", "服务器")]
            public byte UnitProf;
            [DescAttribute("游戏服ID", "服务器")]
            public int UintId;

            /// <summary>
            /// Name, level, profession byte, then UintId; ReadExternal reads them back in this same
            /// order.
            /// </summary>
            public void WriteExternal( IOutputStream output )
            {
                output.PutUTF( this.UnitName );
                output.PutS32( this.UnitLevel );
                output.PutU8( this.UnitProf );
                output.PutS32( this.UintId );
            }
            public void ReadExternal( IInputStream input )
            {
                this.UnitName = input.GetUTF();
                this.UnitLevel = input.GetS32();
                this.UnitProf = input.GetU8();
                this.UintId = input.GetS32();
            }
            /// <summary>
            /// Field-by-field copy; the name string reference is shared, and since strings cannot
            /// be modified the two objects still cannot affect each other through it.
            /// </summary>
            public object Clone()
            {
                ServerInfo ret = new ServerInfo();
                ret.UnitName = this.UnitName;
                ret.UnitLevel = this.UnitLevel;
                ret.UnitProf = this.UnitProf;
                ret.UintId = this.UintId;
                return ret;
            }
        }
        /// <summary>
        /// Item IDs for the unit's appearance, serialized as a plain list of signed 32-bit values.
        /// </summary>
        [MessageType( 655872 )]
        public class AvatarInfo : IExternalizable, ICloneable
        {
            [DescAttribute( "单位换装数据", "装备" )]
            public List<int>	AvatarItems = new List<int>();
            
            public void WriteExternal( IOutputStream output )
            {
                output.PutList(AvatarItems, output.PutS32);
            }

            public void ReadExternal( IInputStream input )
            {
                AvatarItems = input.GetList( input.GetS32 );
            }

            /// <summary>
            /// Copies the items into a new list so the clone and the original can be edited
            /// independently.
            /// </summary>
            public object Clone()
            {
                AvatarInfo ret = new AvatarInfo();
                ret.AvatarItems = new List<int>(AvatarItems);
                return ret;
            }
        }
        
        /// <summary>
        /// The first five fields are data that Clone and the stream methods carry; isStart, isCD
        /// and passtime are runtime state that neither Clone nor ReadExternal sets, so a new or
        /// cloned object starts idle.
        /// </summary>
        [MessageType( 656128 )]
        public class TriggerSkill : IExternalizable, ICloneable
        {
            [DescAttribute("触发技能_ID", "触发技能")]
            public VirtualUnit.TriggerSkillId TriggerSkill_ID;
            [DescAttribute("触发技能_几率", "触发技能")]
            public float TriggerSkill_P;
            [DescAttribute("触发技能_参数", "触发技能")]
            public float TriggerSkill_Value = 0;
            [DescAttribute("触发技能_时间", "触发技能")]
            public int	TriggerSkill_Time = 0;
            [DescAttribute("触发技能_CD", "触发技能")]
            public int TriggerSkill_CD = 0;
            public int TriggerSkill_Temp = 0;
            
            /// <summary>
            /// The enum goes out as its int value, followed by the chance and parameter floats and
            /// the duration and cooldown ints.
            /// </summary>
            public void WriteExternal( IOutputStream output )
            {
                output.PutS32( ( int )this.TriggerSkill_ID );
                output.PutF32( this.TriggerSkill_P );
                output.PutF32( this.TriggerSkill_Value );
                output.PutS32( this.TriggerSkill_Time );
                output.PutS32( this.TriggerSkill_CD );
            }

            public void ReadExternal( IInputStream input )
            {
                // An ID that is not defined in the enum is ignored and TriggerSkill_ID keeps its
                // current value, but the int has already been consumed, so the remaining four
                // fields are still read from the right position.
                int c = input.GetS32();
                if ( Enum.IsDefined(typeof(VirtualUnit.TriggerSkillId), c ) )
                {
                    TriggerSkill_ID = ( VirtualUnit.TriggerSkillId )c;
                }

                TriggerSkill_P = input.GetF32();
                TriggerSkill_Value = input.GetF32();
                TriggerSkill_Time = input.GetS32();
                TriggerSkill_CD = input.GetS32();
            }
            /// <summary>
            /// Copies the five data fields only; the timer flags, passtime and TriggerSkill_Temp
            /// start fresh in the clone.
            /// </summary>
            public object Clone()
            {
                TriggerSkill ret = new TriggerSkill();

                ret.TriggerSkill_ID = this.TriggerSkill_ID;
                ret.TriggerSkill_P = this.TriggerSkill_P;
                ret.TriggerSkill_Value = this.TriggerSkill_Value;
                ret.TriggerSkill_Time = this.TriggerSkill_Time;
                ret.TriggerSkill_CD = this.TriggerSkill_CD;
                return ret;
            }
            /// <summary>
            /// isStart marks the active period and isCD the cooldown; both are measured by the one
            /// passtime counter, which restarts at each successful CheckStart.
            /// </summary>
            bool isStart = false;
            bool isCD = false;
            int passtime = 0;
            /// <summary>
            /// Starts only when neither active nor cooling down and TriggerSkill_P is greater than
            /// ran: with P 0.3, ran 0.25 starts and ran 0.3 does not. Starting sets both flags and
            /// resets passtime.
            /// </summary>
            public bool CheckStart( float ran )
            {
                if (!isStart && !isCD && TriggerSkill_P > ran)
                {
                    isStart = true;
                    isCD = true;
                    passtime = 0;
                    return true;
                }
                return false;
            }
			/// <summary>
			/// Same as the overload above minus the chance test, so it starts whenever both timers
			/// allow it.
			/// </summary>
			public bool CheckStart()
			{
				if (!isStart && !isCD)
                {
                    isStart = true;
                    isCD = true;
                    passtime = 0;
                    return true;
                }
                return false;
			}
            /// <summary>
            /// Adds time to passtime, clears the cooldown once passtime reaches TriggerSkill_CD,
            /// and returns true once, on the call where the active period reaches
            /// TriggerSkill_Time. Example with Time 3000, CD 5000 and ticks of 1000: true on the
            /// third tick, cooldown cleared on the fifth, after which CheckStart can succeed again.
            /// If CD is shorter than Time, isStart still blocks a restart until the active period
            /// ends.
            /// </summary>
            public bool CheckEnd( int time )
            {
                passtime += time;
				if (isCD)
                {
                    if (passtime >= TriggerSkill_CD)
                    {
                        isCD = false;
                    }
                }
                if (isStart)
                {
                    if (passtime >= TriggerSkill_Time)
                    {
                        isStart = false;
                        return true;
                    }
                }
                return false;
            }

        }


		/// <summary>
		/// Pet carried by the unit: template ID, level and a list of skill records.
		/// </summary>
		[MessageType(656384)]
		public class PetInfo : IExternalizable, ICloneable
		{
			[TemplateIDAttribute(typeof(UnitInfo))]
			[DescAttribute("宠物模板ID", "宠物")]
			public int PetTemplateID;//宠物模板ID
			[DescAttribute("宠物等级", "宠物")]
			public int PetLevel;//宠物等级
			[DescAttribute("宠物技能", "宠物")]
			public List<PetSkillData> PetSkills = new List<PetSkillData>();
            /// <summary>
            /// Copies the two ints and takes the skill list from CUtils.CloneList rather than
            /// assigning PetSkills directly.
            /// </summary>
            public object Clone()
            {
                PetInfo ret = new PetInfo();
                ret.PetTemplateID = PetTemplateID;
                ret.PetLevel = PetLevel;

                ret.PetSkills = CUtils.CloneList( this.PetSkills );

                return ret;
            }
            /// <summary>
            /// Skills are written as a list of externalizable records after the two ints;
            /// ReadExternal reads them back as PetSkillData in the same order.
            /// </summary>
            public void WriteExternal( IOutputStream output )
			{
                output.PutS32(PetTemplateID);
                output.PutS32(PetLevel);
                output.PutList(PetSkills, output.PutExt);
			}
			public void ReadExternal( IInputStream input )
			{
				PetTemplateID = input.GetS32();
				PetLevel = input.GetS32();
				PetSkills = input.GetList( input.GetExt<PetSkillData> );

			}
			//可能会有二个相似技能
			public PetSkillData GetSkill( int id )
			{
				// Linear scan returning the first skill whose PetSkillID equals id, so a later
				// duplicate is never returned; null when nothing matches or the list is empty.
				for (int i = 0; i < PetSkills.Count;i++)
				{
					if (PetSkills[i].PetSkillID == id)
					{
						return PetSkills[i];
					}
				}
				return null;
			}

			public override string ToString()
			{
				// Reports only the skill count, so two pets with the same number of skills print
				// the same text.
				return string.Format("宠物: [{0}]个技能", PetSkills.Count);
			}


		}
	}
}
