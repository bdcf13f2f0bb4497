/*
 * Exercises the plug-in's rules for buffs, items, skills and spells by acting on units in a fresh
 * scene 1 and reading back health, mana, speed, attack and buff lists. Most units come from Hero,
 * built on template 10100001, whose attack with no buffs is 1000. The buff and cleansing tests
 * compare against that figure. Attack is read through HerosBattle.Virtual, so the values checked
 * are the ones the plug-in reports.
 */
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.ZoneEditor;
using HerosCommon.Plugins;
using HerosCommon.Plugins.Skills;
using Xunit;

namespace Talnenia.Tests.Heros
{
    /// <summary>Buff, item, skill and spell rules of the plug-in, as the engine asks for them.</summary>
    [Collection("Heros")]
    public class HerosRulesTests
    {
        private EditorScene mZone = HerosBattle.NewScene(1);

        /// <summary>
        /// Each given id is appended to the template data's skill list as a SkillRef, and the hero
        /// goes on force 0. With no ids, it returns the plain template unit.
        /// </summary>
        private InstanceUnit Hero(params int[] skills)
        {
            UnitInfo info = HerosBattle.Unit(10100001, null);
            foreach (int s in skills)
            {
                UnitInfo.SkillRef r = new UnitInfo.SkillRef();
                r.SkillID = s;
                info.Skills.Add(r);
            }
            return HerosBattle.Add(mZone, info, 0);
        }

        [Fact]
        public void BuffStacksAddTheirStatsAndAllGoWhenItRunsOut()
        {
            InstanceUnit u = Hero();

            u.AddBuff(1);
            u.AddBuff(1);
            // Two stacks raise attack from 1000 to 1100. After 5000 ms the buff runs out, every
            // stack goes at once, and attack drops back to 1000.
            int stacked = HerosBattle.Virtual(u).GetAttackValue();
            mZone.Update(5000);

            Assert.Empty(u.Buffs);
            Assert.Equal(1100, stacked);
            Assert.Equal(1000, HerosBattle.Virtual(u).GetAttackValue());
        }

        [Fact]
        public void SlowBuffLowersMoveSpeedByItsShareOfTheBase()
        {
            InstanceUnit u = Hero();

            u.AddBuff(4);
            float slowed = u.MoveSpeedSEC;
            // Removing the buff must restore the full 5 units per second checked below.
            u.removeBuff(4, "test");

            // -1 of base 5 is -20 %.
            Assert.Equal(4f, slowed, 3);
            Assert.Equal(5f, u.MoveSpeedSEC, 3);
        }

        [Fact]
        public void ArmourChangeBuffMakesTheUnitTakeBuildingDamage()
        {
            InstanceUnit a = Hero();
            InstanceUnit d = Hero();
            // Buff 7 on the defender makes a plain skill 1 hit take exactly the fixed building
            // damage from HerosConfig.
            d.AddBuff(7);
            int hp = d.CurrentHP;

            a.LaunchSkill(1, d);

            Assert.Equal(HerosConfig.Instance.BATTLE_PLAYER_HIT_BUILDING_FIXED_DAMAGE, hp - d.CurrentHP);
        }

        [Fact]
        public void StunImmuneBossRefusesStunAndSlow()
        {
            InstanceUnit a = Hero(2);
            InstanceUnit boss = HerosBattle.Add(mZone, HerosBattle.Unit(5001, null), 1);
            InstanceUnit wolf = HerosBattle.Add(mZone, HerosBattle.Unit(2001, null), 1);

            // Both skills are launched before any check. The boss must stay unstunned and refuse
            // slow buff 4, yet still accept buff 1, so it refuses only certain buffs.
            a.LaunchSkill(2, boss);
            a.LaunchSkill(1, wolf);

            Assert.Null(boss.AddBuff(4, a));
            Assert.False(boss.IsStun);
            Assert.NotNull(boss.AddBuff(1, a));
            // Unlike the boss, the wolf accepts stun buff 2 and is stunned by it.
            Assert.NotNull(wolf.AddBuff(2, a));
            Assert.True(wolf.IsStun);
        }

