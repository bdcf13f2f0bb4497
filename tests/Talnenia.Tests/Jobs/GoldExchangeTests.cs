/*
 * Sends a gold exchange and feeds its reply back. OnGetGoldNum must receive the gain and the crit
 * text on success and must not be called on a refusal.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 33: the "money lady" exchange of diamonds for gold.</summary>
    [Collection(JobSystems.Collection)]
    public class GoldExchangeTests
    {
        [Fact]
        public void ExchangeSendsAndItsGainReachesThePanel()
        {
            GoldExchangeSystem sys = JobSystems.System<GoldExchangeSystem>();
            int gain = -1;
            string crit = null;
            sys.OnGetGoldNum = (g, c, cur, max, d, m) => { gain = g; crit = c; };

            sys.requestGoldExchange();
            // The request is matched by the message id that a new GoldExchangeRequest reports.
            JobSystems.Sent(new GoldExchangeRequest().MessageId());
            // Only the first two reply fields are checked; they arrive as the first two callback
            // arguments, 2500 and crit2.
            JobSystems.Deliver(4391, fs => { fs.writeInt(2500); fs.writeString("crit2"); fs.writeInt(3); fs.writeInt(10); fs.writeInt(90); fs.writeInt(7500); });
            Assert.Equal(2500, gain);
            Assert.Equal("crit2", crit);
        }

        [Fact]
        public void RefusedExchangeGivesNoGold()
        {
            GoldExchangeSystem sys = JobSystems.System<GoldExchangeSystem>();
            bool called = false;
            sys.OnGetGoldNum = (g, c, cur, max, d, m) => called = true;
            // A refusal carries only the server's message (id, no parameters).
            JobSystems.Deliver(4391, 1, fs => { fs.writeInt(90001); fs.writeByte(0); });
            Assert.False(called);
        }
    }
}
