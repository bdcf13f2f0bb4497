using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Rows 39 and 42: a divination draw and accepting a task.</summary>
    [Collection(JobSystems.Collection)]
    public class DivineTaskTests
    {
        [Fact]
        public void TenDiamondDrawSendsItsKind()
        {
            JobSystems.System<DivineSystem>().RequestDivine(kDivineType.kDivineDiamondTen);
            Assert.Equal(new byte[] { 3 }, JobSystems.SentBytes(GameProtocol.DIVINE_REQUEST));
        }

        [Fact]
        public void AcceptingATaskSendsItsId()
        {
            JobSystems.System<TaskSystem>().SendAcceptTaskRequest(10101);
            Assert.Equal(10101, JobSystems.Sent(5636).readInt());
        }
    }
}
