/*
 * Starts and ends the newbie gate. On message 4629 it keeps a copy of the EnterNewbieGateNotify
 * and builds a BattleNewbieGate for its scene and profession. It hands that battle to BattleSystem
 * and loads the Stage scene. FinishNewbie, called from the battle's Result, sends
 * FinishNewbieGateRequest.
 */
using Talnenia.Net;

public class NewbieGateSystem : GameSystemBase
{
    private EnterNewbieGateNotify mEnterNewbieGateNotify  = null;

    public NewbieGateSystem()
    {

	}
	
	//@描述 当进入场景
	public override void HandleOnEnterScene(SceneManager sender)
	{
		ESCENE EnteringScene = sender.EnteringScene;
	}
	
	//@描述 当离开场景
	public override void HandleOnLeaveScene(SceneManager sender)
	{
		ESCENE LeavingScene = sender.LeavingScene;
	}
	
	//@描述 消息接收
	protected override void HandleOnRecvData(Protocol protocol)
	{		
		int id = protocol.MessageId();
		switch( id ) 
		{
		case 4629:
			{
				HandleCharacterParaNotify(protocol);
			} break;
		}
	}
	
	protected override void Dispose()
	{		
		base.Dispose();
	}

    void HandleCharacterParaNotify(Protocol protocol)
    {
        mEnterNewbieGateNotify = SerializeHelper.Clone(protocol as EnterNewbieGateNotify);
        EnterNewbie();
    }

    private void EnterNewbie()
    {
        BattleInit init = new BattleNewbieGate(mEnterNewbieGateNotify.sceneid, 1);
        // The template id must be picked from prof before LoadTemplate, which runs with attribute
        // and trigger cleared.
        init.GetTemplateId(mEnterNewbieGateNotify.prof);
        init.attribute = null;
        init.trigger = null;
        init.LoadTemplate();
		
		GameSystem.GetGameSystem<BattleSystem>().battleInit = init;
        GameLogic.LoadScene(ESCENE.Stage, ESCENE.Stage.ToString(), init.LoadSceneData.FileName, false);
    }

    public void FinishNewbie() 
    {
        Debuger.Log("NewbieGateSystem.FinishNewbie");
        FinishNewbieGateRequest req = new FinishNewbieGateRequest();
        NetModule.SendProtocol(req);
    }
}
