using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 60: the reward for downloading a resource segment.</summary>
    [Collection(JobSystems.Collection)]
    public class ResRewardTests
    {
        [Fact]
        public void ClaimIsABareRequest()
        {
            JobSystems.System<ResSystem>().GetRewardRequest();
            Assert.Empty(JobSystems.SentBytes(4422));
        }
    }
}
