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

        /// <summary>
        /// A dialogue camera refused for a missing actor (an NPC not on the map) leaves no dialogue
        /// open, so the next NPC talk is not refused as if one were.
        /// </summary>
        [Fact]
        public void ADialogueRefusedForAMissingActorLeavesNoneOpen()
        {
            UnityEngine.GameObject root = new UnityEngine.GameObject("RegionCameraRoot");
            UnityEngine.GameObject camera = new UnityEngine.GameObject("RegionCamera");
            camera.AddComponent<UnityEngine.Camera>();
            camera.transform.parent = root.transform;
            RRegionCamera regionCamera = new RRegionCamera(null);
            try
            {
                Assert.False(regionCamera.Open(null, null, () => { }));

                Assert.False((bool)typeof(RRegionCamera).GetField("bDlg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(regionCamera));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(regionCamera.GetRegionCamera().gameObject);
                UnityEngine.Object.DestroyImmediate(root);
            }
        }
    }
}
