/*
 * Checks guild requests by reading the captured packets, and guild replies by the handlers and
 * fields of the shared GuildSystem. Replies pushed with option 1 are refusals and those with
 * option 0 are acceptances. Several replies carry a server message written by
 * MailTests.WriteMessage. Where a test removes its handler, it does so before the asserts on what
 * the handler caught.
 */
using System.Collections.Generic;
using CommonUI;
using CommonUI.Editor.UI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class GuildTests
    {
        private readonly JobClient mClient;

        public GuildTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void CreatingAGuildSendsNameAndNotice()
        {
            JobClient.Sys<GuildSystem>().ReqCreateGuild("Wolves", "hello");
            FieldStream sent = mClient.Sent(10504);
            Assert.Equal("Wolves", sent.readString());
            Assert.Equal("hello", sent.readString());
        }
    
        [Fact]
        public void OnlyAnAcceptedCreateReachesTheScreens()
        {
            GuildSystem guild = JobClient.Sys<GuildSystem>();
            int created = 0;
            // Counts how often the create handler fires.
            guild.OnRecvGuildCreateHandler += r => created++;

            // A refused create (option 1) does not reach the handler.
            mClient.Push(10505, 1, MailTests.WriteMessage);
            Assert.Equal(0, created);

            mClient.Push(10505, 0, MailTests.WriteMessage);
            Assert.Equal(1, created);
        }

        [Fact]
        public void AContributionSendsTypeAndCountAndItsReplyAsksForTheOverview()
        {
            GuildSystem guild = JobClient.Sys<GuildSystem>();
            int told = 0;
            GuildSystem.OnGuildAddContribute listener = r => told++;
            guild.OnRecvGuildAddContribute += listener;

            guild.ReqAddGuildContribute(3, 2);
            FieldStream sent = mClient.Sent(10576);
            Assert.Equal(3, sent.readByte());
            Assert.Equal(2, sent.readInt());

            // The reply carries a server message and then an int.
            mClient.Push(10577, 0, s => { MailTests.WriteMessage(s); s.writeInt(1); });
            // The listener is removed before the asserts run.
            guild.OnRecvGuildAddContribute -= listener;
            Assert.Equal(1, told);
            // Handling the contribution reply also sends the request that is read off here.
            mClient.Sent(10498);
        }

        [Fact]
        public void ApprovingAllGivesTheRequestsLeftAndRejectingClearsThem()
        {
            GuildSystem guild = JobClient.Sys<GuildSystem>();
            GuildApproveBatchResponse approved = null;
            int rejected = 0;
            GuildSystem.OnGuildApproveBatchHandler onApproved = r => approved = r;
            GuildSystem.OnGuildRejectApplyandler onRejected = r => rejected++;
            guild.OnRecvGuildApproveBatchHandler += onApproved;
            guild.OnRecvRejectApplyHandler += onRejected;
            try
            {
                guild.ReqApproveBatchGuild();
                mClient.Sent(10516);
                // 30 members (the cap): Carol's request is left.
                mClient.Push(10517, 0, s =>
                {
                    s.writeShort(30); s.writeShort(1);
                    s.writeLong(9); s.writeString("Carol"); s.writeShort(1); s.writeShort(0); s.writeByte(2); s.writeInt(0);
                });
                guild.ReqRejectGuildApply();
                mClient.Sent(10518);
                // The reject reply has no body, so null is passed as the writer.
                mClient.Push(10519, 0, null);
            }
            finally
            {
                guild.OnRecvGuildApproveBatchHandler -= onApproved;
                guild.OnRecvRejectApplyHandler -= onRejected;
            }
            // These asserts run after the finally block; the values were caught before the
            // handlers were removed.
            Assert.Equal(30, approved.memberCount);
            Assert.Equal("Carol", approved.applyDataList[0].roleName);
            Assert.Equal(1, rejected);
        }

        [Fact]
        public void ARestockSendsItsRequestAndTheShopSentAgainReachesTheShop()
        {
            GuildSystem guild = JobClient.Sys<GuildSystem>();
            GuildShopResponse shop = null;
            // Assigned rather than added, so it replaces any shop handler and is set back to null
            // afterwards.
            guild.OnRecvGuildShopHandler = r => shop = r;
            try
            {
                guild.ReqGuildShopRefresh();
                mClient.Sent(10594);
                // The restock reply carries only a message; the goods arrive in the separate shop
                // reply pushed next.
                mClient.Push(10595, 0, MailTests.WriteMessage);
                // No goods, the next restock in an hour, no feats.
                mClient.Push(10585, 0, s => { s.writeShort(0); s.writeInt(3600); s.writeInt(0); });
            }
            finally
            {
                guild.OnRecvGuildShopHandler = null;
            }
            Assert.Equal(3600, shop.remainSeconds);
        }

        [Fact]
        public void AFiredMemberIsToldAndLosesItsGuild()
        {
            GuildSystem guild = JobClient.Sys<GuildSystem>();
            int told = 0;
            GuildSystem.OnGuildFireNotify listener = n => told++;
            guild.OnRecvGuildFireNotify += listener;
            // Set to a nonzero id first so that the notify's reset to 0 is visible.
            guild.GuildInfo.GuildId = 7;

            mClient.Push(10597, 0, MailTests.WriteMessage);
            guild.OnRecvGuildFireNotify -= listener;
            Assert.Equal(1, told);
            Assert.Equal(0, guild.GuildInfo.GuildId);
        }

        [Fact]
        public void AGuildDungeonWinOpensItsResultWithTheRankingAndTheMvp()
        {
            // Won (0): Alice 1771 damage, Bobby 1704; self rank 1, 1771, 2 seconds; MVP Alice; no items.
            JobSystems.Deliver(10001, fs =>
            {
                fs.writeByte(0); fs.writeByte(2);
                fs.writeLong(1); fs.writeString("Alice"); fs.writeInt(1771);
                fs.writeLong(2); fs.writeString("Bobby"); fs.writeInt(1704);
                fs.writeShort(1); fs.writeInt(1771); fs.writeInt(2); fs.writeString("Alice"); fs.writeByte(0);
            });
            try
            {
                // The second-ranked entry is Bobby with 1704, the second of the two written.
                Assert.Equal("Bobby", ((UELabel)UIConsole.Find("Cvs_2nd/Txt_name")).Text);
                Assert.Equal("1704", ((UELabel)UIConsole.Find("Cvs_2nd/Txt_shanghai")).Text);
                Assert.Equal("Alice", ((UELabel)UIConsole.Find("Txt_mvpname")).Text);
            }
            finally
            {
                // The result panel opened by the reply is closed by its id.
                MFUIMgr.CloseUIPanel(806813695u);
            }
        }
    }
}
