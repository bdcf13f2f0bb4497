using System.Reflection;
using CommonAI.ZoneClient;
using Talnenia.Tests.Heros;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// Row 46: a local battle joined as BattleScene joins it once the Stage scene is up (its
    /// BattleRes started, the battle HUD panel opened and wrapped by MFUIBattleHUD, BattleMgr.Init
    /// with the Battle_PVE that BattleSystem holds), then run frame by frame as BattleScene.Update
    /// runs it. The NGUI battle panel (an art prefab) is absent, so the HUD's NGUI relays stay off.
    /// </summary>
    [Collection(JobSystems.Collection)]
    public class LocalBattleTests
    {
        private static readonly FieldInfo s_Battle = typeof(UnityBattleClient).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo s_Client = typeof(BattleMgr).GetField("mClient", BindingFlags.NonPublic | BindingFlags.Instance);

        [Fact]
        public void ActorSkillHitsTheWolfThroughThePlugin()
        {
            JobSystems.Start();
            Assert.NotNull(HerosBattle.Templates);
            // The Stage scene's camera.
            UnityEngine.GameObject cam = new UnityEngine.GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<UnityEngine.Camera>();

            Battle_PVE init = new Battle_PVE(1, 1);
            init.userId = 10100001;
            init.LoadTemplate();
            JobSystems.System<BattleSystem>().battleInit = init;
            JobSystems.System<GuildSystem>();
            BattleRes res = new BattleRes();
            res.Start();
            BattleMgr mgr = new BattleMgr();
            MFUIMgr.OpenUIPanel(537395199u);
            MFUIBattleHUD hud = new MFUIBattleHUD(mgr);
            mgr.Init(res, hud, init);
            UnityBattleClient client = (UnityBattleClient)s_Client.GetValue(mgr);
            Assert.IsType<UnityLocalBattle>(client);
            for (int i = 0; i < 20 && !client.isInit; i++)
            {
                UnityEngine.Engine.RunFrame(0.05f);
                mgr.Update();
                res.Update();
            }
            Assert.True(client.isInit);

            ZoneLayer layer = ((CommonAIClient.Client.AbstractBattle)s_Battle.GetValue(client)).Layer;
            ZoneUnit wolf = null;
            foreach (ZoneObject o in layer.Objects)
            {
                if (o is ZoneUnit && (o as ZoneUnit).Info.ID == 2001)
                {
                    wolf = (ZoneUnit)o;
                }
            }
            int full = wolf.HP;
            Assert.Equal(wolf.MaxHP, full);
            // The wolf comes at the actor; the actor's first skill (the button BattleMgr.DoSkill
            // presses) hits it, and the layer's copy of the wolf loses HP.
            for (int i = 0; i < 200 && wolf.HP == full; i++)
            {
                mgr.DoSkill(0);
                UnityEngine.Engine.RunFrame(0.05f);
                mgr.Update();
                res.Update();
            }
            Assert.InRange(wolf.HP, 0, full - 1);
        }
    }
}
