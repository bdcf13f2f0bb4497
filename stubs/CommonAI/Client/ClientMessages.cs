// Stand-in for the battle engine's client messages and requests (CommonAI.ZoneClient); not the engine.
using System;
using System.Collections.Generic;
using CommonAI.Zone;
using CommonLang;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Protocol;

namespace CommonAI.ZoneClient
{
    /// <summary>What a client needs to show a unit (made by InstanceUnit.GenSyncInfo).</summary>
    public partial class SyncUnitInfo : IExternalizable
    {
        public int ObjectID;
        public int TemplateID;
        public string Name;
        public byte Force;
        public int Level;
        public float X;
        public float Y;
        public float Direction;
        public int CurrentHP;
        public int MaxHP;
        public int CurrentMP;
        public int MaxMP;
        public bool IsDead;
        public int BaseSkillID;
        public int[] SkillIDs;
        /// <summary>The player's account id; empty for units that no player owns.</summary>
        public string PlayerUUID;
        /// <summary>What the game server sent for the unit, if any.</summary>
        public CommonAI.ZoneServer.CreateUnitInfoR2B PlayerInfo;

        public void WriteExternal(IOutputStream output)
        {
            output.PutS32(ObjectID);
            output.PutS32(TemplateID);
            output.PutUTF(Name);
            output.PutU8(Force);
            output.PutS32(Level);
            output.PutF32(X);
            output.PutF32(Y);
            output.PutF32(Direction);
            output.PutS32(CurrentHP);
            output.PutS32(MaxHP);
            output.PutS32(CurrentMP);
            output.PutS32(MaxMP);
            output.PutBool(IsDead);
            output.PutS32(BaseSkillID);
            output.PutArray(SkillIDs, output.PutS32);
            output.PutUTF(PlayerUUID);
        }

        public void ReadExternal(IInputStream input)
        {
            ObjectID = input.GetS32();
            TemplateID = input.GetS32();
            Name = input.GetUTF();
            Force = input.GetU8();
            Level = input.GetS32();
            X = input.GetF32();
            Y = input.GetF32();
            Direction = input.GetF32();
            CurrentHP = input.GetS32();
            MaxHP = input.GetS32();
            CurrentMP = input.GetS32();
            MaxMP = input.GetS32();
            IsDead = input.GetBool();
            BaseSkillID = input.GetS32();
            SkillIDs = input.GetArray(input.GetS32);
            PlayerUUID = input.GetUTF();
        }
    }

    /// <summary>Tells the client it entered a scene: the layer starts (LayerInit).</summary>
    [MessageType(0x7B0001)]
    public partial class ClientEnterScene : Event
    {
        public int SceneID;
        /// <summary>The scene itself when the zone runs in-process; not sent.</summary>
        public CommonAI.Zone.ZoneEditor.SceneData Scene;

        public ClientEnterScene()
        {
        }

        public ClientEnterScene(int sceneID)
        {
            SceneID = sceneID;
        }

        public override void WriteExternal(IOutputStream output)
        {
            output.PutS32(SceneID);
        }

        public override void ReadExternal(IInputStream input)
        {
            SceneID = input.GetS32();
        }
    }

    /// <summary>Tells the client which unit it controls.</summary>
    [MessageType(0x7B0002)]
    public partial class LockActorEvent : Event
    {
        /// <summary>The actor's game data (the plug-in's unit properties).</summary>
        public IUnitProperties GameServerProp;
        public SyncUnitInfo UnitData;

        public override void WriteExternal(IOutputStream output)
        {
            output.PutExt(GameServerProp as IExternalizable);
            output.PutBool(UnitData != null);
            if (UnitData != null)
            {
                UnitData.WriteExternal(output);
            }
        }

        public override void ReadExternal(IInputStream input)
        {
            GameServerProp = input.GetExtAny() as IUnitProperties;
            if (input.GetBool())
            {
                UnitData = new SyncUnitInfo();
                UnitData.ReadExternal(input);
            }
        }
    }

    /// <summary>An object left the zone.</summary>
    [MessageType(0x7B0003)]
    public partial class RemoveObjectEvent : ObjectEvent
    {
        public RemoveObjectEvent()
        {
        }
    }

    /// <summary>The battle is over; the winning force is told.</summary>
    [MessageType(0x7B0004)]
    public partial class GameOverEvent : Event
    {
        public byte WinForce;
        public string Message;

        public GameOverEvent()
        {
        }

        public bool IsWin(byte force)
        {
            return force == WinForce;
        }

        public override void WriteExternal(IOutputStream output)
        {
            output.PutU8(WinForce);
            output.PutUTF(Message);
        }

        public override void ReadExternal(IInputStream input)
        {
            WinForce = input.GetU8();
            Message = input.GetUTF();
        }
    }

    /// <summary>A request whose answer comes back as one message of a known kind.</summary>
    public partial interface IZoneRequest
    {
        bool IsResponse(IMessage msg);
    }

    #region the actor's requests

    [MessageType(0x7B0101)]
    public partial class UnitGuardAction : ObjectAction
    {
        public bool Guard;
        public UnitGuardAction()
        {
        }
        public UnitGuardAction(int objectID, bool guard) : base(objectID)
        {
            Guard = guard;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutBool(Guard);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            Guard = input.GetBool();
        }
    }

    [MessageType(0x7B0102)]
    public partial class UnitStopMoveAction : ObjectAction
    {
        public UnitStopMoveAction()
        {
        }
        public UnitStopMoveAction(int objectID) : base(objectID)
        {
        }
    }

