using Xunit;

namespace Talnenia.Tests
{
    public class BuildTests
    {
        [Fact]
        public void ServersProgramStarts()
        {
            Assert.Equal(0, Servers.Program.Main(new string[0]));
        }
    }
}
