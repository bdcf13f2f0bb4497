/*
 * Tests the activity list round trip. A request is sent, then a delivered reply is parsed into
 * ActivityInfo entries that go to the system's OnActivityList callback.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 48: the activity hub's list.</summary>
    [Collection(JobSystems.Collection)]
    public class ActivityHubTests
    {
        [Fact]
        public void ListRequestIsAnsweredIntoTheHubCallback()
        {
            ActivitySystem sys = JobSystems.System<ActivitySystem>();
            List<ActivityInfo> seen = null;
            sys.OnActivityList = l => seen = l;
            try
            {
                sys.ActivityListRequest();
                // After the request, SentBytes for code 13824 must be empty.
                Assert.Empty(JobSystems.SentBytes(13824));
                // Activity 3001 open, 2 of 5 tries used, extra tries cost 20, 1 of 3 bought today.
                JobSystems.Deliver(13825, fs =>
                {
                    fs.writeByte(1);
                    fs.writeInt(3001); fs.writeByte(1); fs.writeInt(2); fs.writeInt(5); fs.writeInt(20);
                    fs.writeByte(1); fs.writeByte(3);
                });
                // The reply's leading count of 1 yields exactly one entry.
                ActivityInfo info = Assert.Single(seen);
                Assert.Equal(3001, info.id);
                Assert.Equal(2, info.curNum);
                Assert.Equal(5, info.maxNum);
                Assert.Equal(20, info.price);
                Assert.Equal(1, info.buyNum);
                Assert.Equal(3, info.maxBuyNum);
            }
            finally
            {
                // Clearing the callback in finally, even when an assertion fails, stops the lambda
                // writing into this test's local later.
                sys.OnActivityList = null;
            }
        }
    }
}
