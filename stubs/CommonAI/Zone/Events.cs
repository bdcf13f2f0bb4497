// Stand-in for the battle engine's zone messages and events (CommonAI.Zone); not the engine.
using System;
using System.Collections.Generic;
using CommonLang.IO;
using CommonLang.IO.Attribute;

namespace CommonAI.Zone
{
    /// <summary>Marker: a message that must not be dropped.</summary>
    public partial interface KeyMessage
    {
    }

    /// <summary>A request sent to the zone.</summary>
    public abstract partial class Action : IExternalizable
    {
        public virtual void WriteExternal(IOutputStream output)
        {
        }
        public virtual void ReadExternal(IInputStream input)
        {
        }
    }

    /// <summary>A request about one unit.</summary>
    public abstract partial class ObjectAction : Action
    {
        public int object_id;
        public ObjectAction()
        {
        }
        public ObjectAction(int object_id)
        {
            this.object_id = object_id;
        }
        public override void WriteExternal(IOutputStream output)
        {
            output.PutS32(object_id);
        }
        public override void ReadExternal(IInputStream input)
        {
            object_id = input.GetS32();
        }
    }

    /// <summary>Something the zone tells its clients.</summary>
    public abstract partial class Event : IExternalizable
    {
        public virtual void WriteExternal(IOutputStream output)
        {
        }
        public virtual void ReadExternal(IInputStream input)
        {
        }
    }

    /// <summary>An event about one unit.</summary>
    public abstract partial class ObjectEvent : Event
    {
        public int object_id;
        public ObjectEvent()
        {
        }
        public ObjectEvent(int object_id)
        {
            this.object_id = object_id;
        }
        public int ObjectID
        {
            get { return object_id; }
        }
        public override void WriteExternal(IOutputStream output)
        {
            output.PutS32(object_id);
        }
        public override void ReadExternal(IInputStream input)
        {
            object_id = input.GetS32();
        }
    }

    /// <summary>An event sent only to the player that owns the unit.</summary>
    public abstract partial class PlayerEvent : ObjectEvent
    {
        public PlayerEvent()
        {
        }
        public PlayerEvent(int object_id) : base(object_id)
        {
        }
    }

    [MessageType(0x7A0001)]
    public partial class AddUnitEvent : ObjectEvent
    {
        public int UnitTemplateID;
        public string Name;
        public byte Force;
        public float X;
        public float Y;
        public AddUnitEvent()
        {
        }
        public AddUnitEvent(int object_id, int template_id, string name, byte force, float x, float y) : base(object_id)
        {
            UnitTemplateID = template_id;
            Name = name;
            Force = force;
            X = x;
            Y = y;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(UnitTemplateID);
            output.PutUTF(Name);
            output.PutU8(Force);
            output.PutF32(X);
            output.PutF32(Y);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            UnitTemplateID = input.GetS32();
            Name = input.GetUTF();
            Force = input.GetU8();
            X = input.GetF32();
            Y = input.GetF32();
        }
    }

    [MessageType(0x7A0002)]
    public partial class UnitHitEvent : ObjectEvent
    {
        public int senderId;
        public int hp;
        public bool isCritical;
        public bool isDead;
        /// <summary>Effect the hit shows on the unit (helper aiclient: the client plays it).</summary>
        public LaunchEffect effect;
        public UnitHitEvent()
        {
        }
        public UnitHitEvent(int object_id, int sender, int damage, bool critical, bool dead) : base(object_id)
        {
            senderId = sender;
            hp = damage;
            isCritical = critical;
            isDead = dead;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(senderId);
            output.PutS32(hp);
            output.PutBool(isCritical);
            output.PutBool(isDead);
            output.PutBool(effect != null);
            if (effect != null)
            {
                effect.WriteExternal(output);
            }
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            senderId = input.GetS32();
            hp = input.GetS32();
            isCritical = input.GetBool();
            isDead = input.GetBool();
            effect = null;
            if (input.GetBool())
            {
                effect = new LaunchEffect();
                effect.ReadExternal(input);
            }
        }
    }

