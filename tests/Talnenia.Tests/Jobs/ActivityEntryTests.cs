/*
 * Activity entry and spar invitation jobs, each traced through the client to the frame its system
 * writes. JobSystems supplies the subsystem, reads the body of the next sent frame with a given
 * id, or delivers a server frame to panels that are open. The reads have to follow the order in
 * which the fields are written, and each one must use the field's width: byte, short, int or long.
 * The panel tests open their panel before any frame is delivered, so the answer has something to
 * fill, and close it in a finally block.
 */
using CommonUI;
using CommonUI.Editor.UI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// Rows 49-54, 56: entering the activity battles and inviting to a spar. There is no
    /// battle server, so each job is followed as far as the request its system puts on the wire.
    /// </summary>
    [Collection(JobSystems.Collection)]
    public class ActivityEntryTests
    {
        [Fact]
        public void HubEntriesSendTheirStep()
        {
            ActivitySystem sys = JobSystems.System<ActivitySystem>();
            // Each hub entry sends a one-byte body that holds only the value passed.
            sys.LadderEnterRequest(1);
            Assert.Equal(new byte[] { 1 }, JobSystems.SentBytes(8562));
            sys.MurlocsEnterRequest(0);
            Assert.Equal(new byte[] { 0 }, JobSystems.SentBytes(8530));
            sys.EudemonsAbyssEnterRequest(2);
            Assert.Equal(new byte[] { 2 }, JobSystems.SentBytes(12292));
        }

        [Fact]
        public void EndlessDefenceRoundReportsActorBeforeVip()
        {
            EndlessDefenceSystem sys = JobSystems.System<EndlessDefenceSystem>();
            sys.SendEnterEndlessDefenceRequest(0);
            // The enter request sends its single byte argument, 0 here.
            Assert.Equal(0, JobSystems.Sent(8504).readByte());
            // A wave ends with the actor at 80%, the guarded VIP at 45%, 3 deaths.
            sys.SendEndlessDefenceRoundRequest(7, 45, 80, 3);
            FieldStream body = JobSystems.Sent(8512);
            Assert.Equal(7, body.readInt());
            // The arguments were passed VIP first (45) and actor second (80), but the body is
            // expected to carry the actor's 80 before the VIP's 45.
            Assert.Equal(80, body.readInt());
            Assert.Equal(45, body.readInt());
            Assert.Equal(3, body.readInt());
        }

        [Fact]
        public void TeamDungeonChallengeSendsLevelAndGrade()
        {
            // Arguments 3001, 2 and 0 go out as an int and two bytes, in that order.
            JobSystems.System<TeamReplicaSystem>().ChallengeRequest(3001, 2, 0);
            FieldStream body = JobSystems.Sent(8482);
            Assert.Equal(3001, body.readInt());
            Assert.Equal(2, body.readByte());
            Assert.Equal(0, body.readByte());
        }

        [Fact]
        public void PvpMatchApplicationSendsTheFunction()
        {
            // The function id is sent as an int, then the second argument as a byte.
            JobSystems.System<PVPSystem>().ApplyEnterRequest(40160501, 0);
            FieldStream body = JobSystems.Sent(9984);
            Assert.Equal(40160501, body.readInt());
            Assert.Equal(0, body.readByte());
        }

        [Fact]
        public void PvpInfoShowsTheBuyButtonOnlyWithNoAttemptsLeft()
        {
            // Created before the frames are delivered so that it receives them, and disposed in
            // the finally block whatever the asserts do.
            MFUIPVPPanel panel = new MFUIPVPPanel();
            try
            {
                // Open, 0 of 5 attempts left, price 10, 0 of 1 bought, 3 fights, 1 win.
                JobSystems.Deliver(10009, fs =>
                {
                    fs.writeByte(1); fs.writeInt(0); fs.writeShort(5); fs.writeInt(10);
                    fs.writeByte(0); fs.writeByte(1); fs.writeInt(3); fs.writeInt(1);
                });
                // The label is expected to show attempts left over the total, 0 and 5 from the
                // frame.
                Assert.Equal("0/5", ((UELabel)panel.GetUI("Txt_totalnum")).Text);
                Assert.True(panel.GetUI("Btn_buynum").Visible);

                JobSystems.Deliver(10009, fs =>
                {
                    // The same frame with 2 attempts left should hide the buy button.
                    fs.writeByte(1); fs.writeInt(2); fs.writeShort(5); fs.writeInt(10);
                    fs.writeByte(0); fs.writeByte(1); fs.writeInt(3); fs.writeInt(1);
                });
                Assert.False(panel.GetUI("Btn_buynum").Visible);
            }
            finally
            {
                panel.Dispose();
            }
        }

        [Fact]
        public void SparInviteAndAnswerCarryTheStateOnlyWhenAccepting()
        {
            LearnSystem sys = JobSystems.System<LearnSystem>();
            // The invite carries the target's role id as a long.
            sys.LearnSendInviteRequest(42L);
            Assert.Equal(42L, JobSystems.Sent(10016).readLong());
            // A refusal (1) carries no state.
            sys.LearnSubmitInviteRequest(1, 9);
            Assert.Equal(new byte[] { 1 }, JobSystems.SentBytes(10020));
            // An acceptance (2) is expected to add the state, 9, as a second byte after the
            // answer.
            sys.LearnSubmitInviteRequest(2, 9);
            FieldStream accept = JobSystems.Sent(10020);
            Assert.Equal(2, accept.readByte());
            Assert.Equal(9, accept.readByte());
        }

        [Fact]
        public void LadderReopenedAfterAFightFillsItsRows()
        {
            // The player's own role id; the second row of the frame uses it so that only that row
            // counts as the player's.
            long me = RoleDataManager.getInstance().characterInfo.roleID;
            MFUIMgr.OpenUIPanel(637861887u);
            try
            {
                // Open, rank 2 with 0 points after one fight; rows: Bobby 1 point, the player 0.
                JobSystems.Deliver(8561, fs =>
                {
                    fs.writeByte(1); fs.writeShort(2); fs.writeInt(0); fs.writeInt(1); fs.writeString("0");
                    // Row one belongs to me + 1 and row two to the player, so only row two should
                    // get the Img_wo marker.
                    fs.writeShort(2); fs.writeInt(0); fs.writeByte(2);
                    fs.writeShort(1); fs.writeLong(me + 1); fs.writeString("Bobby"); fs.writeInt(1);
                    fs.writeShort(2); fs.writeLong(me); fs.writeString("Alice"); fs.writeInt(0);
                    fs.writeByte(0);
                });
                Assert.Null(UIConsole.Find("Cvs_paiming1/Img_wo"));
                Assert.NotNull(UIConsole.Find("Cvs_paiming2/Img_wo"));
                // Neither 200 nor 10 appears in the frame, so these texts have to come from data
                // other than this answer.
                Assert.Equal("x200", ((UELabel)UIConsole.Find("Cvs_paiming2/Txt_num1")).Text);
                Assert.Equal("Reward at 10 points", ((UELabel)UIConsole.Find("Txt_shuoming1")).Text);
                // Cvs_moren is expected to be gone once the rows are filled.
                Assert.Null(UIConsole.Find("Cvs_moren"));
            }
            finally
            {
                // Closing in the finally block keeps the panel from staying open for later tests.
                MFUIMgr.CloseUIPanel(637861887u);
            }
        }
    }
}
