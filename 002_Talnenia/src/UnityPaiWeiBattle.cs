/*
 * Extends the local battle with a second unit. After the base layer initialization, a unit built
 * from init.InitRobot is placed at edit start region 1 as an InstanceGuard, using the name and
 * level from init.paiwei.
 */
using CommonAIClient.Client;
using CommonAI.ZoneClient;
using CommonAI.Zone.Instance;
using CommonLang.Protocol;
using HerosCommon.BattleMessage;
using HerosCommon.Plugins;
using CommonAI;
using CommonAI.Zone;
using CommonAI.ZoneServer;
using CommonAI.Zone.ZoneEditor;

public class UnityPaiWeiBattle : UnityLocalBattle
{

    public UnityPaiWeiBattle(BattleInit _init, BattleRes _res, IBattleHandler _ui)
        : base(_init, _res, _ui)
    {
    }

    protected override void OnLayerInit(ZoneLayer layer)
    {
        base.OnLayerInit(layer);

        ZoneRegion face = Zone.GetEditStartRegion(1);
        if (face != null)
        {
            UnitInfo info = init.InitRobot();
            if (info != null)
            {
                // Created with 1 as its byte argument, where the player actor uses 0. It then
                // receives the server data carried in info's HerosUnitProperties.
                InstanceUnit iu = new InstanceGuard(Zone, info, init.paiwei.unitName, (byte)1, init.paiwei.unitLevel);

                CreateUnitInfoR2B pd = new CreateUnitInfoR2B();
                HerosUnitData data = (info.Properties as HerosUnitProperties).ServerData;
                pd.UnitPropData = data;
                iu.SetGameServerPlayerInfo(pd);
                // Added at region 1's position with facing 0. Without that region, or without
                // robot info, no second unit is created.
                Zone.AddUnit(iu, face.X, face.Y, 0);

                info = null;
                data = null;
                pd = null;
            }
            face = null;
        }
    }
}
