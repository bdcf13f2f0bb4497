// Stand-in for CommonNetwork.Net.INetSession / INetSessionListener (the maker's socket library).
using System;

namespace CommonNetwork.Net
{
    /// <summary>A connection that sends and receives whole messages.</summary>
    public partial interface INetSession
    {
        bool IsConnected { get; }
        bool Send(object message);
        void Close();
    }

    /// <summary>What a session reports, on its reader thread (sent: on the sender's thread).</summary>
    public partial interface INetSessionListener
    {
        void messageReceived(INetSession session, object data);
        void messageSent(INetSession session, object data);
        void sessionOpened(INetSession session);
        void sessionClosed(INetSession session);
        void onError(INetSession session, Exception e);
    }
}
