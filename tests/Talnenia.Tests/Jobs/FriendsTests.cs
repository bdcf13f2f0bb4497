using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class FriendsTests
    {
        private readonly JobClient mClient;

        public FriendsTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void AddingAFriendByNameSendsTheName()
        {
            JobClient.Sys<FriendsSystem>().RequestAddFriendByName("Ann");
            Assert.Equal("Ann", mClient.Sent(0x1804).readString());
        }
    }
}
