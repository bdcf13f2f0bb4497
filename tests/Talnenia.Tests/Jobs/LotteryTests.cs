/*
 * Checks the equipment draw on the shared client. A coin draw sends 4964 with an empty body. A
 * pushed 0x1001 frame leads the client to send 4962. A paid draw the server refuses shows the text
 * of its message code.
 */
using System.Collections.Generic;
using CommonUI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class LotteryTests
    {
        private readonly JobClient mClient;

        public LotteryTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void DrawingWithCoinsSendsTheDraw()
        {
            JobClient.Sys<EquipExtractionSystem>().EquipExtractionCoinRequest();
            Assert.Empty(mClient.Sent(4964).toBytes());
        }

        [Fact]
        public void AGuideToTheDrawOpensItsPanelWhichAsksForItsInfo()
        {
            // Drain drops what was sent earlier, so Sent(4962) can only match a request caused by
            // this push.
            mClient.Drain();
            // The client itself sends the 4962 checked below, in reaction to this frame; it is not
            // a reply to an earlier request.
            mClient.Push(0x1001, 0, s =>
            {
                s.writeByte(3);
                s.writeShort(0);
                s.writeByte(0);
                s.writeByte(10);
                s.writeByte(0);
            });
            Assert.Empty(mClient.Sent(4962).toBytes());
        }

        [Fact]
        public void APaidDrawRefusedForDiamondsShowsItsMessageCodesText()
        {
            // The tips other tests left would show first. The refusal carries message code 1001
            // and no parameters.
            MFUIAlertManager.Instance.ClearAllFloatingTips();
            // A non-zero option byte (1 here) marks the frame as a refusal and not as a success.
            mClient.Push(4965, 1, s =>
            {
                s.writeShort(1001);
                s.writeByte(0);
            });
            // The UI's frame (the host's) starts the tip.
            for (int i = 0; i < 60 && !UIConsole.Dump().Contains("Not enough diamonds."); i++)
            {
                // The UI is given up to 60 frames of 0.03 s for the tip to show up in the console
                // dump.
                UIDriver.Update(0.03f);
            }
            Assert.Contains("Not enough diamonds.", UIConsole.Dump());
        }
    }
}
