/*
 * Tests that a power reply delivered to BookPowerSystem is parsed into a map keyed by help id. The
 * map is handed to enterBpInfoHandle and also kept on the system.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 41: the "get stronger" handbook.</summary>
    [Collection(JobSystems.Collection)]
    public class BookPowerTests
    {
        [Fact]
        public void PowerReplyFillsTheMapThePanelReads()
        {
            BookPowerSystem sys = JobSystems.System<BookPowerSystem>();
            BookPowerResponse seen = null;
            sys.enterBpInfoHandle = r => seen = r;
            try
            {
                // One entry: help id 5 at 1500 power, can be raised, two items (901 not owned, 902 owned).
                JobSystems.Deliver(4419, fs =>
                {
                    fs.writeByte(1);
                    // These are the id, power, can-raise flag and item count. The count of 2 tells
                    // the parser how many item/status pairs follow.
                    fs.writeInt(5); fs.writeInt(1500); fs.writeByte(1); fs.writeByte(2);
                    fs.writeInt(901); fs.writeByte(0);
                    fs.writeInt(902); fs.writeByte(1);
                });
                // The system keeps the same map object the response carries, not a copy.
                Assert.Same(seen.bookPowerDataMap, sys.bookPowerMap);
                BookPowerData data = sys.bookPowerMap[5];
                Assert.Equal(1500, data.fightPont);
                Assert.Equal(1, data.isCanUp);
                Assert.Equal(new int[] { 901, 902 }, data.itemId);
                Assert.Equal(new byte[] { 0, 1 }, data.status);
            }
            finally
            {
                // Restored in finally so the handle holding seen does not outlive this test.
                sys.enterBpInfoHandle = null;
            }
        }
    }
}
