using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 49: the endless defence's flop, whose card replies reach its panel through the system.</summary>
    [Collection(JobSystems.Collection)]
    public class EndlessDefenceTests
    {
        [Fact]
        public void FlopCardRepliesReachThePanelListener()
        {
            EndlessDefenceSystem sys = JobSystems.System<EndlessDefenceSystem>();
            Protocol seen = null;
            sys.OnMsgHandle = p => seen = p;
            try
            {
                // A card turned: 200 gold, the next turn free.
                JobSystems.Deliver(9493, fs =>
                {
                    fs.writeInt(20100003); fs.writeInt(200); fs.writeInt(0);
                });
                BRS_PVE_Response_Card card = Assert.IsType<BRS_PVE_Response_Card>(seen);
                Assert.Equal(20100003, (int)card.ItemId);
                Assert.Equal(200, (int)card.ItemNum);
            }
            finally
            {
                sys.OnMsgHandle = null;
            }
        }
    }
}