        [Fact]
        public void PotionHealsAndAddsItsBuff()
        {
            // Two of salve 1 go into inventory slot 0. Taking 500 HP first leaves room for the
            // heal to show.
            InstanceUnit u = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d => { d.SalveId = 1; d.SalveCount = 2; }), 0);
            u.ReduceHP(500, u);

            Assert.True(u.UseInventoryItem(0));

            Assert.Equal(600, u.CurrentHP);
            Assert.NotNull(u.GetBuffByID(1));
            // Using the item spends one of the two salves.
            Assert.Equal(1, u.Inventory[0].Count);
        }

        [Fact]
        public void ElixirHealsAPercentOfMaxHPAndGivesMana()
        {
            InstanceUnit u = Hero();
            // After 900 damage, the elixir must bring HP back to 600 and add 20 mana.
            u.ReduceHP(900, u);

            u.UseItem(HerosBattle.Templates.Templates.getItem(2), u);

            Assert.Equal(600, u.CurrentHP);
            Assert.Equal(20, u.CurrentMP);
        }

        [Fact]
        public void CleansingSkillClearsTheBuffs()
        {
            InstanceUnit u = Hero(3);
            u.AddBuff(1);
            u.AddBuff(4);

            // Skill 3 is launched with no target.
            Assert.True(u.LaunchSkill(3, null));

            // Buffs 1 and 4 are both gone, and attack is back to the unbuffed 1000.
            Assert.Empty(u.Buffs);
            Assert.Equal(1000, HerosBattle.Virtual(u).GetAttackValue());
        }

        [Fact]
        public void RegisteredReplacementSpellIsLaunchedInstead()
        {
            InstanceUnit a = Hero();
            InstanceUnit d = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, x => x.HealthPoint = 5000), 0);
            SpellTemplate harmless = HerosBattleSkill.GetSpellTemplate(20);
            (harmless.HitAttack.Properties as HerosAttackProperties).AttackRatioPrecent = 0;
            HerosBattle.Virtual(a).RegistSendSpell(harmless);

            // Launching spell 20 must use the registered template, so the 5000-HP target takes no
            // damage.
            Assert.True(a.LaunchSpell(20, d));

            // Attack and blood ratios both 0: no damage.
            Assert.Equal(5000, d.CurrentHP);
        }

        [Fact]
        public void ActiveSkillFromTheTableGetsItsLevelRatioAndDamage()
        {
            InstanceUnit u = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d =>
            {
                d.CareerSkillInfo = new HerosUnitSkillInfo();
                GameSkill gs = new GameSkill();
                gs.SkillCatgoryID = 1001;
                gs.SkillTemplateID = 1;
                gs.Level = 1;
                d.CareerSkillInfo.UnitSkills.Add(gs);
            }), 0);

            // Skill 10010 is looked up on the unit, not in the template table. The values checked
            // come from category 1001's row at Level 1.
            HerosSkillProperties p = u.getSkill(10010).Properties as HerosSkillProperties;

            // skill.csv 1001: skillPower "100,150,200", skillDamage "0,50,100", read at index Level.
            Assert.Equal(150, p.SkillRatioPrecent);
            Assert.Equal(50, p.SkillAttack);
            // The career skill leaves the base skill as template skill 1.
            Assert.Equal(1, u.BaseSkill.ID);
            // Re-initialising and then resetting the skills must keep 10010 on the unit.
            u.InitSkills(null);
            u.ResetSkills();
            Assert.NotNull(u.getSkill(10010));
        }

        [Fact]
        public void UnitWithoutCareerSkillsHasNothingToReset()
        {
            InstanceUnit u = Hero(3);

            // With no career skills, the reset still reports success and leaves extra skill 3 in
            // place.
            Assert.True(TemplateManager.Formula.TryResetSkill(u));
            Assert.NotNull(u.getSkill(3));
        }
    }
}
