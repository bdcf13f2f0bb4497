/*
 * Each test places heroes of template 10100001 in scene 1, with server data edited per test. It
 * then launches skill 1, or a spell or buff, and compares the HP lost and the queued hit events
 * with ranges worked out from the formula. Bounds multiply the expected base by 0.925 and 1.075,
 * sometimes with one point of slack for rounding. The "Heros" collection runs these one at a time
 * because the plug-in's tables are static.
 */
using System;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.Instance.Formula;
using CommonAI.Zone.ZoneEditor;
using HerosCommon.BattleMessage;
using HerosCommon.Plugins;
using Xunit;

namespace Talnenia.Tests.Heros
{
    /// <summary>
    /// HerosFormula.OnHit as the engine calls it when a skill's key frame hits a target. The warrior
    /// (10100001) attacks with 1000 and the plain slash (skill 1, ratio 100%); the damage roll varies
    /// by ±7.5%.
    /// </summary>
    [Collection("Heros")]
    public class HerosDamageTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets a fresh zone and an
        /// empty event queue.
        /// </summary>
        private EditorScene mZone = HerosBattle.NewScene(1);

        private InstanceUnit Hero(Action<HerosUnitData> edit)
        {
            return HerosBattle.Add(mZone, HerosBattle.Unit(10100001, edit), 0);
        }

        /// <summary>
        /// Returns the HP the target lost. The launch must succeed, or the measured 0 would hide a
        /// failed cast.
        /// </summary>
        private static int Hit(InstanceUnit attacker, InstanceUnit target)
        {
            int hp = target.CurrentHP;
            Assert.True(attacker.LaunchSkill(1, target));
            return hp - target.CurrentHP;
        }

        [Fact]
        public void SkillHitDealsAttackMinusDefenceAndGivesTheTargetMana()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit d = Hero(d => { d.HealthPoint = 5000; d.NormalDefense = 200; });

            int damage = Hit(a, d);

