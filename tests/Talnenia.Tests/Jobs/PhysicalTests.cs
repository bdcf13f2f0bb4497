/*
 * Checks the stamina purchase flow. The buy button first asks for the price with message 4384, and
 * the success callback counts only replies carrying code 0.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 34: buying stamina.</summary>
    [Collection(JobSystems.Collection)]
    public class PhysicalTests
    {
        [Fact]
        public void BuyButtonAsksForThePriceFirst()
        {
            PhysicalSystem sys = JobSystems.System<PhysicalSystem>();
            int cur = -1;
            sys.OnPhysicalInfo = (c, max, left, need) => cur = c;
            sys.BuyBuyPhysical();
            // The button sends the prompt request (4384), not the purchase.
            JobSystems.Sent(4384);
            // cur is bound to the callback's first argument and takes the reply's first int, 40.
            JobSystems.Deliver(4385, fs => { fs.writeInt(40); fs.writeInt(100); fs.writeInt(120); fs.writeInt(300); });
            Assert.Equal(40, cur);
        }

        [Fact]
        public void OnlyAPaidPurchaseCountsAsBought()
        {
            PhysicalSystem sys = JobSystems.System<PhysicalSystem>();
            int bought = 0;
            sys.OnBuySuccess = () => bought++;
            // Code 1 carries only a short body and leaves OnBuySuccess unfired; the code 0 reply
            // with the longer body fires it exactly once.
            JobSystems.Deliver(4387, 1, fs => { fs.writeInt(90001); fs.writeByte(0); });
            Assert.Equal(0, bought);
            JobSystems.Deliver(4387, 0, fs => { fs.writeInt(90001); fs.writeByte(0); fs.writeInt(160); fs.writeInt(200); fs.writeInt(0); fs.writeInt(0); });
            Assert.Equal(1, bought);
        }
    }
}
