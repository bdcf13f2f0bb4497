// Stand-in for the battle engine's events that the client shows (CommonAI.Zone); not the engine.
using System;
using System.Collections.Generic;
using CommonLang.IO;
using CommonLang.IO.Attribute;

namespace CommonAI.ZoneClient
{
    /// <summary>An event about the whole zone (effects, scripts, music).</summary>
    public abstract partial class ZoneEvent : CommonAI.Zone.Event
    {
    }

    /// <summary>Plays an effect at a point.</summary>
    [MessageType(0x7B0301)]
    public partial class AddEffectEvent : ZoneEvent
    {
        public CommonAI.Zone.LaunchEffect effect;
        public float x;
        public float y;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutBool(effect != null);
            if (effect != null)
            {
                effect.WriteExternal(output);
            }
            output.PutF32(x);
            output.PutF32(y);
        }
        public override void ReadExternal(IInputStream input)
        {
            effect = null;
            if (input.GetBool())
            {
                effect = new CommonAI.Zone.LaunchEffect();
                effect.ReadExternal(input);
            }
            x = input.GetF32();
            y = input.GetF32();
        }
    }

    /// <summary>Runs a client script file.</summary>
    [MessageType(0x7B0302)]
    public partial class DoScriptEvent : ZoneEvent
    {
        public string ScriptFileName;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutUTF(ScriptFileName);
        }
        public override void ReadExternal(IInputStream input)
        {
            ScriptFileName = input.GetUTF();
        }
    }

    /// <summary>Changes the background music.</summary>
    [MessageType(0x7B0303)]
    public partial class ChangeBGMEvent : ZoneEvent
    {
        public string FileName;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutUTF(FileName);
        }
        public override void ReadExternal(IInputStream input)
        {
            FileName = input.GetUTF();
        }
    }
}

namespace CommonAI.Zone
{
    /// <summary>Who a chat message goes to.</summary>
    public enum ChatMessageType : byte
    {
        All = 0,
        CT_REGION,
        CT_CURSENE,
        CT_NINE,
        CT_FRIEND,
        CT_GUILD,
        CT_CONFIDENTIAL,
    }

    /// <summary>A command line for the client ("method@a,b,c").</summary>
    [MessageType(0x7B0304)]
    public partial class ScriptCommandEvent : CommonAI.ZoneClient.ZoneEvent
    {
        public string message;
        public ScriptCommandEvent()
        {
        }
        public override void WriteExternal(IOutputStream output)
        {
            output.PutUTF(message);
        }
        public override void ReadExternal(IInputStream input)
        {
            message = input.GetUTF();
        }
    }

    /// <summary>A chat line.</summary>
    [MessageType(0x7B0305)]
    public partial class ChatEvent : Event
    {
        public ChatMessageType To;
        public string Message;
        public string FromPlayerUUID;
        public string ToPlayerUUID;
        public ChatEvent()
        {
        }
        public override void WriteExternal(IOutputStream output)
        {
            output.PutU8((byte)To);
            output.PutUTF(Message);
            output.PutUTF(FromPlayerUUID);
            output.PutUTF(ToPlayerUUID);
        }
        public override void ReadExternal(IInputStream input)
        {
            To = (ChatMessageType)input.GetU8();
            Message = input.GetUTF();
            FromPlayerUUID = input.GetUTF();
            ToPlayerUUID = input.GetUTF();
        }
    }

    #region client-only events (camera, time, talk)

    /// <summary>An event only the client acts on (camera, time scale, talks).</summary>
    public abstract partial class ClientEvent : Event
    {
    }

    /// <summary>Several client events run in order.</summary>
    [MessageType(0x7B0401)]
    public partial class ClientEventQueue : ClientEvent
    {
        public List<ClientEvent> EventQueue = new List<ClientEvent>();
        public override void WriteExternal(IOutputStream output)
        {
            output.PutExtList(EventQueue);
        }
        public override void ReadExternal(IInputStream input)
        {
            EventQueue = input.GetList(() => (ClientEvent)input.GetExtAny());
        }
    }

