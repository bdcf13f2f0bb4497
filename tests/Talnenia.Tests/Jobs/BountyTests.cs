using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 43: the bounty board's refresh asks for a paid refresh.</summary>
    [Collection(JobSystems.Collection)]
    public class BountyTests
    {
        [Fact]
        public void RefreshingTheBountyBoardSendsThePaidKind()
        {
            JobSystems.System<TaskSystem>().SendRewardAnnouncementRequest(1);
            Assert.Equal(new byte[] { 1 }, JobSystems.SentBytes(5648));
        }
    }
}
