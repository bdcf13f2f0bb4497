/*
 * Dungeon, task and honor jobs. Request tests read the frames their systems send, field by field
 * in the order they are written. The UI tests build their own node trees, load one from a layout
 * file, or drive a stage's update, then check visibility, scale and enabled state after taps,
 * frames or delivered answers.
 */
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using Game.Honor;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Rows 43-45 and 55: bounty, daily tasks, dungeon entry, sweep and chapter path, honor rewards and ranking.</summary>
    [Collection(JobSystems.Collection)]
    public class DungeonTaskTests
    {
        [Fact]
        public void DungeonEntryIsTheFirstStepAndSweepSendsTheCount()
        {
            BattleSelectSystem sys = JobSystems.System<BattleSelectSystem>();
            // Body: the two ints passed, then a zero byte the caller does not supply.
            sys.RequestLevelIn(2, 5);
            FieldStream entry = JobSystems.Sent(8452);
            Assert.Equal(2, entry.readInt());
            Assert.Equal(5, entry.readInt());
            Assert.Equal(0, entry.readByte());

            // Same two ints, then the sweep count 10 as a short.
            sys.RequestSweep(2, 5, 10);
            FieldStream sweep = JobSystems.Sent(8456);
            Assert.Equal(2, sweep.readInt());
            Assert.Equal(5, sweep.readInt());
            Assert.Equal(10, sweep.readShort());
        }

        [Fact]
        public void StarSlotsWithoutARewardTakeTapsQuietly()
        {
            // Chapter 1 has one star reward, shown in the third slot; the first two slots' float
            // layers stay on screen with their touch handlers.
            UERoot root = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/guanqia/ui_level.gui.xml");
            int asked = 0;
            // The callback only counts calls, so any tap that reached it would show up in asked.
            MFUIBS_PVE_Lv2_Star star = new MFUIBS_PVE_Lv2_Star(root, new MFUIBS_PVE_Lv2_StarItem(), (c, t, s) => asked++);
            star.InitData(new BSD_PVE());
            star.ShowChapter(1, BSD_PVE_Enum.LevelType.PuTong);
            DisplayNode slot = root.GetUI("Cvs_piaofu1");
            Assert.True(slot.Visible);
            // A full touch sequence on a slot that has no reward should reach no callback.
            slot.OnTouchBegin(slot);
            slot.OnTouchClick(slot);
            slot.OnTouchEnd(slot);
            Assert.Equal(0, asked);
        }

        [Fact]
        public void ChapterPathLightsEachMarkerOnceInTurn()
        {
            UECanvas template = new UECanvas();
            // The template's two markers are what each path point's copy shows.
            template.AddChild(new UEImageBox { Name = "lujing1" });
            template.AddChild(new UEImageBox { Name = "lujing2" });
            DisplayStage stage = new DisplayStage();
            UECanvas page = new UECanvas();
            stage.AddChild(page);
            try
            {
                MFUIFBPathElement path = new MFUIFBPathElement();
                // "10,20;30,40" has two points, which the asserts expect as the nodes template00
                // and template01 on the page.
                path.Init(page, template, new FBSmallItemInfo { state = 1, pathPoints = "10,20;30,40" }, 0);
                path.SetPathListDisable();
                path.PlayPathListAnction();
                // The first marker's 0.2 s scale ends: it stays full size and the second lights up.
                stage.OnUpdate(0.25f);
                Assert.Equal(1f, page.GetUI("template00").ScaleX);
                Assert.True(page.GetUI("template01").GetUI("lujing1").Visible);
            }
            finally
            {
                // Disposing the stage also removes the page and the path built on it.
                stage.Dispose();
            }
        }

        [Fact]
        public void BountyRefreshAndDailyCountAreAsked()
        {
            TaskSystem sys = JobSystems.System<TaskSystem>();
            sys.SendRewardAnnouncementRequest(1);
            Assert.Equal(new byte[] { 1 }, JobSystems.SentBytes(5648));
            sys.SendDailyTaskNumRequest();
            // Only the sending of a frame with this id is checked; its body is not read.
            JobSystems.Sent(new DailyTaskNumRequest().MessageId());
        }

        [Fact]
        public void HonorRewardNamesTheWinsItNeeds()
        {
            JobSystems.System<HonorSystem>().requestHonorGetReward(20);
            // The wins needed, 20, are sent as a short.
            Assert.Equal(20, JobSystems.Sent(12808).readShort());
        }

        [Fact]
        public void LastSeasonRankTabOpensOnlyWhenThereIsOne()
        {
            // Builds only the nodes the page looks up by name, so no layout file is needed.
            UECanvas root = new UECanvas();
            UECanvas row = new UECanvas { Name = "Cvs_list" };
            row.AddChild(new UELabel { Name = "Txt_mingcheng" });
            UEToggleButton last = new UEToggleButton { Name = "Btn_shangsaiji" };
            foreach (DisplayNode node in new DisplayNode[] { row, new UEToggleButton { Name = "Btn_bensaiji" }, last,
                new UELabel { Name = "Txt_zijipaiming" }, new UEScrollPan { Name = "Spn_paihangbang" } })
            {
                root.AddChild(node);
            }
            UIMilitaryRankPage page = new UIMilitaryRankPage(root);
            // Rank, has a last-season rank (0: no, 1: yes), no rows.
            JobSystems.Deliver(12803, fs => { fs.writeShort(0); fs.writeByte(0); fs.writeShort(0); });
            // Rank 0 with the flag 0: the last-season tab should be disabled.
            page.refreshScrollPan();
            Assert.True(last.Disable);
            // Rank 3 with the flag 1: after the refresh the tab should be enabled.
            JobSystems.Deliver(12803, fs => { fs.writeShort(3); fs.writeByte(1); fs.writeShort(0); });
            page.refreshScrollPan();
            Assert.False(last.Disable);
        }
    }
}
