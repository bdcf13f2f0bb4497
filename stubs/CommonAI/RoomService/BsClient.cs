// Stand-in for the battle engine's room service messages (RoomService); not the engine.
using System;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Protocol;

namespace RoomService.Net.BsClient
{
    /// <summary>Where a battle room can be reached.</summary>
    public partial class RoomInfo : IExternalizable
    {
        public int RoomID;
        /// <summary>"host:port" the client connects to.</summary>
        public string ClientConnectString;
        /// <summary>Name of the transport the room speaks (e.g. tcp).</summary>
        public string NetDriverString;

        public void WriteExternal(IOutputStream output)
        {
            output.PutS32(RoomID);
            output.PutUTF(ClientConnectString);
            output.PutUTF(NetDriverString);
        }

        public void ReadExternal(IInputStream input)
        {
            RoomID = input.GetS32();
            ClientConnectString = input.GetUTF();
            NetDriverString = input.GetUTF();
        }
    }

    /// <summary>The room service tells the battle server that a player will connect.</summary>
    [MessageType(0x7B0701)]
    public partial class PlayerWillConnectRequestR2B : IMessage
    {
        public string PlayerUUID;
        public int RoomID;
        public string Token;
        public int TokenValidTimeSec;
        /// <summary>The player's unit for the battle.</summary>
        public CommonAI.ZoneServer.CreateUnitInfoR2B Data;

        public int MessageID { get; set; }

        public void WriteExternal(IOutputStream output)
        {
            output.PutUTF(PlayerUUID);
            output.PutS32(RoomID);
            output.PutUTF(Token);
            output.PutS32(TokenValidTimeSec);
            output.PutExt(Data);
        }

        public void ReadExternal(IInputStream input)
        {
            PlayerUUID = input.GetUTF();
            RoomID = input.GetS32();
            Token = input.GetUTF();
            TokenValidTimeSec = input.GetS32();
            Data = input.GetExtAny() as CommonAI.ZoneServer.CreateUnitInfoR2B;
        }
    }

    /// <summary>The battle server's answer: the room the player goes to.</summary>
    [MessageType(0x7B0702)]
    public partial class PlayerWillConnectResponseB2R : IMessage
    {
        public string PlayerUUID;
        public RoomInfo Room;

        public int MessageID { get; set; }

        public void WriteExternal(IOutputStream output)
        {
            output.PutUTF(PlayerUUID);
            output.PutBool(Room != null);
            if (Room != null)
            {
                Room.WriteExternal(output);
            }
        }

        public void ReadExternal(IInputStream input)
        {
            PlayerUUID = input.GetUTF();
            Room = null;
            if (input.GetBool())
            {
                Room = new RoomInfo();
                Room.ReadExternal(input);
            }
        }
    }
}
