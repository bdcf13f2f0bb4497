/*
 * Drives the plug-in through live zones and checks what the engine sees: game-over events, a
 * guard's tracing and health, a refused stun, and trigger starts. The class registers itself as a
 * zone listener, so a zone built with it as listener sends its events to onEventHandler, which
 * keeps only GameOverEvent instances in mOver. Units come from HerosBattle.Unit and are placed
 * with HerosBattle.Add, the hero on force 0 and enemies on force 1.
 */
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.ZoneClient;
using CommonAI.Zone.ZoneEditor;
using HerosCommon.Plugins;
using Xunit;

namespace Talnenia.Tests.Heros
{
    /// <summary>
    /// The plug-in's hooks as the engine calls them in a fight: the wolf's guard AI, the stoic buff,
    /// the unit triggers of a hit; the end of the scene when its last enemy dies.
    /// </summary>
    [Collection("Heros")]
    public class HerosEngineTests : InstanceZoneListener
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own scene and no
        /// units carry over between tests.
        /// </summary>
        private EditorScene mZone = HerosBattle.NewScene(1);
        private readonly List<GameOverEvent> mOver = new List<GameOverEvent>();

        /// <summary>
        /// Every other event is ignored, so the count in mOver is the number of times a scene
        /// ended.
        /// </summary>
        public void onEventHandler(Event e)
        {
            if (e is GameOverEvent)
            {
                mOver.Add((GameOverEvent)e);
            }
        }

        [Fact]
        public void LastWolfDownEndsTheSceneOnceForTheActorsForce()
        {
            EditorTemplates t = HerosBattle.Templates;
            // Passing this as the listener routes this scene's events into onEventHandler.
            EditorScene zone = TemplateManager.Factory.CreateEditorScene(t.Templates, this, t.LoadScene(1), null, 0);
            zone.Start();
            InstanceUnit hero = HerosBattle.Add(zone, HerosBattle.Unit(10100001, null), 0);
            InstanceUnit wolf = zone.getUnitByName("wolf_1");
            Assert.Empty(mOver);

            wolf.ReduceHP(wolf.CurrentHP, hero);
            // Both updates run before the check, so a single entry shows the end is raised once
            // and not again on the next update.
            zone.Update(0);
            zone.Update(0);

            Assert.Single(mOver);
            Assert.True(mOver[0].IsWin(hero.Force));
        }

        [Fact]
        public void HitWolfTracesItsAttackerAndStopsRegenerating()
        {
            InstanceUnit hero = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, null), 0);
            InstanceGuard wolf = (InstanceGuard)HerosBattle.Add(mZone, HerosBattle.Unit(2001, null), 1);

            Assert.True(hero.LaunchSkill(1, wolf));
            // The value is read after the hit lands. Any regeneration during the one-second update
            // that follows would raise it.
            int hp = wolf.CurrentHP;
            mZone.Update(1000);

            Assert.Same(hero, wolf.TracingTarget);
            Assert.Equal(hp, wolf.CurrentHP);
        }

        [Fact]
        public void StoicBuffKeepsTheStunOff()
        {
            InstanceUnit hero = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, null), 0);
            InstanceUnit wolf = HerosBattle.Add(mZone, HerosBattle.Unit(2001, null), 1);

            // Buff 9 goes on first. The stun buff 2 sent by the wolf must then come back null and
            // leave the hero unstunned.
            hero.AddBuff(9);

            Assert.Null(hero.AddBuff(2, wolf));
            Assert.False(hero.IsStun);
        }

        [Fact]
        public void TriggerStartsOnTheHitTargetUnlessItsTestRefuses()
        {
            UnitTriggerTemplate trigger = new UnitTriggerTemplate();
            trigger.ID = 90;
            HerosBattle.Templates.Templates.addUnitTrigger(trigger);
            UnitInfo info = HerosBattle.Unit(10100001, null);
            info.TriggerIDs = new int[] { 90 };
            InstanceUnit hero = HerosBattle.Add(mZone, info, 0);
            InstanceUnit wolf = HerosBattle.Add(mZone, HerosBattle.Unit(2001, null), 1);
            VirtualUnit started = null;
            bool allow = false;
            // Both lambdas capture started and allow, not copies of them. Setting allow later
            // changes what the test hook answers on the next launch.
            HerosBattle.Virtual(hero).RegistOnTriggerStart((u, target, t, sk) => started = target, null);
            HerosBattle.Virtual(hero).RegistTestTriggerStart((u, t, evt, source, sk) => allow, null);

            hero.LaunchSkill(1, wolf);
            Assert.Null(started);

            allow = true;
            // This cuts skill 1's cooldown so the second launch is accepted straight after the
            // first.
            hero.DecreaseAllSkillCD(1000);
            hero.LaunchSkill(1, wolf);
            Assert.Same(HerosBattle.Virtual(wolf), started);
        }
    }
}
