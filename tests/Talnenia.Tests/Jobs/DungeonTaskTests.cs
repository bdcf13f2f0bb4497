using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Rows 43-45 and 55: bounty, daily tasks, dungeon entry and sweep, honor rewards.</summary>
    [Collection(JobSystems.Collection)]
    public class DungeonTaskTests
    {
        [Fact]
        public void DungeonEntryIsTheFirstStepAndSweepSendsTheCount()
        {
            BattleSelectSystem sys = JobSystems.System<BattleSelectSystem>();
            sys.RequestLevelIn(2, 5);
            FieldStream entry = JobSystems.Sent(8452);
            Assert.Equal(2, entry.readInt());
            Assert.Equal(5, entry.readInt());
            Assert.Equal(0, entry.readByte());

            sys.RequestSweep(2, 5, 10);
            FieldStream sweep = JobSystems.Sent(8456);
            Assert.Equal(2, sweep.readInt());
            Assert.Equal(5, sweep.readInt());
            Assert.Equal(10, sweep.readShort());
        }

        [Fact]
        public void BountyRefreshAndDailyCountAreAsked()
        {
            TaskSystem sys = JobSystems.System<TaskSystem>();
            sys.SendRewardAnnouncementRequest(1);
            Assert.Equal(new byte[] { 1 }, JobSystems.SentBytes(5648));
            sys.SendDailyTaskNumRequest();
            JobSystems.Sent(new DailyTaskNumRequest().MessageId());
        }

        [Fact]
        public void HonorRewardNamesTheWinsItNeeds()
        {
            JobSystems.System<HonorSystem>().requestHonorGetReward(20);
            Assert.Equal(20, JobSystems.Sent(12808).readShort());
        }
    }
}
