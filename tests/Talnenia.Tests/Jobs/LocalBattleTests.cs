using System.Reflection;
using CommonAI.Zone.Instance;
using CommonAI.ZoneClient;
using CommonUI.Editor.UI;
using Talnenia.Net;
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
        private static readonly FieldInfo s_Zone = typeof(UnityLocalBattle).GetField("Zone", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo s_Actor = typeof(UnityLocalBattle).GetField("Actor", BindingFlags.NonPublic | BindingFlags.Instance);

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

        /// <summary>A local battle of a level joined as ActorSkillHitsTheWolfThroughThePlugin joins it, for the actor of a class.</summary>
        private static UnityBattleClient StartBattle(int levelId, int actor, out Battle_PVE init, out BattleMgr mgr, out BattleRes res)
        {
            JobSystems.Start();
            UnityEngine.GameObject cam = new UnityEngine.GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<UnityEngine.Camera>();
            init = new Battle_PVE(levelId, 1);
            init.userId = actor;
            init.LoadTemplate();
            JobSystems.System<BattleSystem>().battleInit = init;
            JobSystems.System<GuildSystem>();
            res = new BattleRes();
            res.Start();
            mgr = new BattleMgr();
            MFUIMgr.OpenUIPanel(537395199u);
            MFUIBattleHUD hud = new MFUIBattleHUD(mgr);
            mgr.Init(res, hud, init);
            UnityBattleClient client = (UnityBattleClient)s_Client.GetValue(mgr);
            for (int i = 0; i < 20 && !client.isInit; i++)
            {
                UnityEngine.Engine.RunFrame(0.05f);
                mgr.Update();
                res.Update();
            }
            Assert.True(client.isInit);
            return client;
        }

        /// <summary>
        /// Leaving a dungeon fight: the HUD's 'Leave' (Btn_getout) opens the battle options, whose
        /// quit button takes the dungeon type's levelQuitMode (1, a common leave); Quit sends
        /// BattlePlayerLeaveRequest, which the server answers by sending the player back to the city.
        /// </summary>
        [Fact]
        public void LeaveSendsThePlayerLeaveRequest()
        {
            StartBattle(1, 10100001, out Battle_PVE init, out BattleMgr mgr, out BattleRes res);
            MFUIBattleHUDPanel panel = (MFUIBattleHUDPanel)MFUIMgr.GetMFUI(537395199u);
            UETextButton leave = (UETextButton)panel.BattleHUDGetUI("Btn_getout");
            leave.OnTouchClick(leave);
            UETextButton quit = (UETextButton)panel.BattleHUDGetUI("Btn_tuichu");
            Assert.Equal((int)LevelTypeCsv.QuitMode.COMMOM, quit.UserTag);
            Assert.Equal("Music", ((UELabel)panel.BattleHUDGetUI("type3_01").GetUI("Txt_text")).Text);
            quit.OnTouchClick(quit);
            Assert.NotNull(JobSystems.Sent(new BattlePlayerLeaveRequest().MessageId()));
        }

        /// <summary>
        /// Revival: a ranger falls to the wolf in a dungeon level; the dungeon type's levelReliveMode
        /// "1;20100001,10" (the Wolf den's too) opens the revive panel (one revive for 10 diamonds);
        /// Revive sends BattleRebirthRequest and the server's success revives the actor.
        /// </summary>
        [Fact]
        public void FallenActorRevivesForTheCost()
        {
            UnityBattleClient client = StartBattle(1, 10100003, out Battle_PVE init, out BattleMgr mgr, out BattleRes res);
            Assert.Equal(1, init.Configs.FuHuoCount);
            MFUIBattleHUDPanel panel = (MFUIBattleHUDPanel)MFUIMgr.GetMFUI(537395199u);
            // The wolf fells the actor in the zone.
            InstanceUnit actor = (InstanceUnit)s_Actor.GetValue(client);
            InstanceUnit wolf = null;
            foreach (ZoneObject o in ((CommonAIClient.Client.AbstractBattle)s_Battle.GetValue(client)).Layer.Objects)
            {
                if (o is ZoneUnit && !(o is ZoneActor))
                {
                    wolf = ((CommonAI.Zone.ZoneEditor.EditorScene)s_Zone.GetValue(client)).getUnit(o.ObjectID);
                }
            }
            actor.ReduceHP(actor.CurrentHP, wolf);
            for (int i = 0; i < 5; i++)
            {
                UnityEngine.Engine.RunFrame(0.05f);
                mgr.Update();
                res.Update();
            }
            Assert.True(actor.IsDead);
            Assert.Equal("10", ((UELabel)panel.BattleHUDGetUI("Txt_num1")).Text);
            UETextButton revive = (UETextButton)panel.BattleHUDGetUI("Btn_fuhuo1");
            revive.OnTouchClick(revive);
            Assert.NotNull(JobSystems.Sent(new BattleRebirthRequest().MessageId()));
            JobSystems.Deliver(new BattleRebirthResponse().MessageId(), 0, delegate (FieldStream fs) { });
            Assert.False(actor.IsDead);
            Assert.Equal(actor.MaxHP, actor.CurrentHP);
        }

        /// <summary>
        /// A skill's camera animation plays on the battle's cutscene camera, which is made as a copy
        /// of the stage camera with its clips.
        /// </summary>
        [Fact]
        public void TheCutsceneCameraPlaysTheStageCamerasClip()
        {
            JobSystems.Start();
            UnityEngine.GameObject cam = new UnityEngine.GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<UnityEngine.Camera>();
            UnityEngine.AnimationClip clip = new UnityEngine.AnimationClip();
            clip.name = "cam_zoom";
            // The first stage camera is Camera.main, this one or one an earlier battle left.
            UnityEngine.Animation clips = UnityEngine.Camera.main.gameObject.AddComponent<UnityEngine.Animation>();
            clips.AddClip(clip, clip.name);
            BattleStoryCamera story = new BattleStoryCamera(null);
            try
            {
                story.PlayAnimation(clip.name);

                UnityEngine.Animation played = (UnityEngine.Animation)typeof(BattleStoryCamera).GetField("mStoryAnimation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(story);
                Assert.True(played.IsPlaying(clip.name));
            }
            finally
            {
                story.Clear();
                UnityEngine.Object.DestroyImmediate(clips);
                UnityEngine.Object.DestroyImmediate(cam);
            }
        }

        /// <summary>
        /// A knocked-down unit's sit-up is timed by the sit-up clip's length while the knock-down
        /// clip plays, so that the sit-up ends when the damage time does.
        /// </summary>
        [Fact]
        public void TheSitUpWaitReadsTheSitUpClipWhileTheKnockDownPlays()
        {
            UnityEngine.GameObject unit = new UnityEngine.GameObject("Unit");
            UnityEngine.Animation clips = unit.AddComponent<UnityEngine.Animation>();
            UnityEngine.AnimationClip fly = new UnityEngine.AnimationClip();
            fly.length = 0.5f;
            clips.AddClip(fly, "f_fly");
            UnityEngine.AnimationClip situp = new UnityEngine.AnimationClip();
            situp.length = 1.25f;
            clips.AddClip(situp, "f_situp");
            AnimationFrameMono frames = unit.AddComponent<AnimationFrameMono>();
            frames.InitAnimation(clips, "f_fly");

            Assert.Equal(1250, frames.GetFrameCount("f_situp"));
            UnityEngine.Object.DestroyImmediate(unit);
        }
    }
}
