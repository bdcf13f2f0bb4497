/*
 * Checks that a skill change request sends the skill as an int followed by the kind as a byte,
 * read back through the shared JobClient.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class SkillsTests
    {
        private readonly JobClient mClient;

        public SkillsTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void ChangingASkillSendsSkillAndKind()
        {
            JobClient.Sys<SkillSystem>().SkillChangeRequest(101, 1);
            FieldStream sent = mClient.Sent(5122);
            Assert.Equal(101, sent.readInt());
            Assert.Equal(1, sent.readByte());
        }
    }
}
