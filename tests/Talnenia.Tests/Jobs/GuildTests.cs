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
            guild.OnRecvGuildCreateHandler += r => created++;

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

            mClient.Push(10577, 0, s => { MailTests.WriteMessage(s); s.writeInt(1); });
            guild.OnRecvGuildAddContribute -= listener;
            Assert.Equal(1, told);
            mClient.Sent(10498);
        }

        [Fact]
        public void AFiredMemberIsToldAndLosesItsGuild()
        {
            GuildSystem guild = JobClient.Sys<GuildSystem>();
            int told = 0;
            GuildSystem.OnGuildFireNotify listener = n => told++;
            guild.OnRecvGuildFireNotify += listener;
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
                Assert.Equal("Bobby", ((UELabel)UIConsole.Find("Cvs_2nd/Txt_name")).Text);
                Assert.Equal("1704", ((UELabel)UIConsole.Find("Cvs_2nd/Txt_shanghai")).Text);
                Assert.Equal("Alice", ((UELabel)UIConsole.Find("Txt_mvpname")).Text);
            }
            finally
            {
                MFUIMgr.CloseUIPanel(806813695u);
            }
        }
    }
}
