// Stand-in for the battle engine's templates (CommonAI.Zone); not the engine.
using System;
using System.Collections.Generic;
using CommonLang;
using CommonLang.IO;

namespace CommonAI.Zone
{
    /// <summary>Game data the plug-in hangs on a unit template.</summary>
    public partial interface IUnitProperties
    {
        void OnInit(CommonAI.Zone.Instance.InstanceUnit owner);
    }
    /// <summary>Game data the plug-in hangs on a scene.</summary>
    public partial interface ISceneProperties
    {
        void OnInit(CommonAI.Zone.Instance.InstanceZone owner);
    }
    public partial interface IItemProperties { }
    public partial interface IAttackProperties { }
    public partial interface IBuffProperties { }
    public partial interface ISkillProperties { }
    public partial interface ISpellProperties { }
    public partial interface IUnitTriggerProperties { }
    /// <summary>Shared configuration object the factory creates.</summary>
    public partial interface ICommonConfig : IDisposable { }

    /// <summary>Clones a template's properties blob (the plug-in's types are ICloneable).</summary>
    internal static partial class TemplateClone
    {
        public static T Props<T>(T p) where T : class
        {
            return CUtils.TryClone<T>(p);
        }
        public static List<T> List<T>(List<T> l)
        {
            return l == null ? null : CUtils.CloneList<T>(l);
        }
    }

    public partial class LaunchBuff : ICloneable
    {
        public int BuffID;
        public int LaunchPercent = 100;
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>A spell launched by a key frame: how many, in what fan angle, from where.</summary>
    public partial class LaunchSpell : ICloneable
    {
        /// <summary>Where the spell starts: from the launcher during play, or at once as a fan.</summary>
        public enum PosType : byte
        {
            PInGaming,
            Direct,
        }
        public int SpellID;
        public int Count = 1;
        public float Angle;
        public PosType PType = PosType.PInGaming;
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public partial class LaunchEffect : ICloneable, IExternalizable
    {
        public string Name;
        public string SoundName;
        public string BindPartName;
        public bool BindBody;
        public float ScaleToBodySize;
        public string CameraAnimation;
        public int EarthQuakeMS;
        public float EarthQuakeXYZ;
        public object Clone()
        {
            return MemberwiseClone();
        }
        public void WriteExternal(IOutputStream output)
        {
            output.PutUTF(Name);
            output.PutUTF(SoundName);
            output.PutUTF(BindPartName);
            output.PutBool(BindBody);
            output.PutF32(ScaleToBodySize);
            output.PutUTF(CameraAnimation);
            output.PutS32(EarthQuakeMS);
            output.PutF32(EarthQuakeXYZ);
        }
        public void ReadExternal(IInputStream input)
        {
            Name = input.GetUTF();
            SoundName = input.GetUTF();
            BindPartName = input.GetUTF();
            BindBody = input.GetBool();
            ScaleToBodySize = input.GetF32();
            CameraAnimation = input.GetUTF();
            EarthQuakeMS = input.GetS32();
            EarthQuakeXYZ = input.GetF32();
        }
    }

    /// <summary>What one hit does: a flat attack, the plug-in's attack data and a buff to launch.</summary>
    public partial class AttackProp : ICloneable
    {
        public int Attack;
        public IAttackProperties Properties;
        public LaunchBuff Buff;
        public object Clone()
        {
            AttackProp a = (AttackProp)MemberwiseClone();
            a.Properties = TemplateClone.Props(Properties);
            a.Buff = TemplateClone.Props(Buff);
            return a;
        }
    }

    public partial class UnitActionData : ICloneable
    {
        public string ActionName;
        public bool IsCycAction;
        public int TotalTimeMS;
        public List<KeyFrame> KeyFrames = new List<KeyFrame>();

