using System.Collections.Generic;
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
            JobClient.Sys<CharacterSystem>().RequestClearNewTitleTag(31);
            Assert.Equal(31, mClient.Sent(4406).readInt());
        }
    }
}
