using Xunit;

namespace Talnenia.Tests
{
    public class BuildTests
    {
        [Fact]
        public void ServersPrintTheirPassportKey()
        {
            Assert.Equal(0, Servers.Program.Main(new string[] { "--print-modulus" }));
        }
    }
}
