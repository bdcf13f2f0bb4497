// Stand-in for the battle engine's room service messages (RoomService); not the engine.
using System;

namespace RoomService.Net.BsClient
{
    public partial class RoomInfo
    {
    }
    public partial class PlayerWillConnectResponseB2R
    {
    }
    public partial class PlayerWillConnectRequestR2B
    {
    }
}
