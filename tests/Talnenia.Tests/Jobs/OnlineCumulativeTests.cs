/*
 * Checks that the online-time info callback fires only for a reply carrying code 0.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 36: the online-time reward.</summary>
    [Collection(JobSystems.Collection)]
    public class OnlineCumulativeTests
    {
        [Fact]
        public void RewardInfoReachesThePanelOnlyWhenTheServerAgrees()
        {
            OnlineCumulativeSystem sys = JobSystems.System<OnlineCumulativeSystem>();
            OnlineCumulativeResponse seen = null;
            sys.OnOnlineInfoEnter = r => seen = r;
            sys.requestOnlineCumulative();
            JobSystems.Sent(new OnlineCumulativeRequest().MessageId());

            // Code 1 with an empty body leaves the callback unfired; code 0 with bytes 2 and 0
            // then sets status to 2.
            JobSystems.Deliver(13845, 1, fs => { });
            Assert.Null(seen);
            JobSystems.Deliver(13845, 0, fs => { fs.writeByte(2); fs.writeByte(0); });
            Assert.Equal(2, seen.status);
        }
    }
}
