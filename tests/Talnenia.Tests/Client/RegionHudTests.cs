using CommonUI.Editor.UI;
using CommonUI.Node;
using Xunit;

namespace Talnenia.Tests.Client
{
    [Collection("Jobs")]
    public class RegionHudTests
    {
        /// <summary>
        /// Leaving the city disposes the HUD layer of the main city form, which removes itself from its parent.
        /// </summary>
        [Fact]
        public void LeavingTheCityDisposesTheHudOnceAndTakesItOffTheForm()
        {
            DisplayNode root = new DisplayNode("zhuUI");
            RegionHUDController hud = new RegionHUDController(new UECanvas());
            root.AddChild(hud);

            hud.Dispose();

            Assert.True(hud.IsDispose);
            Assert.Equal(-1, root.GetChildIndex(hud));
        }
    }
}
