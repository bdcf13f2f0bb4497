/*
 * These tests check that the plug-in's data and battle messages survive a trip through the
 * engine's message codec. They also cover cloning, the replay log, the static skill config text,
 * and the unit stat map that XLSWriter and XLSMap write and XLSLoader reads. Most tests touch
 * HerosBattle.Templates first: reading it loads the templates once, which sets
 * TemplateManager.MessageCodec and registers the message types. Without that step, serialising and
 * LoadSkillConfig cannot resolve the plug-in's types. Temp folders carry a GUID so runs do not
 * share files.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CommonAI.Zone.ZoneEditor;
using CommonLang.Concurrent;
using CommonAI.Zone;
using CommonLang;
using CommonLang.IO;
using HerosCommon.BattleMessage;
using HerosCommon.Plugins;
using HerosCommon.Plugins.Skills;
using Xunit;

namespace Talnenia.Tests.Heros
{
    /// <summary>The plug-in's [MessageType] data and messages over the engine's codec, the skill config text, the XLS unit map.</summary>
    [Collection("Heros")]
    public class HerosDataTests
    {
        /// <summary>
        /// Calling ToString forces the lazy template load before the codec is used. The object is
        /// then written to bytes and read back as a new instance.
        /// </summary>
        private static T RoundTrip<T>(T o) where T : IExternalizable
        {
            HerosBattle.Templates.ToString();
            return IOUtil.BinToObject<T>(TemplateManager.MessageCodec, IOUtil.ObjectToBin(TemplateManager.MessageCodec, o));
        }

        /// <summary>
        /// Fills scalars, a list, and each nested part (ServerInfo, a career skill list with one
        /// skill, pet info with one pet skill), so one round trip covers every nested writer. The
        /// stat map test reuses it for level 1.
        /// </summary>
        private static HerosUnitData FullUnitData()
        {
            HerosUnitData d = new HerosUnitData();
            d.HealthPoint = 3000;
            d.NormalAttack = 250;
            d.DodgePct = 7;
            d.SalveId = 1;
            d.SalveCount = 3;
            d.AcceptedQuests.Add(42);
            d.ServerInfoData = new HerosUnitData.ServerInfo();
            d.ServerInfoData.UnitName = "Tala";
            d.ServerInfoData.UnitLevel = 12;
            d.ServerInfoData.UnitProf = 1;
            d.ServerInfoData.UintId = 99;
            d.CareerSkillInfo = new HerosUnitSkillInfo();
            d.CareerSkillInfo.CharacterInnate = CareerInnate.CAREER_INNATE_ZJS_KJ;
            GameSkill gs = new GameSkill();
            gs.SkillCatgoryID = 1001;
            gs.SkillTemplateID = 1;
            gs.Level = 2;
            d.CareerSkillInfo.UnitSkills.Add(gs);
            d.PetInfoData = new HerosUnitData.PetInfo();
            d.PetInfoData.PetTemplateID = 3001;
            d.PetInfoData.PetLevel = 4;
            PetSkillData ps = new PetSkillData();
            ps.PetSkillID = 30211001;
            ps.PetSkillLevel = 2;
            d.PetInfoData.PetSkills.Add(ps);
            return d;
        }

        [Fact]
        public void UnitDataTravelsWithItsNestedParts()
        {
            HerosUnitProperties p = new HerosUnitProperties();
            p.ServerData = FullUnitData();
            p.IgnoreStun = true;
            p.AmmorType = HerosAmmorType.Boss_Holy;

            // The assertions reach into every nested part, so a part that was left out when
            // writing would show up as null or 0.
            HerosUnitProperties r = RoundTrip(p);

            Assert.True(r.IgnoreStun);
            Assert.Equal(HerosAmmorType.Boss_Holy, r.AmmorType);
            Assert.Equal(250, r.ServerData.NormalAttack);
            Assert.Equal(7, r.ServerData.DodgePct);
            Assert.Equal(new List<int> { 42 }, r.ServerData.AcceptedQuests);
            Assert.Equal("Tala", r.ServerData.ServerInfoData.UnitName);
            Assert.Equal(99, r.ServerData.ServerInfoData.UintId);
            Assert.Equal(CareerInnate.CAREER_INNATE_ZJS_KJ, r.ServerData.CareerSkillInfo.CharacterInnate);
            Assert.Equal(2, r.ServerData.CareerSkillInfo.GetSkillCatgory(1001).Level);
            Assert.Equal(2, r.ServerData.PetInfoData.GetSkill(30211001).PetSkillLevel);
        }

        [Fact]
        public void TemplatePropertiesTravelAndClone()
        {
            HerosBuffProperties b = new HerosBuffProperties();
            b.NormalAttack_Pct = 12;
            b.DamageShield = 300;
            b.DamageShield_Pct = 40;
            b.IsInvincible = true;
            b.ChangeAmmorType = HerosAmmorType.Vehicle_Machine;
            HerosItemProperties i = new HerosItemProperties();
            i.AddHP = 100;
            i.AddBuffID_2 = 5;
            i.QuestItemTag = "herb";
            HerosSkillProperties s = new HerosSkillProperties();
            s.SkillRatioPrecent = 150;
            s.CleanBuff = true;
            HerosSceneProperties sc = new HerosSceneProperties();
            sc.Dungeon_EveryRebirthCost.Add(new HerosSceneProperties.RebirthCost());
            sc.Dungeon_EveryRebirthCost[0].Diamond = 20;

            HerosBuffProperties rb = RoundTrip(b);
            HerosItemProperties ri = RoundTrip(i);
            HerosSkillProperties rs = RoundTrip(s);
            HerosSceneProperties rsc = RoundTrip(sc);

            Assert.Equal(12, rb.NormalAttack_Pct);
            Assert.Equal(300, rb.DamageShield);
            Assert.Equal(40, rb.DamageShield_Pct);
            Assert.True(rb.IsInvincible);
            Assert.Equal(HerosAmmorType.Vehicle_Machine, rb.ChangeAmmorType);
            Assert.Equal("herb", ri.QuestItemTag);
            Assert.Equal(5, ri.AddBuffID_2);
            Assert.True(rs.CleanBuff);
            // This checks Clone, not the codec: the copy keeps SkillRatioPrecent 150.
            Assert.Equal(150, ((HerosSkillProperties)s.Clone()).SkillRatioPrecent);
            Assert.Equal(20, rsc.Dungeon_EveryRebirthCost[0].Diamond);
        }

        [Fact]
        public void BattleMessagesTravel()
        {
            // The assertions tie the constructor arguments to members: the first, 7, is ObjectID;
            // the fifth, 500, is GoldCost; the last is IsLose. The hit text event's second
            // argument, 8, is SenderId.
            PlayerDeadEventB2C dead = RoundTrip(new PlayerDeadEventB2C(7, 2, 10, 30, 500, true));
            UnitHitTextEvent text = RoundTrip(new UnitHitTextEvent(7, 8, UnitHitTextEvent.HitType.BaoJi));
            BattleCompleteR2B done = new BattleCompleteR2B();
            done.PlayerUUID = "p1";
            done.SceneID = 3;
            done.HerosUnitData_bin = new byte[] { 1, 2 };
            done.BattleCompleteC2R_bin = new byte[] { 3 };
            BattleCompleteR2B rdone = RoundTrip(done);

            Assert.Equal(7, dead.ObjectID);
            Assert.Equal(500, dead.GoldCost);
            Assert.True(dead.IsLose);
            Assert.Equal(8, text.SenderId);
            Assert.Equal((int)UnitHitTextEvent.HitType.BaoJi, text.HitText);
            Assert.Equal(3, rdone.SceneID);
            Assert.Equal(new byte[] { 1, 2 }, rdone.HerosUnitData_bin);
            Assert.Equal(new byte[] { 3 }, rdone.BattleCompleteC2R_bin);
        }

        [Fact]
        public void ReplayLogKeepsTheBattleEventsAndTravelsAsBinary()
        {
            HerosBattle.Templates.ToString();
            CommonAI.ZoneClient.ZoneLayer layer = new CommonAI.ZoneClient.ZoneLayer(HerosBattle.Templates.Templates);
            BattleCompleteC2R log = new BattleCompleteC2R();

            // Two events are passed in, but only the hit event is kept. It is stamped with the
            // layer's ServerTimeMS and comes back as a UnitHitEvent with its hp and critical flag.
            log.OnHandlerEvent(layer, new UnitHitEvent(3, 4, 120, true, false));
            log.OnHandlerEvent(layer, new UnitStopBuffEvent(3, 1));
            BattleCompleteC2R back = BattleCompleteC2R.FromBinary(BattleCompleteC2R.ToBinary(log));

            Assert.Single(back.Logs);
            Assert.Equal(layer.ServerTimeMS, back.Logs[0].PassTimeMS);
            UnitHitEvent hit = Assert.IsType<UnitHitEvent>(back.Logs[0].EventData);
            Assert.Equal(120, hit.hp);
            Assert.True(hit.isCritical);
        }

        [Fact]
        public void SkillRegistryFindsEverySkillScriptAndLoadsItsConfig()
        {
            HerosBattle.Templates.ToString();
            // The config writes into static fields, so the old value is saved first and put back
            // right after, before any assertion can fail and leave it changed for other tests.
            int before = Skill_MSS_NormalAttack.SK_MSS_普攻_;

            string sample = HerosBattleSkill.GenSampleSkillConfig();
            // A line starting with "###" is skipped. Each other line is "Class.FIELD , value", and
            // here it sets the field to 302030009.
            HerosBattleSkill.LoadSkillConfig("### test\nSkill_MSS_NormalAttack.SK_MSS_普攻_ , 302030009\n");
            int loaded = Skill_MSS_NormalAttack.SK_MSS_普攻_;
            Skill_MSS_NormalAttack.SK_MSS_普攻_ = before;

            // The sample lists every skill field with its current value in the same "Class.FIELD ,
            // value" form that LoadSkillConfig reads.
            Assert.Contains("Skill_ZJS_NormalAttack.CT_ZJS_普攻_ , 1000", sample);
            Assert.Contains("Skill_PET_LYKL_30211001.CT_PET_SKILL_ID_ , 30211001", sample);
            Assert.Equal(302030009, loaded);
        }

        [Fact]
        public void SkillConfigWithAnUnknownFieldFails()
        {
            HerosBattle.Templates.ToString();

            // A field name that the class does not have makes the load throw instead of skipping
            // the line.
            Assert.ThrowsAny<System.Exception>(() => HerosBattleSkill.LoadSkillConfig("Skill_MSS_NormalAttack.NO_SUCH_FIELD , 1\n"));
        }

        [Fact]
        public void UnitStatMapTravelsAsBinaryAndFeedsTheLoader()
        {
            HerosBattle.Templates.ToString();
            // The map is keyed by unit template id, then by level. Unit 2001 gets level 1 (the
            // full data) and level 2 (attack 600).
            HashMap<int, HashMap<int, HerosUnitData>> map = new HashMap<int, HashMap<int, HerosUnitData>>();
            map.Put(2001, new HashMap<int, HerosUnitData>());
            map[2001].Put(1, FullUnitData());
            map[2001].Put(2, new HerosUnitData());
            map[2001][2].NormalAttack = 600;
            string dir = Path.Combine(Path.GetTempPath(), "heros_xls_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "xls"));
            // LoadInRuntime is given the parent folder and reads xls/units.xml.bin under it.
            using (FileStream f = File.Create(Path.Combine(dir, "xls", "units.xml.bin")))
            {
                XLSMap.SaveToBin(map, f);
            }
            XLSLoader loader = new XLSLoader();
            HerosUnitData d = new HerosUnitData();

            loader.LoadInRuntime(dir);

            // Level 2 of 2001 is found and copied into d. A missing level or a missing unit
            // returns false.
            Assert.True(loader.SetUnitProp(2001, 2, ref d));
            Assert.Equal(600, d.NormalAttack);
            Assert.False(loader.SetUnitProp(2001, 3, ref d));
            Assert.False(loader.SetUnitProp(9999, 1, ref d));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EditorExportKeepsTheUsedUnitLevelsForTheRuntimeLoader()
        {
            EditorTemplatesData datas = HerosBattle.Templates.Data;
            XmlDocument xls = new XmlDocument();
            // The first row names HerosUnitData members and the second holds display captions. The
            // three data rows cover a placed unit/level, an unplaced level, and a unit that no
            // scene uses.
            xls.LoadXml("<workbook name=\"units.xls\"><sheet name=\"units\">"
                + "<row><cell>name</cell><cell>id</cell><cell>lv</cell><cell>HealthPoint</cell><cell>NormalAttack</cell></row>"
                + "<row><cell>名称</cell><cell>ID</cell><cell>等级</cell><cell>生命</cell><cell>攻击</cell></row>"
                + "<row><cell>wolf</cell><cell>2001</cell><cell>1</cell><cell>900</cell><cell>90</cell></row>"
                + "<row><cell>wolf</cell><cell>2001</cell><cell>5</cell><cell>1900</cell><cell>190</cell></row>"
                + "<row><cell>nobody</cell><cell>7777</cell><cell>1</cell><cell>1</cell><cell>1</cell></row>"
                + "</sheet></workbook>");
            string dir = Path.Combine(Path.GetTempPath(), "heros_xls_" + System.Guid.NewGuid().ToString("N"));
            DirectoryInfo xlsDir = Directory.CreateDirectory(Path.Combine(dir, "xls"));

            // SaveOnEditor is given the template data, so it can keep only the unit levels that
            // the scenes place.
            XLSWriter.SaveOnEditor(datas, new List<XmlDocument> { xls }, xlsDir, new AtomicFloat());
            // With units.xml.bin deleted, the loader's answers below come from the other files
            // SaveOnEditor wrote to the folder.
            File.Delete(Path.Combine(xlsDir.FullName, "units.xml.bin"));
            XLSLoader loader = new XLSLoader();
            loader.LoadInRuntime(dir);
            HerosUnitData d = new HerosUnitData();

            // Scene 1 places wolf 2001 at level 1: only that row is kept.
            Assert.True(loader.SetUnitProp(2001, 1, ref d));
            Assert.Equal(900, d.HealthPoint);
            Assert.Equal(90, d.NormalAttack);
            // Level 5 of the wolf and unit 7777 are not placed in any scene, so both are left out
            // of the export.
            Assert.False(loader.SetUnitProp(2001, 5, ref d));
            Assert.False(loader.SetUnitProp(7777, 1, ref d));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void UnitStatMapWithAnotherHeaderIsEmpty()
        {
            HerosBattle.Templates.ToString();
            MemoryStream m = new MemoryStream();
            // Writes only a header string that differs from the one LoadFromBin expects, so no map
            // data follows it.
            new OutputStream(m, TemplateManager.MessageCodec).PutUTF("SomethingElse");
            m.Position = 0;

            // A wrong header yields an empty map.
            Assert.Empty(XLSMap.LoadFromBin(m));
        }

        [Fact]
        public void XlsLoaderWithoutFilesThrows()
        {
            // A folder without the xls files makes LoadInRuntime throw rather than return an empty
            // loader.
            Assert.ThrowsAny<System.Exception>(() => new XLSLoader().LoadInRuntime(Path.Combine(Path.GetTempPath(), "no_such_heros_xls")));
        }
    }
}