        public partial class KeyFrame : ICloneable
        {
            public int FrameMS;
            public AttackProp Attack;
            public object Clone()
            {
                KeyFrame k = (KeyFrame)MemberwiseClone();
                k.Attack = TemplateClone.Props(Attack);
                return k;
            }
        }
        public object Clone()
        {
            UnitActionData d = (UnitActionData)MemberwiseClone();
            d.KeyFrames = TemplateClone.List(KeyFrames);
            return d;
        }
    }

    public partial class InventoryItem : ICloneable
    {
        public int ItemTemplateID;
        public int Count;
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public partial class SkillTemplate : ICloneable
    {
        public int ID;
        public string Name;
        public ISkillProperties Properties;
        public List<UnitActionData> ActionQueue = new List<UnitActionData>();
        public float AttackRange = 1;
        public float AttackAngle;
        public float BodyScale = 1;
        public bool IsSingleAction = true;
        public int CoolDownMS;
        public int CostMP;
        public int ActionQueueTimeMS
        {
            get
            {
                int t = 0;
                foreach (UnitActionData a in ActionQueue)
                {
                    t += a.TotalTimeMS;
                }
                return t;
            }
        }
        public int[] ActionQueueTimeArray
        {
            get
            {
                int[] r = new int[ActionQueue.Count];
                for (int i = 0; i < r.Length; i++)
                {
                    r[i] = ActionQueue[i].TotalTimeMS;
                }
                return r;
            }
        }
        public object Clone()
        {
            SkillTemplate s = (SkillTemplate)MemberwiseClone();
            s.Properties = TemplateClone.Props(Properties);
            s.ActionQueue = TemplateClone.List(ActionQueue);
            return s;
        }
        public override string ToString()
        {
            return Name + "(" + ID + ")";
        }
    }

    public partial class BuffTemplate : ICloneable
    {
        public int ID;
        public string Name;
        public string IconName;
        public LaunchEffect BindingEffect;
        /// <summary>Effects by overlay level (the client shows the one of the buff's level).</summary>
        public List<LaunchEffect> OverlayBindingEffect;
        public string UnitFileName;
        public IBuffProperties Properties;
        public bool MakeStun;
        public bool MakeAvatar;
        public bool IsCancelBySelf;
        public bool IsHarmful;
        public string LockStateAction;
        public int LifeTimeMS = 1000;
        public byte MaxOverlay = 1;
        public UnitActionData.KeyFrame HitKeyFrame;
        /// <summary>Game attributes as "key=value" entries.</summary>
        public string[] Attributes = new string[0];
        public object Clone()
        {
            BuffTemplate b = (BuffTemplate)MemberwiseClone();
            b.Properties = TemplateClone.Props(Properties);
            b.HitKeyFrame = TemplateClone.Props(HitKeyFrame);
            b.Attributes = (string[])Attributes.Clone();
            return b;
        }
        public override string ToString()
        {
            return Name + "(" + ID + ")";
        }
    }

    public partial class SpellTemplate : ICloneable
    {
        public enum MotionType : byte
        {
            Straight = 1,
            // Motions the client's effects know (helper aiclient).
            FollowCaster = 4,
            LaunchToward = 5,
        }
        public int ID;
        public string Name;
        public ISpellProperties Properties;
        public int LifeTimeMS = 1000;
        public float BodySize = 0.5f;
        public float MSpeedSEC = 10;
        public MotionType MType = MotionType.Straight;
        public string FileName;
        public string FileNameSpawn;
        public string FileNameDestory;
        public AttackProp HitAttack;
        public object Clone()
        {
            SpellTemplate s = (SpellTemplate)MemberwiseClone();
            s.Properties = TemplateClone.Props(Properties);
            s.HitAttack = TemplateClone.Props(HitAttack);
            return s;
        }
    }

