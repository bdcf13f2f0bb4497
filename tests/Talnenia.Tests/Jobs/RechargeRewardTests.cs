/*
 * Checks that claiming a recharge award sends the award id as an int, and that OnReceiveReward
 * fires for the code 0 reply but not for code 1.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 32: first / cumulative recharge rewards.</summary>
    [Collection(JobSystems.Collection)]
    public class RechargeRewardTests
    {
        [Fact]
        public void ClaimSendsTheAwardAndOnlyASuccessCounts()
        {
            RechargeRewardSystem sys = JobSystems.System<RechargeRewardSystem>();
            int received = 0;
            // Kept in a local so finally can unsubscribe the same delegate.
            RechargeRewardSystem.HandleReceiveReward h = () => received++;
            sys.OnReceiveReward += h;
            try
            {
                sys.ReceiveRechargeRewardRequest(301);
                Assert.Equal(301, JobSystems.Sent((ushort)MessageID.CS_RECEIVE_RECHARGE_AWARD_REQUEST).readInt());
                // Not yet recharged enough: the server refuses and the panel is not told.
                JobSystems.Deliver((ushort)MessageID.SC_RECEIVE_RECHARGE_AWARD_RESPONSE, 1, fs => { fs.writeInt(90001); fs.writeByte(0); });
                Assert.Equal(0, received);
                // Same body as the refused reply with only the code changed, so the code alone
                // decides whether the reward counts.
                JobSystems.Deliver((ushort)MessageID.SC_RECEIVE_RECHARGE_AWARD_RESPONSE, 0, fs => { fs.writeInt(90001); fs.writeByte(0); });
                Assert.Equal(1, received);
            }
            finally
            {
                sys.OnReceiveReward -= h;
            }
        }
    }
}
