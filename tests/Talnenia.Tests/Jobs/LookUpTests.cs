/*
 * Checks that looking at a player from the friend panel sends a CharacterInfoRequest carrying that
 * player's roleID, read back through JobClient's typed Sent.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class LookUpTests
    {
        private readonly JobClient mClient;

        public LookUpTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void LookingAtAPlayerAsksForHisInfo()
        {
            JobClient.Sys<LookUpCharactorSystem>().Look(77, PANEL_TYPE.FRIEND_PANEL);
            Assert.Equal(77, mClient.Sent<CharacterInfoRequest>().roleID);
        }
    }
}
