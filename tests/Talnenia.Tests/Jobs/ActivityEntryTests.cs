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
            Assert.Equal(0, JobSystems.Sent(8504).readByte());
            // A wave ends with the actor at 80%, the guarded VIP at 45%, 3 deaths.
            sys.SendEndlessDefenceRoundRequest(7, 45, 80, 3);
            FieldStream body = JobSystems.Sent(8512);
            Assert.Equal(7, body.readInt());
            Assert.Equal(80, body.readInt());
            Assert.Equal(45, body.readInt());
            Assert.Equal(3, body.readInt());
        }

        [Fact]
        public void TeamDungeonChallengeSendsLevelAndGrade()
        {
            JobSystems.System<TeamReplicaSystem>().ChallengeRequest(3001, 2, 0);
            FieldStream body = JobSystems.Sent(8482);
            Assert.Equal(3001, body.readInt());
            Assert.Equal(2, body.readByte());
            Assert.Equal(0, body.readByte());
        }

        [Fact]
        public void PvpMatchApplicationSendsTheFunction()
        {
            JobSystems.System<PVPSystem>().ApplyEnterRequest(40160501, 0);
            FieldStream body = JobSystems.Sent(9984);
            Assert.Equal(40160501, body.readInt());
            Assert.Equal(0, body.readByte());
        }

        [Fact]
        public void SparInviteAndAnswerCarryTheStateOnlyWhenAccepting()
        {
            LearnSystem sys = JobSystems.System<LearnSystem>();
            sys.LearnSendInviteRequest(42L);
            Assert.Equal(42L, JobSystems.Sent(10016).readLong());
            // A refusal (1) carries no state.
            sys.LearnSubmitInviteRequest(1, 9);
            Assert.Equal(new byte[] { 1 }, JobSystems.SentBytes(10020));
            sys.LearnSubmitInviteRequest(2, 9);
            FieldStream accept = JobSystems.Sent(10020);
            Assert.Equal(2, accept.readByte());
            Assert.Equal(9, accept.readByte());
        }
    }
}
