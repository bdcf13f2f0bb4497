/*
 * Exercises the character system, the role data and the battle-record panels through the JobClient
 * collection fixture. Requests are checked by reading the captured packet's fields in the order
 * they were written. Server replies are fed in with Push or JobSystems.Deliver, and the assertions
 * then read RoleDataManager or the panels' labels. The record tests build a real panel, answer the
 * request it sends, and release it with UnInit and Dispose in finally, so it is released even when
 * an assertion fails.
 */
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class CharacterTests
    {
        private readonly JobClient mClient;

        public CharacterTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void CharacterTitleTagIsClearedByTitleId()
        {
            // The title id passes straight through as a single int in the request body.
            JobClient.Sys<CharacterSystem>().RequestClearNewTitleTag(31);
            Assert.Equal(31, mClient.Sent(4406).readInt());
        }
    
        [Fact]
        public void AfterTheRoleArrivesAMoneyNotifySetsTheAmountTheScreensRead()
        {
            // The role reply is written field by field in the order it is decoded. Only the name
            // is asserted; the other values fill their slots so that later fields line up.
            mClient.Push(4353, 0, s =>
            {
                s.writeLong(9001);
                s.writeString("");
                s.writeString("Hero");
                s.writeByte(1);
                s.writeInt(1);
                s.writeInt(0);
                s.writeInt(100);
                s.writeInt(0);
                s.writeInt(0);
                s.writeInt(60);
                s.writeInt(60);
                s.writeInt(0);
                s.writeByte(0);
                s.writeInt(0);
                s.writeByte(0);
                s.writeByte(0);
                s.writeInt(0);
                s.writeByte(0);
                s.writeByte(0);
            });
            Assert.Equal("Hero", RoleDataManager.getInstance().characterInfo.name);

            int gold = 20100001;
            mClient.Push(4361, 0, s => { s.writeByte(1); s.writeInt(gold); s.writeInt(5000); });
            // The money notify carries a flag byte, the item id and the amount. The first one
            // after the role arrives sets the count to 5000.
            Assert.Equal(5000, RoleDataManager.getInstance().getItemCount(gold));

            // A second notify of 300 gives 300, not 5300, so the notify replaces the held amount
            // rather than adding to it.
            mClient.Push(4361, 0, s => { s.writeByte(1); s.writeInt(gold); s.writeInt(300); });
            Assert.Equal(300, RoleDataManager.getInstance().getItemCount(gold));
        }

        [Fact]
        public void TheRecordShowsTheBattlesItsReplyCounts()
        {
            MFUICharacterRecordPanel panel = new MFUICharacterRecordPanel();
            try
            {
                // Only the panel's construction comes before this, so the packet read off here is
                // the one the panel sent; the reply delivered next answers it.
                mClient.Sent(10038);
                // A won dungeon: 1 battle of 95 s, 1 win, no damage, kills or deaths counted, no rows.
                JobSystems.Deliver(10039, fs =>
                {
                    fs.writeInt(1); fs.writeInt(95); fs.writeInt(1); fs.writeLong(0);
                    for (int i = 0; i < 8; i++)
                    {
                        fs.writeInt(0);
                    }
                    fs.writeByte(0);
                });
                Assert.Equal("1", ((UELabel)panel.GetUI("Txt_shuzhi1")).Text);
                // The 95 seconds are shown as hours, minutes and seconds: 0 h, 1 min (60 s) and 35
                // s give 00:01:35.
                Assert.Equal("00:01:35", ((UELabel)panel.GetUI("Txt_shuzhi2")).Text);
                Assert.Equal("1", ((UELabel)panel.GetUI("Txt_shuzhi3")).Text);
            }
            finally
            {
                panel.UnInit();
                panel.Dispose();
            }
        }

        [Fact]
        public void ARecordRowOpensItsReportWhichIsShared()
        {
            MFUICharacterRecordPanel panel = new MFUICharacterRecordPanel();
            try
            {
                mClient.Sent(10038);
                // One row: report 3, a won 1v1 against Bobby with 1 kill, no death, MVP.
                JobSystems.Deliver(10039, fs =>
                {
                    fs.writeInt(1); fs.writeInt(5); fs.writeInt(1); fs.writeLong(0);
                    for (int i = 0; i < 8; i++)
                    {
                        fs.writeInt(0);
                    }
                    fs.writeByte(1);
                    fs.writeLong(3); fs.writeString("2025-01-01 10:00"); fs.writeString("Bobby");
                    fs.writeInt(1); fs.writeInt(0); fs.writeByte(1); fs.writeByte(1);
                });
                DisplayNode rows = panel.GetUI("Srp_1");
                Assert.Equal("Bobby", ((UELabel)rows.GetUI("Txt_zhanchang")).Text);
                Assert.True(rows.GetUI("mvp").Visible);
                // Tapping the row's button sends the detail request for that row's report.
                rows.GetUI("Btn_chuangjian").TouchClick(null);
                FieldStream detail = mClient.Sent(10040);
                // The request's first long is skipped; the second is report id 3, taken from the
                // row delivered above.
                detail.readLong();
                Assert.Equal(3L, detail.readLong());

                // The report travels as raw UTF-8 bytes with its length in front. The rich text
                // drops the f tag and turns br into a newline, as the assertion below shows.
                byte[] report = System.Text.Encoding.UTF8.GetBytes("<f>Alice vs Bobby<br/>Won</f>");
                JobSystems.Deliver(10041, fs =>
                {
                    fs.writeLong(9001); fs.writeLong(3); fs.writeInt(report.Length);
                    foreach (byte b in report)
                    {
                        fs.writeByte(b);
                    }
                    fs.writeByte(1);
                });
                MFUIFormBase detailPanel = MFUIMgr.GetMFUI(654442495u);
                DisplayNode text = detailPanel.GetUI("jiliuCvs").GetChildren().Find(n => n is UIRichTextScrollPan);
                Assert.Equal("Alice vs Bobby\nWon", text.DumpText());
                // Sharing sends the two longs from the detail reply, 9001 and then report 3, back
                // to the server.
                detailPanel.GetUI("Btn_fenxiang").TouchClick(null);
                FieldStream share = mClient.Sent(10048);
                Assert.Equal(9001L, share.readLong());
                Assert.Equal(3L, share.readLong());
                // The reply opened this panel, not the test, so it is closed here by its id; the
                // finally block only releases the record panel.
                MFUIMgr.CloseUIPanel(654442495u);
            }
            finally
            {
                panel.UnInit();
                panel.Dispose();
            }
        }
    }
}
