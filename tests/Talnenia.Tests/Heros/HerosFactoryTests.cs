/*
 * Checks that the plug-in factory installs its own formula, config and property types, and tests
 * the CSV loader behind monster stats and skill tables. Monster stats read from the tables are
 * scaled by the grade of the scene they join, while a player's server-given stats are left as they
 * are. Parsing is tested on inline text: a quoted list, a blank trailing line, an unknown column
 * and a missing key column. It is also tested on a data root with no tables. Tests in the same
 * xUnit collection never run in parallel, which matters because TemplateManager holds static
 * state.
 */
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.ZoneEditor;
using HerosCommon.Plugins;
using HerosCommon.Plugins.CsvInit;
using CommonLang;
using Xunit;

namespace Talnenia.Tests.Heros
{
    [Collection("Heros")]
    public class HerosFactoryTests
    {
        [Fact]
        public void FactoryGivesTheHerosFormulaPropertiesConfigAndScene()
        {
            EditorTemplates t = HerosBattle.Templates;

            Assert.IsType<HerosFormula>(TemplateManager.Formula);
            Assert.Same(HerosConfig.Instance, TemplateManager.CommonCFG);
            Assert.IsType<HerosUnitProperties>(t.Templates.getUnit(10100001).Properties);
            Assert.IsType<HerosSkillProperties>(t.Templates.getSkill(1).Properties);
            // These attack properties belong to the first key frame of skill 1's first action.
            Assert.IsType<HerosAttackProperties>(t.Templates.getSkill(1).ActionQueue[0].KeyFrames[0].Attack.Properties);
            Assert.IsType<HerosBuffProperties>(t.Templates.getBuff(1).Properties);
            Assert.IsType<HerosSpellProperties>(t.Templates.getSpell(20).Properties);
            Assert.IsType<HerosItemProperties>(t.Templates.getItem(1).Properties);
            Assert.IsType<HerosSceneProperties>(t.LoadScene(1).Properties);
            EditorScene zone = HerosBattle.NewScene(2);
            Assert.Equal(1, zone.Data.DefaultUnitLevel);
            Assert.IsType<HerosQuestAdapter>(TemplateManager.Factory.CreateQuestAdapter(zone));
        }

        [Fact]
        public void CsvOverwritesMonsterStatsAndScalesThemByTheSceneGrade()
        {
            EditorScene training = HerosBattle.NewScene(1);
            EditorScene den = HerosBattle.NewScene(2);

            InstanceUnit wolf0 = HerosBattle.Add(training, HerosBattle.Unit(2001, null), 1);
            // Both scenes get the same monster template 2001, so any difference in their stats
            // comes from each scene's row in level.csv.
            InstanceUnit wolf1 = HerosBattle.Add(den, HerosBattle.Unit(2001, null), 1);

            // monster.csv: hp 2000, atk 300; level.csv row 1 grade 0: hp 50%, atk 50%; row 2 grade 1: hp 200%, atk 150%.
            Assert.Equal(1000, wolf0.MaxHP);
            Assert.Equal(150, HerosBattle.Virtual(wolf0).GetAttackValue());
            Assert.Equal(4000, wolf1.MaxHP);
            Assert.Equal(450, HerosBattle.Virtual(wolf1).GetAttackValue());
        }

        [Fact]
        public void CsvLoaderSplitsSkillEffectsPerLevel()
        {
            CsvLoader loader = new CsvLoader();

            loader.LoadInRuntime(HerosBattle.DataRoot);

            // skillEffect is indexed by level. At level 1, 30211001 has one value and 30203018 has
            // two. An unknown id gives null instead of throwing.
            Assert.Equal(new List<int> { 60 }, loader.GetSkill(30211001).skillEffect[1]);
            Assert.Equal(new List<int> { 40, 3000 }, loader.GetSkill(30203018).skillEffect[1]);
            Assert.Null(loader.GetSkill(999));
        }

        [Fact]
        public void PlayerWithoutMonsterRowKeepsItsServerStats()
        {
            EditorScene den = HerosBattle.NewScene(2);

            // The delegate edits the unit data before it is added. Scene 2 would scale a monster's
            // stats, yet the player's attack of 777 comes back unchanged.
            InstanceUnit hero = HerosBattle.Add(den, HerosBattle.Unit(10100001, d => d.NormalAttack = 777), 0);

            Assert.Equal(777, HerosBattle.Virtual(hero).GetAttackValue());
        }

        [Fact]
        public void CsvLoadReadsQuotedListsAndSkipsUnknownColumns()
        {
            HashMap<int, SceneItem> map = new HashMap<int, SceneItem>();

            // The quoted "x,y" must stay one field, or levelGrade would be read from the wrong
            // column. The quoted "90,110" becomes a two-item list. The blank line adds no row,
            // which leaves one entry keyed 7.
            CsvLoader.Load<int, SceneItem>("levelId,other,levelGrade,levelHp\r\n7,\"x,y\",2,\"90,110\"\r\n\r\n", ref map, "levelId");

            Assert.Single(map);
            Assert.Equal(2, map[7].levelGrade);
            Assert.Equal(new List<int> { 90, 110 }, map[7].levelHp);
        }

        [Fact]
        public void CsvLoadWithoutTheKeyColumnThrows()
        {
            HashMap<int, SceneItem> map = new HashMap<int, SceneItem>();

            // The header has no levelId column, so the key named in the call cannot be found and
            // the load must throw.
            Assert.ThrowsAny<System.Exception>(() => CsvLoader.Load<int, SceneItem>("levelGrade\n1\n", ref map, "levelId"));
        }

        [Fact]
        public void CsvLoaderThrowsWhenTheDataRootHasNoTables()
        {
            CsvLoader loader = new CsvLoader();

            Assert.ThrowsAny<System.Exception>(() => loader.LoadInRuntime(System.IO.Path.GetTempPath() + "no_such_heros_data"));
        }

        [Fact]
        public void UnitOutsideAnEditorSceneCannotBeInitialised()
        {
            HerosBattle.Templates.ToString();
            // This is a plain InstanceZone, not an EditorScene, and the test expects adding a
            // Heros unit to it to throw.
            InstanceZone plain = new InstanceZone(HerosBattle.Templates.Templates, null, 1);

            Assert.ThrowsAny<System.Exception>(() => plain.AddUnit(HerosBattle.Unit(10100001, null), "hero", 0, 1, 0, 0, 0, null));
        }
    }
}
