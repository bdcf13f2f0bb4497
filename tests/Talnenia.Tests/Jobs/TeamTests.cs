using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class TeamTests
    {
        private readonly JobClient mClient;

        public TeamTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void ApplyingToATeamSendsItsId()
        {
            JobClient.Sys<TeamSystem>().TeamApplyRequest(88);
            Assert.Equal(88, mClient.Sent<TeamApplyRequest>().id);
        }
    }
}
