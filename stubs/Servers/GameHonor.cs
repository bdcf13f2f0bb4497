// Stand-in for the game server: the honor duel's attempts (the activity hub's honor entry); not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        /// <summary>The honor duel's entry of the activity hub (openFun.csv tab_honorBattle).</summary>
        public const int OpenFunHonorBattle = 21006;
    }

    public partial class GameSession
    {
        /// <summary>
        /// The honor duel panel's counts: the attempts its hub entry's level has left today and its daily
        /// limit (no buying: menuStatus 0).
        /// </summary>
        [Request("HonorBattleRequest")]
        private void HonorBattle(Frame f, FieldReader r)
        {
            Dictionary<string, string> act = ClientTables.Row("actLevel", "openfunId", GameServer.OpenFunHonorBattle);
            Dictionary<string, string> level = act == null ? null : ClientTables.Row("level", "levelId", act["actLevelList"].Split(',')[0]);
            Reply(f, 0, new FieldWriter().Byte((byte)Role.ModeLeft(level)).Byte((byte)Role.DailyLimit(level)).Byte(0));
        }
    }
}
