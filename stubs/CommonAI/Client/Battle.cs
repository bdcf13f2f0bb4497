// Stand-in for the battle engine's client (CommonAIClient); not the engine.
using System;
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.ZoneClient;

namespace CommonAIClient.Client
{
    public abstract partial class AbstractBattle
    {
    }
    public partial class BattleLocal : AbstractBattle
    {
    }
    public partial class BattleLocalPlay : BattleLocal
    {
    }
    public partial class BattleClient : AbstractBattle
    {
    }
    public partial class BattleClientDirect : BattleClient
    {
    }
    public partial class BattleClientProxy : BattleClient
    {
    }
}
