using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 38: events and gift codes.</summary>
    [Collection(JobClient.Collection)]
    public class OperActivityTests
    {
        [Fact]
        public void GiftCodeGoesOutAsTyped()
        {
            JobClient.System<OperActivitySystem>().RequestCDKeytOper(5, "AB12-CD34");
            Assert.Equal("AB12-CD34", JobClient.Sent(13872).readString());
        }
    }
}
