using Assets.Scripts.Game.Guide.Action;
using Xunit;

namespace Talnenia.Tests.Lua
{
    /// <summary>
    /// The guide's command steps, which the guide player runs once and then leaves.
    /// </summary>
    public class GuideActionTests
    {
        [Fact]
        public void TheProfessionStepReadsTheProfessionAndCompletes()
        {
            RoleDataManager.getInstance().characterInfo.prof = 3;
            PlayerProf step = new PlayerProf();

            step.onStart(GuidePlayer.getInstance());

            Assert.Equal(3, step.prof);
            Assert.True(step.isEnd());
        }
    }
}