    public partial class ItemTemplate : ICloneable
    {
        public int ID;
        public string Name;
        public string IconName;
        public string FileName;
        public float BodySize = 0.5f;
        public bool Pickable = true;
        public IItemProperties Properties;
        public List<LaunchBuff> UseBuffs = new List<LaunchBuff>();
        public object Clone()
        {
            ItemTemplate t = (ItemTemplate)MemberwiseClone();
            t.Properties = TemplateClone.Props(Properties);
            t.UseBuffs = TemplateClone.List(UseBuffs);
            return t;
        }
    }

    public partial class UnitTriggerTemplate : ICloneable
    {
        public int ID;
        public string Name;
        public IUnitTriggerProperties Properties;
        public object Clone()
        {
            UnitTriggerTemplate t = (UnitTriggerTemplate)MemberwiseClone();
            t.Properties = TemplateClone.Props(Properties);
            return t;
        }
    }

    /// <summary>Unit trigger events (a type, so that UnitTriggers.BaseTriggerEvent resolves).</summary>
    public partial class UnitTriggers
    {
        public abstract partial class BaseTriggerEvent
        {
        }

        /// <summary>The unit's attack hits a target.</summary>
        public partial class AttackTriggerEvent : BaseTriggerEvent
        {
            public readonly CommonAI.Zone.Instance.InstanceUnit Target;
            public AttackTriggerEvent(CommonAI.Zone.Instance.InstanceUnit target)
            {
                Target = target;
            }
        }
    }

    /// <summary>A summon launched by a skill or event.</summary>
    public partial class SummonUnit
    {
        [CommonAI.Zone.Attributes.TemplateID(typeof(UnitInfo))]
        public int UnitTemplateID;
        [CommonAI.Zone.Attributes.TemplateLevel]
        public int UnitLevel;
    }

    /// <summary>A unit template.</summary>
    public partial class UnitInfo : ICloneable
    {
        public enum UnitType : byte
        {
            Player,
            Monster,
            User,
            Pet,
            Building = 5,
            Item = 6,
            // Kinds the client's battle view tells apart (helper aiclient); the first four are
            // other names of the values above.
            PLAYER = Player,
            MONSTER = Monster,
            PET = Pet,
            BUILDING = Building,
            NPC = Item + 1,
            PLAYER_HUMANKIND,
            PLAYERPET,
            ENEMYPLAYER,
            UNIT,
            UNIT_ROBOT,
            ROBOT,
            SOLDIER_CAR,
            TOWER,
            TREE,
            DOOR,
            FLAG,
            MUSHROOM,
            BULIDER,
            SKILL_OBJECT,
            TOUCHER,
        }
        public partial class SkillRef
        {
            public int SkillID;
        }
        public int ID;
        public string Name;
        public UnitType UType = UnitType.Monster;
        public IUnitProperties Properties;
        public int HealthPoint = 100;
        public int ManaPoint = 100;
        public float MoveSpeedSEC = 3;
        public float BodySize = 0.5f;
        public float BodyScale = 1;
        public float BodyHeight = 2;
        public float GuardRange = 5;
        public int SpawnTimeMS;
        public string FileName;
        public LaunchEffect SpawnEffect;
        public LaunchEffect DeadEffect;
        public LaunchEffect RemovedEffect;
        public bool IsDynamic;
        public SkillRef BaseSkillID = new SkillRef();
        public List<SkillRef> Skills = new List<SkillRef>();
        public List<InventoryItem> InventoryList = new List<InventoryItem>();
        /// <summary>The unit triggers (triggers.xml) it launches when its attacks hit.</summary>
        public int[] TriggerIDs = new int[0];
        /// <summary>Game attributes as "key=value" entries.</summary>
        public string[] Attributes = new string[0];
        public object Clone()
        {
            UnitInfo u = (UnitInfo)MemberwiseClone();
            u.Properties = TemplateClone.Props(Properties);
            u.InventoryList = TemplateClone.List(InventoryList);
            u.Skills = new List<SkillRef>(Skills);
            u.Attributes = (string[])Attributes.Clone();
            return u;
        }
        public override string ToString()
        {
            return Name + "(" + ID + ")";
        }
    }
}
