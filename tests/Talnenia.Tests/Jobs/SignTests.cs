/*
 * Checks that the sign-in info reply reaches OnSginInInfo and that claiming a reward sends the day
 * index as a single byte.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection(JobSystems.Collection)]
    public class SignTests
    {
        [Fact]
        public void SignInfoReachesThePanelCallback()
        {
            JobSystems.Start();
            SignSystem sys = JobSystems.System<SignSystem>();
            SignInfoResponse seen = null;
            sys.OnSginInInfo = r => seen = r;
            // Six bytes: the third is read as signTimes (5) and the fourth as todayNum (6).
            JobSystems.Deliver(13849, fs => { fs.writeByte(12); fs.writeByte(31); fs.writeByte(5); fs.writeByte(6); fs.writeByte(0); fs.writeByte(1); });
            Assert.Equal(5, seen.signTimes);
            Assert.Equal(6, seen.todayNum);
        }

        [Fact]
        public void ClaimingTodaySendsTheDayIndex()
        {
            JobSystems.System<SignSystem>().RequestSignReward(6);
            Assert.Equal(6, JobSystems.Sent(13856).readByte());
        }
    }
}