    [MessageType(0x7A0003)]
    public partial class UnitDeadEvent : ObjectEvent
    {
        public int killer_id;
        public bool Crushed;
        public UnitDeadEvent()
        {
        }
        public UnitDeadEvent(int object_id, int killer) : base(object_id)
        {
            killer_id = killer;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(killer_id);
            output.PutBool(Crushed);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            killer_id = input.GetS32();
            Crushed = input.GetBool();
        }
    }

    [MessageType(0x7A0004)]
    public partial class UnitLaunchSkillEvent : ObjectEvent
    {
        public int skill_id;
        public int action_index;
        public float action_speed = 1;
        public int[] action_time_array;
        public UnitLaunchSkillEvent()
        {
        }
        public UnitLaunchSkillEvent(int object_id, SkillTemplate skill) : base(object_id)
        {
            skill_id = skill.ID;
            action_time_array = skill.ActionQueueTimeArray;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(skill_id);
            output.PutS32(action_index);
            output.PutF32(action_speed);
            output.PutArray(action_time_array, output.PutS32);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            skill_id = input.GetS32();
            action_index = input.GetS32();
            action_speed = input.GetF32();
            action_time_array = input.GetArray(input.GetS32);
        }
    }

    [MessageType(0x7A0005)]
    public partial class UnitFieldChangedEvent : ObjectEvent
    {
        public int CurrentHP;
        public int MaxHP;
        public int CurrentMP;
        public int MaxMP;
        public UnitFieldChangedEvent()
        {
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(CurrentHP);
            output.PutS32(MaxHP);
            output.PutS32(CurrentMP);
            output.PutS32(MaxMP);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            CurrentHP = input.GetS32();
            MaxHP = input.GetS32();
            CurrentMP = input.GetS32();
            MaxMP = input.GetS32();
        }
    }

    [MessageType(0x7A0006)]
    public partial class UnitLaunchBuffEvent : ObjectEvent
    {
        public int buffTemplateID;
        public int buffTimeMS;
        public int overlayLevel;
        public bool IsOverlayLevel;
        public UnitLaunchBuffEvent()
        {
        }
        public UnitLaunchBuffEvent(int object_id, int buff, int time, int level) : base(object_id)
        {
            buffTemplateID = buff;
            buffTimeMS = time;
            overlayLevel = level;
            IsOverlayLevel = level > 0;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(buffTemplateID);
            output.PutS32(buffTimeMS);
            output.PutS32(overlayLevel);
            output.PutBool(IsOverlayLevel);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            buffTemplateID = input.GetS32();
            buffTimeMS = input.GetS32();
            overlayLevel = input.GetS32();
            IsOverlayLevel = input.GetBool();
        }
    }

    [MessageType(0x7A0007)]
    public partial class UnitStopBuffEvent : ObjectEvent
    {
        public int buffTemplateID;
        public UnitStopBuffEvent()
        {
        }
        public UnitStopBuffEvent(int object_id, int buff) : base(object_id)
        {
            buffTemplateID = buff;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(buffTemplateID);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            buffTemplateID = input.GetS32();
        }
    }

    [MessageType(0x7A0008)]
    public partial class UnitUseItemEvent : ObjectEvent
    {
        public int ItemTemplateID;
        public UnitUseItemEvent()
        {
        }
        public UnitUseItemEvent(int object_id, int item) : base(object_id)
        {
            ItemTemplateID = item;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(ItemTemplateID);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            ItemTemplateID = input.GetS32();
        }
    }

    [MessageType(0x7A0009)]
    public partial class UnitRebirthEvent : ObjectEvent
    {
        public UnitRebirthEvent()
        {
        }
        public UnitRebirthEvent(int object_id) : base(object_id)
        {
        }
    }
}
