/*
 * These tests drive the asset bundle loader in the order the client uses it. A test requests a
 * bundle with GetAB, runs the queued work with ProcessPending, and watches the OnFinishLoading
 * event. Only after that does it fetch instances with GetObject. The loader and its event are
 * static, so each test unhooks its handler and calls CleanByScene in a finally block. The
 * placeholder test also reloads the shipped settings, so later tests in the shared "ProjectSystem
 * settings" collection see the real values. The last test checks how PlayerProfile orders its
 * saved accounts and caps how many it keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Talnenia.Tests
{
    /// <summary>
    /// Loading art through AssetBundleUti as the client's loaders do (GetAB, the finish event,
    /// GetObject), and the accounts PlayerProfile remembers.
    /// </summary>
    [Collection("ProjectSystem settings")]
    public class AssetLoadingTests
    {
        /// <summary>
        /// Records each finish callback as "resname success" in call order, so a test can check the
        /// whole sequence of loads against one list.
        /// </summary>
        private class Finished
        {
            public List<string> m_Calls = new List<string>();

            public void OnFinish(string url, string resname, Type type, bool success, string errorcode)
            {
                m_Calls.Add(resname + " " + success);
            }
        }

        [Fact]
        public void BundleLoadFinishesLaterAndHandsOutItsOwnInstance()
        {
            // A GUID in the name keeps each run's bundle file apart, and the finally block deletes
            // it.
            string path = Path.Combine(Path.GetTempPath(), "talnenia-" + Guid.NewGuid().ToString("N") + ".assetBundles");
            File.WriteAllBytes(path, new byte[] { 1 });
            Finished finished = new Finished();
            AssetBundleUti.OnFinishLoading += finished.OnFinish;
            try
            {
                string url = ProjectSystem.PrefixPlatform + path;
                // GetAB accepts the request at once, but the object is not ready yet: GetObject
                // returns null until ProcessPending has run.
                Assert.True(AssetBundleUti.GetAB(url, "hero", typeof(GameObject)));
                Assert.Null(AssetBundleUti.GetObject(url, "hero", typeof(GameObject)));

                // This is the step that completes the queued load and fires OnFinishLoading once,
                // giving the single "hero True" entry.
                AssetBundleUti.ProcessPending();
                Assert.Equal(new List<string> { "hero True" }, finished.m_Calls);
                ABData first = AssetBundleUti.GetObject(url, "hero", typeof(GameObject));
                ABData second = AssetBundleUti.GetObject(url, "hero", typeof(GameObject));
                // Each GetObject call hands out its own instance, named "url resname". Both
                // instances are disposed.
                Assert.Equal(url + " hero", first.gameobject.name);
                Assert.NotSame(first.gameobject, second.gameobject);
                first.Dispose();
                second.Dispose();
            }
            finally
            {
                AssetBundleUti.OnFinishLoading -= finished.OnFinish;
                // Clears the loader's cached bundles so the next test starts with none.
                AssetBundleUti.CleanByScene();
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingBundleFailsUnlessPlaceholdersStandIn()
        {
            string settings = Path.Combine(Path.GetTempPath(), "talnenia-project-" + Guid.NewGuid().ToString("N") + ".txt");
            string url = ProjectSystem.PrefixPlatform + Path.Combine(Path.GetTempPath(), "no-such-" + Guid.NewGuid().ToString("N") + ".assetBundles");
            Finished finished = new Finished();
            AssetBundleUti.OnFinishLoading += finished.OnFinish;
            try
            {
                // With ART_PLACEHOLDERS=0, loading the missing bundle reports "a False" and
                // GetObject gives null.
                File.WriteAllText(settings, "ART_PLACEHOLDERS=0\n");
                ProjectSystem.LoadSettings(settings);
                AssetBundleUti.GetAB(url, "a", typeof(GameObject));
                AssetBundleUti.ProcessPending();
                Assert.Null(AssetBundleUti.GetObject(url, "a", typeof(GameObject)));

                // The flag is read when LoadSettings runs. After reloading with 1, the same
                // missing path reports "b True", because a placeholder stands in.
                File.WriteAllText(settings, "ART_PLACEHOLDERS=1\n");
                ProjectSystem.LoadSettings(settings);
                AssetBundleUti.GetAB(url, "b", typeof(GameObject));
                AssetBundleUti.ProcessPending();
                Assert.Equal(new List<string> { "a False", "b True" }, finished.m_Calls);
            }
            finally
            {
                AssetBundleUti.OnFinishLoading -= finished.OnFinish;
                AssetBundleUti.CleanByScene();
                File.Delete(settings);
                // Restores the shipped settings file so the changed flag does not leak into other
                // tests.
                ProjectSystem.LoadSettings(Application.streamingAssetsPath + ProjectSystem.SETTINGS_FILE);
            }
        }

        [Fact]
        public void ProfileKeepsTheNewestAccountsFirst()
        {
            // This saves user0 to user(MAX_USERS+1), then saves user3 again. The check that
            // users[1] is user6 means the loop's last save is user6, so these assertions assume
            // MAX_USERS is 5. In that case the list after the loop runs from user6 down to user2,
            // and re-saving user3 moves it to the front, which drops user1.
            for (int i = 0; i < PlayerProfile.MAX_USERS + 2; i++)
            {
                PlayerProfile.SaveUserInfo("user" + i, "pw" + i);
            }
            PlayerProfile.SaveUserInfo("user3", "new");
            // An empty username must not become an entry: users[0] is still user3 afterwards.
            PlayerProfile.SaveUserInfo(string.Empty, "ignored");
            LocalUserInfo[] users = PlayerProfile.LoadUserInfo();

            Assert.Equal(PlayerProfile.MAX_USERS, users.Length);
            Assert.Equal("user3", users[0].username);
            Assert.Equal("new", users[0].password);
            Assert.Equal("user6", users[1].username);
            Assert.DoesNotContain(users, u => u.username == "user1");
        }
    }
}
