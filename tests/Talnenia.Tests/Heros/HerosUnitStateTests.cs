/*
 * Checks the state VirtualUnit builds when a unit joins scene 1: quests, mana, health and speed
 * from the server data; a pet spawned for its master; and career talents that change damage or
 * skill ratios. Each unit is made by HerosBattle.Unit, whose delegate edits the data before
 * HerosBattle.Add places the unit on a force, so every setting tested is in place before the unit
 * is added. Pets are found by scanning the zone's units for InstancePet. The damage tests call the
 * formula's OnHit directly on the base skill's first key-frame attack, which gives one hit's
 * damage without launching a skill.
 */
using System.Collections.Generic;
using System.Linq;
using CommonAI.Zone;
using CommonAI.Zone.Helper;
using CommonAI.Zone.Instance;
using CommonAI.Zone.ZoneEditor;
using HerosCommon.Plugins;
using HerosCommon.Plugins.Skills;
using Xunit;

namespace Talnenia.Tests.Heros
{
    /// <summary>VirtualUnit's unit state: set up on OnInit, the pet spawned when the master goes live, career talents.</summary>
    [Collection("Heros")]
    public class HerosUnitStateTests
    {
        private EditorScene mZone = HerosBattle.NewScene(1);

        /// <summary>
        /// Builds one pet skill entry. A level of 0 marks a skill the pet does not get, as the pet
        /// test checks.
        /// </summary>
        private static PetSkillData PetSkill(int id, int level)
        {
            PetSkillData s = new PetSkillData();
            s.PetSkillID = id;
            s.PetSkillLevel = level;
            return s;
        }

        [Fact]
        public void PlayerStartsWithItsQuestsNoManaAndItsOwnHealth()
        {
            InstanceUnit u = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d =>
            {
                d.HealthPoint = 2500;
                d.MoveSpeed = 7;
                d.AcceptedQuests.Add(42);
            }), 0);