    [MessageType(0x7B0103)]
    public partial class UnitAxisAction : ObjectAction
    {
        public float DX;
        public float DY;
        public UnitAxisAction()
        {
        }
        public UnitAxisAction(int objectID, float dx, float dy) : base(objectID)
        {
            DX = dx;
            DY = dy;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutF32(DX);
            output.PutF32(DY);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            DX = input.GetF32();
            DY = input.GetF32();
        }
    }

    [MessageType(0x7B0104)]
    public partial class UnitFaceToAction : ObjectAction
    {
        public float Direction;
        public UnitFaceToAction()
        {
        }
        public UnitFaceToAction(int objectID, float direction) : base(objectID)
        {
            Direction = direction;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutF32(Direction);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            Direction = input.GetF32();
        }
    }

    [MessageType(0x7B0105)]
    public partial class UnitPickObjectAction : ObjectAction
    {
        public int TargetObjectID;
        public UnitPickObjectAction()
        {
        }
        public UnitPickObjectAction(int objectID, int target) : base(objectID)
        {
            TargetObjectID = target;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(TargetObjectID);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            TargetObjectID = input.GetS32();
        }
    }

    [MessageType(0x7B0106)]
    public partial class UnitLaunchSkillAction : ObjectAction
    {
        public int SkillID;
        public bool AutoFocusTarget;
        public bool HasTargetPos;
        public float TargetX;
        public float TargetY;
        public UnitLaunchSkillAction()
        {
        }
        public UnitLaunchSkillAction(int objectID, int skillID, bool autoFocus) : base(objectID)
        {
            SkillID = skillID;
            AutoFocusTarget = autoFocus;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(SkillID);
            output.PutBool(AutoFocusTarget);
            output.PutBool(HasTargetPos);
            output.PutF32(TargetX);
            output.PutF32(TargetY);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            SkillID = input.GetS32();
            AutoFocusTarget = input.GetBool();
            HasTargetPos = input.GetBool();
            TargetX = input.GetF32();
            TargetY = input.GetF32();
        }
    }

    [MessageType(0x7B0107)]
    public partial class UnitUseItemAction : ObjectAction
    {
        public int SlotIndex;
        public int Count;
        public UnitUseItemAction()
        {
        }
        public UnitUseItemAction(int objectID, int slotIndex, int count) : base(objectID)
        {
            SlotIndex = slotIndex;
            Count = count;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(SlotIndex);
            output.PutS32(Count);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            SlotIndex = input.GetS32();
            Count = input.GetS32();
        }
    }

    [MessageType(0x7B0108)]
    public partial class UnitCancelBuffAction : ObjectAction
    {
        public int BuffTemplateID;
        public UnitCancelBuffAction()
        {
        }
        public UnitCancelBuffAction(int objectID, int buffTemplateID) : base(objectID)
        {
            BuffTemplateID = buffTemplateID;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(BuffTemplateID);
        }
        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            BuffTemplateID = input.GetS32();
        }
    }

    #endregion
}

namespace CommonAI.Zone
{
    /// <summary>A unit's battle record.</summary>
    public partial class UnitStatisticData : IExternalizable
    {
        public int DeadCount;
        public int KillPlayerCount;
        public int KillEnemyCount;
        public int KillNeutralityCount;
        public int KillBuildingCount;

        public void WriteExternal(IOutputStream output)
        {
            output.PutS32(DeadCount);
            output.PutS32(KillPlayerCount);
            output.PutS32(KillEnemyCount);
            output.PutS32(KillNeutralityCount);
            output.PutS32(KillBuildingCount);
        }

        public void ReadExternal(IInputStream input)
        {
            DeadCount = input.GetS32();
            KillPlayerCount = input.GetS32();
            KillEnemyCount = input.GetS32();
            KillNeutralityCount = input.GetS32();
            KillBuildingCount = input.GetS32();
        }
    }

    /// <summary>Asks for the battle records of some units.</summary>
    [MessageType(0x7B0201)]
    public partial class UnitGetStatisticRequest : ObjectAction, CommonAI.ZoneClient.IZoneRequest
    {
        public int[] ObjectIDs;

        public UnitGetStatisticRequest()
        {
        }

        public UnitGetStatisticRequest(int objectID, int[] objectIDs) : base(objectID)
        {
            ObjectIDs = objectIDs;
        }

        public bool IsResponse(IMessage msg)
        {
            return msg is UnitGetStatisticResponse;
        }

        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutArray(ObjectIDs, output.PutS32);
        }

        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            ObjectIDs = input.GetArray(input.GetS32);
        }
    }

    /// <summary>The battle records asked for, by object id.</summary>
    [MessageType(0x7B0202)]
    public partial class UnitGetStatisticResponse : Event
    {
        public HashMap<int, UnitStatisticData> Statistics = new HashMap<int, UnitStatisticData>();

        public override void WriteExternal(IOutputStream output)
        {
            List<int> keys = new List<int>(Statistics.Keys);
            output.PutS32(keys.Count);
            foreach (int k in keys)
            {
                output.PutS32(k);
                Statistics.Get(k).WriteExternal(output);
            }
        }

        public override void ReadExternal(IInputStream input)
        {
            Statistics = new HashMap<int, UnitStatisticData>();
            int n = input.GetS32();
            for (int i = 0; i < n; i++)
            {
                int k = input.GetS32();
                UnitStatisticData d = new UnitStatisticData();
                d.ReadExternal(input);
                Statistics.Put(k, d);
            }
        }
    }
}
