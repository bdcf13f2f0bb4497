/*
 * Lifecycle and protocol send/receive hooks for a game server; SendData and RecvData are virtual
 * so a subclass can supply the actual handling.
 */
using Talnenia.Net;

public class GameServer
{

	#region 构造函数
	public GameServer()
	{

	}

	public void Start()
	{

	}

	public void Update()
	{

	}
    public void Initialize()
	{
	
	}
    public virtual void SendData(Protocol protocol)
	{

	}

    public virtual void RecvData(Protocol protocol)
	{

	}
	public void OnDisconnect()
	{
		Protocol p = new DisconnectNotify();
	}
	#endregion

}
