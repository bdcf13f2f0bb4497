using System.Reflection;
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

        /// <summary>
        /// Entering a map waits for two reports, the scene's and the player's: the scene load alone
        /// does not finish the entry.
        /// </summary>
        [Fact]
        public void TheSceneLoadAloneDoesNotFinishTheMapEntry()
        {
            RegionMapMgr mgr = new RegionMapMgr(null);
            int done = 0;
            PrepareDone callback = (scene, percent) => done++;
            typeof(RegionMapMgr).GetField("mEnterPrepareDone", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mgr, callback);
            typeof(RegionMapMgr).GetField("mRegionMapSystem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mgr, new RegionMapSystem());

            new RSceneData(mgr).SceneLoad(null);

            Assert.Equal(0, done);
        }
    }
}
