using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// Rows 49 and 51: the endless defence's flop, whose card replies reach its panel through the
    /// system; the abyss's result.
    /// </summary>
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

        [Fact]
        public void AbyssResultOpensItsPanelWithTheStageAndItsReward()
        {
            // Won (0), type 10: stage 41010001 with one star and 150 gold, no other rewards.
            BRS_PVE_Response_Result res = (BRS_PVE_Response_Result)JobSystems.Deliver(9479, fs =>
            {
                fs.writeByte(0); fs.writeByte(10);
                fs.writeByte(1); fs.writeInt(41010001); fs.writeByte(1);
                fs.writeByte(1); fs.writeInt(20100003); fs.writeInt(150);
                fs.writeByte(0); fs.writeByte(0);
            });
            try
            {
                EudemosAdyssInfo stage = Assert.Single(res.eudemoAdyList);
                Assert.Equal(41010001, stage.levelId);
                Assert.Equal(1, stage.star);
                Assert.Equal(150, Assert.Single(stage.itemList).itemNum);
                Assert.Empty(res.rewardList);
                Assert.IsType<MFUIEudemonsAbyssResult>(MFUIMgr.GetMFUI(806617087u));
            }
            finally
            {
                MFUIMgr.CloseUIPanel(806617087u);
            }
        }
    }
}
