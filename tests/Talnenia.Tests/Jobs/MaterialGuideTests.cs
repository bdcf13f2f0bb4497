/*
 * Checks that a list-guide notify, delivered by JobSystems.Deliver as the receive path delivers
 * it, reaches FeedBackSystem's OnListGuideNotify with its sources parsed.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 59: the sources of a material the server found short.</summary>
    [Collection(JobSystems.Collection)]
    public class MaterialGuideTests
    {
        [Fact]
        public void ListGuideReachesThePanelWithItsSources()
        {
            FeedBackSystem sys = JobSystems.System<FeedBackSystem>();
            ResourceGuideNotify seen = null;
            FeedBackSystem.ListGuideEventHandler h = n => seen = n;
            // The handler is removed in finally, so later tests in the collection do not write
            // into this test's local.
            sys.OnListGuideNotify += h;
            try
            {
                // A list guide (type 2), no message parameters, two sources: the bag (3, usable) and the mall (16, not).
                JobSystems.Deliver(4097, fs =>
                {
                    fs.writeByte(2); fs.writeShort(0); fs.writeByte(0); fs.writeByte(2);
                    // Each source is a usable byte, a name string, a target byte and a parameter
                    // count, then that many strings. Only the mall has one, "7".
                    fs.writeByte(1); fs.writeString("bag"); fs.writeByte(3); fs.writeByte(0);
                    fs.writeByte(0); fs.writeString("mall"); fs.writeByte(16); fs.writeByte(1); fs.writeString("7");
                });
                Assert.Equal(2, seen.guideWayNum);
                Assert.Equal(new byte[] { 1, 0 }, seen.isUsableList.ToArray());
                Assert.Equal(3, seen.guideDataList[0].guideTarget);
                Assert.Equal(16, seen.guideDataList[1].guideTarget);
                Assert.Equal("7", seen.guideDataList[1].parmValueList[0]);
            }
            finally
            {
                sys.OnListGuideNotify -= h;
            }
        }
    }
}
