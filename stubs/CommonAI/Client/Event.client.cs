// Stand-in for the battle engine's messages (CommonAI.Zone): the client's side, events and requests travel as messages; not the engine.
using CommonLang.Protocol;

namespace CommonAI.Zone
{
    public abstract partial class Event : IMessage
    {
        public int MessageID { get; set; }
    }

    public abstract partial class Action : IMessage
    {
        public int MessageID { get; set; }
    }
}