            // A unit made from template 10100001 must be an InstancePlayer. Its quest list holds
            // the accepted id as the string "42", already in progress.
            InstancePlayer p = Assert.IsType<InstancePlayer>(u);
            Assert.Equal("42", p.Quests[0].QuestID);
            Assert.Equal(QuestState.QS_PROGRESS, p.Quests[0].State);
            // Mana starts at 0, and both maximum and current health take the 2500 set in the data.
            Assert.Equal(0, u.CurrentMP);
            Assert.Equal(2500, u.MaxHP);
            Assert.Equal(2500, u.CurrentHP);
            // MoveSpeed 7 in the data reads back as 7 per second.
            Assert.Equal(7f, u.MoveSpeedSEC, 3);
        }

        [Fact]
        public void PetSpawnsWithTheMastersStatsAndItsLevelledSkills()
        {
            InstanceUnit hero = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d =>
            {
                d.NormalAttack = 1200;
                d.PetInfoData = new HerosUnitData.PetInfo();
                d.PetInfoData.PetTemplateID = 3001;
                d.PetInfoData.PetLevel = 3;
                d.PetInfoData.PetSkills.Add(PetSkill(30211001, 2));
                d.PetInfoData.PetSkills.Add(PetSkill(30211003, 1));
                d.PetInfoData.PetSkills.Add(PetSkill(30211004, 0));
            }), 0);

            // Single requires exactly one pet in the zone after the master is added.
            InstancePet pet = mZone.AllUnits.OfType<InstancePet>().Single();
            Assert.Same(hero, pet.Master);
            Assert.Equal(3001, pet.GameServerPlayerInfo.UnitTemplateID);
            // The pet's data records the hero's object id, which links it back to its master.
            Assert.Equal(hero.ID, (pet.GameServerPlayerInfo.UnitPropData as HerosPetData).MasterObjectID);
            Assert.Equal(3, pet.Level);
            // The pet's attack equals the master's NormalAttack of 1200.
            Assert.Equal(1200, HerosBattle.Virtual(pet).GetAttackValue());
            // skill.csv 30211001 "50;60;70" at level 2; 30211004 is level 0 and is left out.
            Assert.Equal(60, (pet.getSkill(30211001).Properties as HerosSkillProperties).SkillRatioPrecent);
            Assert.NotNull(pet.getSkill(30211003));
            Assert.Null(pet.getSkill(30211004));
            // Skill 30211003 at level 1 sends a buff whose NormalAttack_Pct is 12.
            Assert.Equal(12, (HerosBattle.Virtual(pet).GetSendBuff(30211003).Properties as HerosBuffProperties).NormalAttack_Pct);
        }

        [Fact]
        public void PetIsSpawnedAgainOnRebirth()
        {
            InstanceUnit hero = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d =>
            {
                d.PetInfoData = new HerosUnitData.PetInfo();
                d.PetInfoData.PetTemplateID = 3001;
                d.PetInfoData.PetLevel = 1;
            }), 0);

            // The hero is killed, reborn and updated once. That must spawn a second pet, so two
            // are counted.
            hero.ReduceHP(hero.CurrentHP, hero);
            hero.rebirth();
            mZone.Update(0);

            Assert.Equal(2, mZone.AllUnits.OfType<InstancePet>().Count());
        }

        [Fact]
        public void IceThornTalentAddsItsPercentAgainstStunnedTargets()
        {
            InstanceUnit archer = HerosBattle.Add(mZone, HerosBattle.Unit(10100002, d =>
            {
                d.CareerSkillInfo = new HerosUnitSkillInfo();
                d.CareerSkillInfo.CharacterInnate = CareerInnate.CAREER_INNATE_MSS_SY;
                GameSkill gs = new GameSkill();
                gs.SkillCatgoryID = Skill_MSS_NormalAttack.CT_MSS_SY_被_寒冰之刺_;
                gs.Level = 1;
                d.CareerSkillInfo.UnitSkills.Add(gs);
            }), 0);
            InstanceUnit free = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d => d.HealthPoint = 50000), 1);
            InstanceUnit stunned = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d => d.HealthPoint = 50000), 1);
            // Only one target gets stun buff 2. Both targets otherwise have the same template and
            // 50000 HP, so any gap in damage comes from the talent.
            stunned.AddBuff(2);

            // With this talent, the archer's base skill becomes 302030000.
            Assert.Equal(302030000, archer.BaseSkill.ID);
            AttackProp first = archer.BaseSkill.Data.ActionQueue[0].KeyFrames[0].Attack;
            int normal = TemplateManager.Formula.OnHit(archer, new CommonAI.Zone.Instance.Formula.AttackSource(first), free);
            int onStunned = TemplateManager.Formula.OnHit(archer, new CommonAI.Zone.Instance.Formula.AttackSource(first), stunned);

            // Attack 800 ± 7.5 %; skill.csv 30203021 level 1: +30 %.
            Assert.InRange(normal, 740, 860);
            // The stunned bounds are the plain range times 1.3, from 962 to 1118. The extra 1
            // covers the cast truncating a product that lands just under 1118.
            Assert.InRange(onStunned, (int)(740 * 1.3), (int)(860 * 1.3) + 1);
        }

        [Fact]
        public void RemovedUnitLosesItsTalentHooks()
        {
            InstanceUnit archer = HerosBattle.Add(mZone, HerosBattle.Unit(10100002, d =>
            {
                d.CareerSkillInfo = new HerosUnitSkillInfo();
                d.CareerSkillInfo.CharacterInnate = CareerInnate.CAREER_INNATE_MSS_SY;
                GameSkill gs = new GameSkill();
                gs.SkillCatgoryID = Skill_MSS_NormalAttack.CT_MSS_SY_被_寒冰之刺_;
                gs.Level = 1;
                d.CareerSkillInfo.UnitSkills.Add(gs);
            }), 0);
            InstanceUnit stunned = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d => d.HealthPoint = 50000), 1);
            stunned.AddBuff(2);

            // Removing the archer must also remove its talent hooks, so the hit below on a stunned
            // target gets no bonus.
            mZone.RemoveUnit(archer);
            int damage = TemplateManager.Formula.OnHit(archer, new CommonAI.Zone.Instance.Formula.AttackSource(archer.BaseSkill.Data.ActionQueue[0].KeyFrames[0].Attack), stunned);

            // This is the plain range, below the 962 minimum a bonus would give.
            Assert.InRange(damage, 740, 860);
        }

        [Fact]
        public void HarvestTalentRaisesTheLastStrikeOfTheSwordCombo()
        {
            InstanceUnit hero = HerosBattle.Add(mZone, HerosBattle.Unit(10100001, d =>
            {
                d.CareerSkillInfo = new HerosUnitSkillInfo();
                d.CareerSkillInfo.CharacterInnate = CareerInnate.CAREER_INNATE_ZJS_KJ;
                GameSkill gs = new GameSkill();
                gs.SkillCatgoryID = Skill_ZJS_NormalAttack.CT_ZJS_KJ_被_死亡收割_;
                gs.Level = 2;
                d.CareerSkillInfo.UnitSkills.Add(gs);
            }), 0);

            // This is the unit's own base skill data after the talent is applied.
            SkillTemplate combo = hero.BaseSkill.Data;

            // Template ratio 150 of the 4th action, skill.csv 30201010 level 2: +40.
            Assert.Equal(302010000, combo.ID);
            Assert.Equal(190f, (combo.ActionQueue[3].KeyFrames[0].Attack.Properties as HerosAttackProperties).AttackRatioPrecent);
            // The first action keeps its 100; only the fourth is raised.
            Assert.Equal(100f, (combo.ActionQueue[0].KeyFrames[0].Attack.Properties as HerosAttackProperties).AttackRatioPrecent);
            // The table's template still holds 150, so the +40 lands only on the unit's skill
            // data.
            Assert.Equal(150f, (HerosBattle.Templates.Templates.getSkill(302010000).ActionQueue[3].KeyFrames[0].Attack.Properties as HerosAttackProperties).AttackRatioPrecent);
        }

        [Fact]
        public void TalentWithoutATableRowIsLoggedAndSkipped()
        {
            InstanceUnit archer = HerosBattle.Add(mZone, HerosBattle.Unit(10100002, d =>
            {
                d.CareerSkillInfo = new HerosUnitSkillInfo();
                d.CareerSkillInfo.CharacterInnate = CareerInnate.CAREER_INNATE_MSS_DL;
                GameSkill gs = new GameSkill();
                gs.SkillCatgoryID = Skill_MSS_NormalAttack.CT_MSS_DL_被_鹰眼之力_;
                gs.Level = 1;
                d.CareerSkillInfo.UnitSkills.Add(gs);
            }), 0);

            // skill.csv has no row 30203014: the career build fails and the template skills stay.
            Assert.Equal(1, archer.BaseSkill.ID);
        }
    }
}
