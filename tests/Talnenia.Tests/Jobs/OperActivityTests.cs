using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 38: events and gift codes.</summary>
    [Collection(JobSystems.Collection)]
    public class OperActivityTests
    {
        [Fact]
        public void GiftCodeGoesOutAsTyped()
        {
            JobSystems.System<OperActivitySystem>().RequestCDKeytOper(5, "AB12-CD34");
            Assert.Equal("AB12-CD34", JobSystems.Sent(13872).readString());
        }
    }
}
