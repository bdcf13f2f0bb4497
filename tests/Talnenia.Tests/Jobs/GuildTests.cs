using System.Collections.Generic;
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
    }
}
