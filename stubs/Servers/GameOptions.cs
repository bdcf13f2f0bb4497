// Stand-in for the game server's kept client options (OptionsUpdate); not the real server.
namespace Servers
{
    public partial class Role
    {
        /// <summary>Whether the role sees other players in the city (the settings' "show other players").</summary>
        public byte SyncPlayers = 1;
    }

    public partial class GameSession
    {
        /// <summary>Keeps the "show other players" option the settings saved; the reply's message is empty on success.</summary>
        [Request("OptionsUpdate")]
        private void OptionsUpdate(Frame f, FieldReader r)
        {
            Role.SyncPlayers = r.Byte();
            Reply(f, 0, new FieldWriter().Message(0));
        }
    }
}
