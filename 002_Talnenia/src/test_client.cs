/*
 * Runs a scene locally: Start loads the scene data for sceneID, builds a BattleLocalPlay client,
 * hooks its layer events, spawns template unit 19001 at start region 0 facing the region's
 * bornface value, and sends a LockActorEvent with that unit's sync info to the client. Update
 * advances the client and zone by the frame time in milliseconds until the end flag is set. Once
 * the layer has initialised, an OnGUI button disposes the client and asks the battle system for
 * the player to leave.
 */
using UnityEngine;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonAI.Zone.Instance;
using CommonAI.ZoneClient;
using CommonAIClient.Client;
using CommonUI_Unity3D.Impl;
public class test_client : MonoBehaviour
{
    private BattleLocalPlay mClient;
    public static int sceneID = 41001076;
    private EditorScene mZone;
    private SceneData mLoadSceneData;

    private bool isStart;
    private bool isEnd;

    void Start()
    {
        mLoadSceneData = BattleTemplate.Templates.LoadScene(sceneID);

        mClient = new BattleLocalPlay(BattleTemplate.Templates, mLoadSceneData, 4);
        mZone = mClient.Zone;
        mClient.Layer.LayerInit += OnLayerInit;
        mClient.Layer.ObjectEnter += OnObjectEnter;

        //test
        float f = 0;
        ZoneRegion rg = mZone.GetEditStartRegion(0);
        if (rg != null)
        {
            if (rg.GetAttribute(AttrDefine.bornface) != null)
            {
                string tAttr = rg.GetAttribute(AttrDefine.bornface) as string;
                // f stays 0 when the attribute is not a number, because TryParse writes 0 on
                // failure.
                float.TryParse(tAttr, out f);
            }

            UnitInfo unit = BattleTemplate.Templates.Templates.getUnit(19001);
            if (unit != null)
            {
                InstanceUnit actor = (mClient.Zone as InstanceZone).AddUnit(
                         unit, string.Empty, (byte)0, 0, rg.Pos.x, rg.Pos.y, f, null);

                LockActorEvent lockActorEvent = new LockActorEvent();
                lockActorEvent.UnitData = actor.GenSyncInfo();

                mClient.onEventHandler(lockActorEvent);
            }
        }
    }

    private void Update()
    {
        if (!isEnd)
        {
            // Example: a 0.0333 s frame becomes 33 ms, because the fraction is truncated.
            int d = (int)(UnityEngine.Time.deltaTime * 1000);

            mClient.BeginUpdate(d);
        mClient.Zone.Update(d);
            mClient.Update(d);
        }
    }

    void OnGUI()
    {
        if (isStart && GUI.Button(new Rect(200, 100, 200, 200), "主城"))
        {
            // The end flag is set before disposal so that Update stops using mClient, which is set
            // to null below.
            isEnd = true;

            mLoadSceneData = null;
            mZone = null;
            mClient.Dispose();
            mClient = null;

            BattleSystem battle = GameSystem.GetGameSystem<BattleSystem>();
            battle.RequestBattlePlayerLeave();
        }
    }

    public void OnLayerInit(ZoneLayer layer)
    {
        isStart = true;
    }


    public void OnObjectEnter(ZoneLayer layer, ZoneObject obj)
    {
        // Each object entering the layer makes the actor send a guard request.
        mClient.Actor.SendUnitGuard(true);
    }

    public void Layer_MessageReceived(ZoneLayer layer, CommonLang.Protocol.IMessage msg)
    {
    }
}