    [MessageType(0x7B0402)]
    public partial class LookAtEvent : ClientEvent
    {
        /// <summary>Name of the unit to look at; empty to look at (x, y).</summary>
        public string target;
        public float x;
        public float y;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutUTF(target);
            output.PutF32(x);
            output.PutF32(y);
        }
        public override void ReadExternal(IInputStream input)
        {
            target = input.GetUTF();
            x = input.GetF32();
            y = input.GetF32();
        }
    }

    [MessageType(0x7B0403)]
    public partial class ChangeTimeScaleEvent : ClientEvent
    {
        /// <summary>Time scale in percent (100 is normal).</summary>
        public float TimeScalePct = 100;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutF32(TimeScalePct);
        }
        public override void ReadExternal(IInputStream input)
        {
            TimeScalePct = input.GetF32();
        }
    }

    [MessageType(0x7B0404)]
    public partial class GamePauseEvent : ClientEvent
    {
    }

    [MessageType(0x7B0405)]
    public partial class GameResumeEvent : ClientEvent
    {
    }

    [MessageType(0x7B0406)]
    public partial class CameraMoveToEvent : ClientEvent
    {
        public float x;
        public float y;
        public int TimeMS;
        public float MoveSpeedSec;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutF32(x);
            output.PutF32(y);
            output.PutS32(TimeMS);
            output.PutF32(MoveSpeedSec);
        }
        public override void ReadExternal(IInputStream input)
        {
            x = input.GetF32();
            y = input.GetF32();
            TimeMS = input.GetS32();
            MoveSpeedSec = input.GetF32();
        }
    }

    [MessageType(0x7B0407)]
    public partial class CameraHoldEvent : ClientEvent
    {
        public float x;
        public float y;
        public int TimeMS;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutF32(x);
            output.PutF32(y);
            output.PutS32(TimeMS);
        }
        public override void ReadExternal(IInputStream input)
        {
            x = input.GetF32();
            y = input.GetF32();
            TimeMS = input.GetS32();
        }
    }

    [MessageType(0x7B0408)]
    public partial class CameraFocusUnitEvent : ClientEvent
    {
        public int ObjectID;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutS32(ObjectID);
        }
        public override void ReadExternal(IInputStream input)
        {
            ObjectID = input.GetS32();
        }
    }

    [MessageType(0x7B0409)]
    public partial class CameraZoomToEvent : ClientEvent
    {
        public float ZoomDistance;
        public float ZoomSpeedSec;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutF32(ZoomDistance);
            output.PutF32(ZoomSpeedSec);
        }
        public override void ReadExternal(IInputStream input)
        {
            ZoomDistance = input.GetF32();
            ZoomSpeedSec = input.GetF32();
        }
    }

    [MessageType(0x7B040A)]
    public partial class CameraRotateToEvent : ClientEvent
    {
        public float RotateAngle;
        public float RotateSpeedSec;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutF32(RotateAngle);
            output.PutF32(RotateSpeedSec);
        }
        public override void ReadExternal(IInputStream input)
        {
            RotateAngle = input.GetF32();
            RotateSpeedSec = input.GetF32();
        }
    }

    [MessageType(0x7B040B)]
    public partial class CameraResetEvent : ClientEvent
    {
    }

    /// <summary>Speech bubbles over units, one after the other.</summary>
    [MessageType(0x7B040C)]
    public partial class BubbleTalkEvent : ClientEvent
    {
        public partial class TalkInfo
        {
            /// <summary>Object id of the unit that talks.</summary>
            public int TalkUnit;
            public string TalkContent;
            public int TalkDelayTimeMS;
            public int TalkKeepTimeMS;
        }

        public bool PauseBattle;
        public List<TalkInfo> TalkInfos = new List<TalkInfo>();

        public override void WriteExternal(IOutputStream output)
        {
            output.PutBool(PauseBattle);
            output.PutS32(TalkInfos.Count);
            foreach (TalkInfo t in TalkInfos)
            {
                output.PutS32(t.TalkUnit);
                output.PutUTF(t.TalkContent);
                output.PutS32(t.TalkDelayTimeMS);
                output.PutS32(t.TalkKeepTimeMS);
            }
        }
        public override void ReadExternal(IInputStream input)
        {
            PauseBattle = input.GetBool();
            TalkInfos = new List<TalkInfo>();
            int n = input.GetS32();
            for (int i = 0; i < n; i++)
            {
                TalkInfo t = new TalkInfo();
                t.TalkUnit = input.GetS32();
                t.TalkContent = input.GetUTF();
                t.TalkDelayTimeMS = input.GetS32();
                t.TalkKeepTimeMS = input.GetS32();
                TalkInfos.Add(t);
            }
        }
    }

    #endregion

    #region unit events the client shows

    /// <summary>The unit selects another unit.</summary>
    [MessageType(0x7B0501)]
    public partial class UnitFocuseEvent : ObjectEvent
    {
        public int targetUnitID;
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(targetUnitID);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            targetUnitID = input.GetS32();
        }
    }

    /// <summary>The unit picked up an item lying in the zone.</summary>
    [MessageType(0x7B0502)]
    public partial class UnitGotInstanceItemEvent : ObjectEvent
    {
        public int ItemObjectID;
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(ItemObjectID);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            ItemObjectID = input.GetS32();
        }
    }

    /// <summary>The unit starts picking an object up; it takes PickTimeMS.</summary>
    [MessageType(0x7B0503)]
    public partial class UnitStartPickObjectEvent : ObjectEvent
    {
        public int PickObjectID;
        public int PickTimeMS;
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(PickObjectID);
            output.PutS32(PickTimeMS);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            PickObjectID = input.GetS32();
            PickTimeMS = input.GetS32();
        }
    }

    [MessageType(0x7B0504)]
    public partial class UnitStopPickObjectEvent : ObjectEvent
    {
    }

    /// <summary>An effect plays on the unit.</summary>
    [MessageType(0x7B0505)]
    public partial class UnitEffectEvent : ObjectEvent
    {
        public LaunchEffect effect;
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutBool(effect != null);
            if (effect != null)
            {
                effect.WriteExternal(output);
            }
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            effect = null;
            if (input.GetBool())
            {
                effect = new LaunchEffect();
                effect.ReadExternal(input);
            }
        }
    }

    /// <summary>The unit is hurt: how it reels (action, time, knocked down, flying).</summary>
    [MessageType(0x7B0506)]
    public partial class UnitDamageEvent : ObjectEvent
    {
        public string DamageActionName;
        public int DamageTimeMS;
        public bool HasFly;
        public bool HasKnockDown;
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutUTF(DamageActionName);
            output.PutS32(DamageTimeMS);
            output.PutBool(HasFly);
            output.PutBool(HasKnockDown);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            DamageActionName = input.GetUTF();
            DamageTimeMS = input.GetS32();
            HasFly = input.GetBool();
            HasKnockDown = input.GetBool();
        }
    }

    /// <summary>The unit plays an action by name.</summary>
    [MessageType(0x7B0507)]
    public partial class UnitDoActionEvent : ObjectEvent
    {
        public string ActionName;
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutUTF(ActionName);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            ActionName = input.GetUTF();
        }
    }

    #endregion
}
