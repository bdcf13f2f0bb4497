/*
 * Singleton network state whose enter, execute and exit callbacks do nothing, so the machine stays
 * in it until something else changes state.
 */
using UnityEngine;

public class ReConnectMpqDownNetMgr : State<NetworkEntity>
{
	private static ReConnectMpqDownNetMgr self;
	
	public static ReConnectMpqDownNetMgr Instance()
	{
		if(self == null)
		{
			self = new ReConnectMpqDownNetMgr();
		}
		return self;
	}
	
	protected override void Enter (NetworkEntity pe)
	{

	}
	
	protected override void Execute (NetworkEntity pe)
	{
	}
	
	protected override void Exit (NetworkEntity pe)
	{
	}
}
