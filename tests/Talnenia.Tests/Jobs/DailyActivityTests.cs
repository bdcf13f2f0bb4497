/*
 * Feeds a liveness reply to the daily activity system, checks what its OnMsgHandle listener
 * receives, then checks the chest claim request.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 37: daily liveness and its chests.</summary>
    [Collection(JobSystems.Collection)]
    public class DailyActivityTests
    {
        [Fact]
        public void LivenessReachesThePanelAndAChestClaimSendsItsId()
        {
            DailyActivitySystem sys = JobSystems.System<DailyActivitySystem>();
            GetDailyActivityInfoResponse seen = null;
            sys.OnMsgHandle = p => seen = p as GetDailyActivityInfoResponse;
            // 35 liveness; chests at 30 (claimable, one reward) and 60 (locked, none); no tasks.
            JobSystems.Deliver(5653, fs =>
            {
                fs.writeInt(35);
                fs.writeByte(2);
                fs.writeInt(30); fs.writeByte(1); fs.writeByte(1); fs.writeInt(1001); fs.writeInt(5);
                fs.writeInt(60); fs.writeByte(0); fs.writeByte(0);
                fs.writeByte(0);
            });
            Assert.Equal(35, seen.currentActive);
            // totalActive is 60 although no total is written: the only 60 in the body is the last
            // chest's threshold.
            Assert.Equal(60, seen.totalActive);
            Assert.Equal(5, seen.treasureRewardList[0][1001]);
            Assert.False(sys.CheckActivityGeted());

            // The chest is claimed by its threshold, 30, sent as an int.
            sys.SendGetTreasureBoxRequest(30);
            Assert.Equal(30, JobSystems.Sent(5654).readInt());
        }
    }
}
