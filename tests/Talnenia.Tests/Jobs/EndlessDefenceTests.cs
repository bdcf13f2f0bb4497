/*
 * Checks how endless defence and abyss replies reach the client. A card reply goes to the system's
 * OnMsgHandle listener, and the settle panel's cards are driven with UIDriver ticks and UIConsole
 * taps. The defence panel reads its reply against the battle buff table, and a result reply opens
 * its own panel. Panels opened here are closed by id in finally and the listener is reset, because
 * the systems are shared across the collection.
 */
using CommonUI;
using CommonUI.Editor.UI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// Rows 49 and 51: the endless defence's panel and flop, whose replies reach it through the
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
            // The listener keeps whatever protocol the system hands on, so the test can check its
            // type.
            sys.OnMsgHandle = p => seen = p;
            try
            {
                // A card turned: 200 gold, the next turn free.
                JobSystems.Deliver(9493, fs =>
                {
                    fs.writeInt(20100003); fs.writeInt(200); fs.writeInt(0);
                });
                BRS_PVE_Response_Card card = Assert.IsType<BRS_PVE_Response_Card>(seen);
                Assert.Equal(20100003, card.ItemId);
                Assert.Equal(200, card.ItemNum);
            }
            finally
            {
                // Reset so the shared system does not keep calling into this test.
                sys.OnMsgHandle = null;
            }
        }

        [Fact]
        public void ACardTappedBeforeTheFirstTurnsReplyLeavesThatReplyToTheFirstCard()
        {
            // One free flip over three identical cards, so whichever card opens shows the same
            // item.
            FlipCards cards = new FlipCards { freeFilpNum = 1 };
            for (int i = 0; i < 3; i++)
            {
                cards.itemList.Add(new ItemInfo { itemId = 20100003, itemNum = 200 });
            }
            // The panel opened next reads its cards from this field on the system.
            JobSystems.System<EndlessDefenceSystem>().cardInfo = cards;
            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_EndlessDefenceSettle);
            try
            {
                // The cards are shown, turned, gathered and dealt before they take a tap.
                for (int i = 0; i < 200; i++)
                {
                    // 200 ticks of 0.05 s advance the panel by ten seconds of UI time before any
                    // tap.
                    UIDriver.Update(0.05f);
                }
                MFUICardNode first = (MFUICardNode)UIConsole.Find("MFUICardNode@1");
                MFUICardNode second = (MFUICardNode)UIConsole.Find("MFUICardNode@2");
                UIConsole.Tap("MFUICardNode@1");
                UIConsole.Tap("MFUICardNode@2");
                // Only one flip request is taken and only one reply is delivered, while two cards
                // were tapped.
                JobSystems.Sent(9492);
                JobSystems.Deliver(9493, fs => { fs.writeInt(20100003); fs.writeInt(200); fs.writeInt(0); });
                Assert.True(first.IsOpen());
                // That reply opens the first card, not the one tapped last.
                Assert.False(second.IsOpen());
            }
            finally
            {
                MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_EndlessDefenceSettle);
            }
        }

        [Fact]
        public void DefencePanelShowsTheOfferedAndTheBoughtBuffsFromBattleBuffCsv()
        {
            MFUIMgr.OpenUIPanel(637730815u);
            try
            {
                // Open, 5 free resets at 20, wave 0 of 3, camp 100, Camp ward (801) bought; Power (1)
                // and Camp ward offered; the refresh 100 gold; challenge open, no paid reset of 0.
                JobSystems.Deliver(8497, fs =>
                {
                    fs.writeByte(1); fs.writeInt(5); fs.writeInt(20); fs.writeInt(0); fs.writeInt(3);
                    fs.writeInt(100); fs.writeInt(801); fs.writeByte(2); fs.writeInt(1); fs.writeInt(801);
                    fs.writeInt(20100003); fs.writeInt(100); fs.writeByte(1); fs.writeInt(0); fs.writeInt(0);
                });
                Assert.Equal("Power", ((UELabel)UIConsole.Find("Cvs_buff1/buffname")).Text);
                // The price 300 is not in the reply, so it comes from the table row of Camp ward
                // (801), the second offered buff.
                Assert.Equal("300", ((UELabel)UIConsole.Find("Cvs_buff2/txt_jiage")).Text);
                // Only two buffs are offered, so there is no third slot.
                Assert.Null(UIConsole.Find("Cvs_buff3"));
                Assert.Equal("Camp ward", ((UELabel)UIConsole.Find("cvs_curbuff/Txt_name")).Text);
            }
            finally
            {
                MFUIMgr.CloseUIPanel(637730815u);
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
                // The result reply itself opened this panel; the test only looks it up.
                Assert.IsType<MFUIEudemonsAbyssResult>(MFUIMgr.GetMFUI(806617087u));
            }
            finally
            {
                MFUIMgr.CloseUIPanel(806617087u);
            }
        }
    }
}