            // Base 1000 - 200 = 800; the roll gives 740 to 860.
            Assert.InRange(damage, (int)Math.Ceiling(800 * 0.925), (int)Math.Ceiling(800 * 1.075));
            UnitHitEvent hit = HerosBattle.Events<UnitHitEvent>(mZone)[0];
            Assert.Equal(damage, hit.hp);
            Assert.False(hit.isCritical);
            // ManaPer10Hp 100: ceil(damage * 100 / 10 / 5000).
            Assert.Equal((int)Math.Ceiling(damage * 100 / 10.0 / 5000), d.CurrentMP);
        }

        [Fact]
        public void PenetrationHalvesTheDefenceAt4500()
        {
            InstanceUnit a = Hero(d => d.BreakDef = 4500);
            InstanceUnit d = Hero(d => { d.HealthPoint = 5000; d.NormalDefense = 200; });

            int damage = Hit(a, d);

            // BreakDef 4500 halves defence 200 to 100, so the base is 900, which rolls to 833 to
            // 968.
            Assert.InRange(damage, (int)Math.Ceiling(900 * 0.925), (int)Math.Ceiling(900 * 1.075));
        }

        [Fact]
        public void HighDefenceUsesTheSquareFormula()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit d = Hero(d => { d.HealthPoint = 5000; d.NormalDefense = 2000; });

            int damage = Hit(a, d);

            // atk² · 0.075 / (def · 1.075²) = 1000000 · 0.075 / 2311.25 ≈ 32.4
            Assert.InRange(damage, 30, 35);
        }

        [Fact]
        public void DodgeSurplusMakesTheHitMissWithTheDodgeText()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit d = Hero(d => d.DodgePct = 100);

            // DodgePct 100 makes every hit miss: no HP is lost and the ShanBi text is queued.
            Assert.Equal(0, Hit(a, d));
            Assert.Equal((int)UnitHitTextEvent.HitType.ShanBi, HerosBattle.Events<UnitHitTextEvent>(mZone)[0].HitText);
        }

        [Fact]
        public void CritDoublesTheDamageAndIsReported()
        {
            InstanceUnit a = Hero(d => d.CritPct = 100);
            InstanceUnit d = Hero(d => d.HealthPoint = 5000);

            int damage = Hit(a, d);

            // The bounds use a base of 1000, so the target's template defence takes nothing off
            // here; a crit doubles 925 to 1075 into 1850 to 2150.
            Assert.InRange(damage, 2 * 925, 2 * 1075);
            Assert.True(HerosBattle.Events<UnitHitEvent>(mZone)[0].isCritical);
        }

        [Fact]
        public void DamagePercentsAndFlatBonusesApply()
        {
            InstanceUnit a = Hero(d => { d.IncDamPct = 50; d.AddDam = 100; });
            InstanceUnit d = Hero(d => { d.HealthPoint = 5000; d.MinDam = 40; });

            int damage = Hit(a, d);

            // Trace: 925 × 1.5 = 1387, plus AddDam 100 minus MinDam 40 gives 1447. The upper bound
            // is 1075 × 1.5 = 1612, plus 61 for rounding.
            Assert.InRange(damage, (int)(925 * 1.5) + 60, (int)(1075 * 1.5) + 61);
        }

        [Fact]
        public void SpellRatioAndSkillRatioMultiply()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit d = Hero(d => d.HealthPoint = 5000);
            int hp = d.CurrentHP;

            // Spell 302030003: attack ratio 60%, its skill 302030000 is not owned by the hero, so
            // only the ratio applies.
            Assert.True(a.LaunchSpell(302030003, d));

            // The 60% spell ratio scales the rolled 925 to 1075 into 555 to 646.
            Assert.InRange(hp - d.CurrentHP, (int)(925 * 0.6), (int)(1075 * 0.6) + 1);
        }

        [Fact]
        public void BuildingTakesTheFixedPlayerDamage()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit tower = HerosBattle.Add(mZone, HerosBattle.Unit(4001, null), 1);

            // Template 4001 is treated as a building: the hit does the configured fixed amount
            // whatever the attack is.
            Assert.Equal(HerosConfig.Instance.BATTLE_PLAYER_HIT_BUILDING_FIXED_DAMAGE, Hit(a, tower));
        }

        [Fact]
        public void BossTakesAQuarterOfPlayerDamage()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit boss = HerosBattle.Add(mZone, HerosBattle.Unit(5001, null), 1);

            // Trace: 800 × 0.925 × 0.25 = 185, and ceil(800 × 1.075 × 0.25) + 1 = 216.
            int damage = Hit(a, boss);

            // monster.csv row of 5001: defence 200.
            Assert.InRange(damage, (int)(800 * 0.925 * 0.25), (int)Math.Ceiling(800 * 1.075 * 0.25) + 1);
        }

        [Fact]
        public void ShieldBuffAbsorbsDamageThenBreaks()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit d = Hero(d => d.HealthPoint = 5000);
            // Buff 3 absorbs 100 of the hit, as the bounds show. It is then gone, and an XiShou
            // text is queued.
            d.AddBuff(3);

            int damage = Hit(a, d);

            Assert.InRange(damage, 925 - 100, 1075 - 100);
            Assert.Null(d.GetBuffByID(3));
            Assert.Contains(HerosBattle.Events<UnitHitTextEvent>(mZone), e => e.HitText == (int)UnitHitTextEvent.HitType.XiShou);
        }

        [Fact]
        public void InvincibleTargetTakesNothing()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit d = Hero(null);
            d.AddBuff(5);
            // Builds the attack of skill 1's first key frame and calls the formula directly, so
            // OutIsDamage can be read after OnHit.
            AttackSource source = new AttackSource(HerosBattle.Templates.Templates.getSkill(1).ActionQueue[0].KeyFrames[0].Attack);

            Assert.Equal(0, TemplateManager.Formula.OnHit(a, source, d));
            Assert.False(source.OutIsDamage);
        }

        [Fact]
        public void LifestealHealsTheAttacker()
        {
            InstanceUnit a = Hero(d => d.HealthPoint = 5000);
            InstanceUnit d = Hero(d => d.HealthPoint = 5000);
            // Leaves the attacker at 2000 of 5000 HP, so the lifesteal heal is visible and is not
            // capped at full health.
            a.ReduceHP(3000, d);
            a.AddBuff(8);

            int damage = Hit(a, d);

            // Vampirism 1000 of 10000: a tenth of the damage.
            Assert.Equal(2000 + damage / 10, a.CurrentHP);
        }

        [Fact]
        public void ThornsReflectHalfTheDamage()
        {
            InstanceUnit a = Hero(d => d.HealthPoint = 5000);
            InstanceUnit d = Hero(d => d.HealthPoint = 5000);
            d.AddBuff(6);

            int damage = Hit(a, d);

            // Buff 6 reflects half the damage back; the ±1 covers rounding of the half.
            Assert.InRange(5000 - a.CurrentHP, damage / 2 - 1, damage / 2 + 1);
        }

        [Fact]
        public void KillerPlayerGetsTheDeadUnitsManaDrop()
        {
            InstanceUnit a = Hero(null);
            InstanceUnit wolf = HerosBattle.Add(mZone, HerosBattle.Unit(2001, null), 1);

            // Passing the hero as killer is what sends the wolf's mana drop, 30, to the hero.
            wolf.ReduceHP(wolf.CurrentHP, a);

            Assert.True(wolf.IsDead);
            Assert.Equal(30, a.CurrentMP);
        }

        [Fact]
        public void DeathWithoutKillerThrows()
        {
            InstanceUnit wolf = HerosBattle.Add(mZone, HerosBattle.Unit(2001, null), 1);

            // OnUnitDead is given no killer here, and the test pins that it throws
            // NullReferenceException.
            Assert.Throws<NullReferenceException>(() => TemplateManager.Formula.OnUnitDead(wolf, null));
        }

        [Theory]
        [InlineData(1000, 1)]
        [InlineData(500, 2)]
        public void IdleGuardRegeneratesEachSecond(int step, int updates)
        {
            // Trace: the wolf starts at 1000, drops to 500, and regains 100 per second. One 1000
            // ms update or two 500 ms updates both reach one second, giving 600.
            InstanceUnit a = Hero(null);
            InstanceUnit wolf = HerosBattle.Add(mZone, HerosBattle.Unit(2001, null), 1);
            wolf.ReduceHP(500, a);

            // Updates shorter than a second add up to one.
            for (int i = 0; i < updates; i++)
            {
                mZone.Update(step);
            }

            // HealthRecoveryPct 10 of 1000 (monster.csv's 2000 at the training level's 50%).
            Assert.Equal(600, wolf.CurrentHP);
        }
    }
}
