/// <summary>
/// State of the game-server connection, set by the network callbacks and polled by the
/// connection state machine.
/// </summary>
public enum NetStatusCode
{
    /// <summary>Nothing started, or the last event has been handled.</summary>
    Null = 0,
    /// <summary>Connecting.</summary>
    Busy,
    Connected,
    /// <summary>The connect failed or the connection was lost.</summary>
    Unconnected,
    Error,
}
