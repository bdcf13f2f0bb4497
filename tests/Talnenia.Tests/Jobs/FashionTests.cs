/*
 * Checks that the fashion show request sends the chosen value, 1, as a single byte in the packet
 * the shared JobClient captured.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class FashionTests
    {
        private readonly JobClient mClient;

        public FashionTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void ShowingFashionSendsTheChoice()
        {
            JobClient.Sys<FashionSystem>().FashionShowRequest(1);
            Assert.Equal(1, mClient.Sent(4400).readByte());
        }
    }
}
