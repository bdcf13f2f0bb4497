/*
 * These tests cover ProjectSystem's key=value settings. ParseSettings turns text into a
 * dictionary, and LoadSettings reads a file into the static properties, falling back to defaults
 * for missing keys. Tests that load another file restore the shipped one in finally, since the
 * values are static and shared with the asset-loading tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Talnenia.Tests
{
    /// <summary>
    /// ProjectSystem's settings: the file that ships with the client points every server at this
    /// machine, and the parsing rules of the file.
    /// </summary>
    [Collection("ProjectSystem settings")]
    public class ProjectSystemTests
    {
        [Fact]
        public void ShippedSettingsPointAtThisMachine()
        {
            // SETTINGS_FILE is appended directly to streamingAssetsPath, so it must carry its own
            // leading separator.
            string path = UnityEngine.Application.streamingAssetsPath + ProjectSystem.SETTINGS_FILE;
            Dictionary<string, string> settings = ProjectSystem.ParseSettings(File.ReadAllText(path));
            foreach (string key in new string[] { "MF_YHT_URL", "MF_GAME_URL", "VOICE_URL", "UPDATE_REMOTE_ROOT_URL" })
            {
                Assert.Equal("127.0.0.1", new Uri(settings[key]).Host);
            }
            Assert.StartsWith("127.0.0.1:", settings["BATTLE_EDITOR_IP"]);
            Assert.Equal("0", settings["PROXY_URL"]);
        }

        [Fact]
        public void SettingsLinesAreTrimmedAndTheLastOneWins()
        {
            // Trace: the "#" line, the line with no '=', and "=2" (empty key) are skipped. " A = 1
            // " is trimmed, and the later "A=3" overwrites it. "B=x=y" splits only at the first
            // '='. That gives 2 keys.
            Dictionary<string, string> settings = ProjectSystem.ParseSettings("# comment\r\n A = 1 \nno equals sign\n=2\nA=3\nB=x=y\n");
            Assert.Equal(2, settings.Count);
            Assert.Equal("3", settings["A"]);
            Assert.Equal("x=y", settings["B"]);
            // Null text gives an empty dictionary, not an exception.
            Assert.Empty(ProjectSystem.ParseSettings(null));
        }

        [Fact]
        public void MissingKeysFallBackToLocalDefaults()
        {
            string path = Path.Combine(Path.GetTempPath(), "talnenia-project-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, "VOICE_URL=http://127.0.0.1:9/v\n");
            try
            {
                ProjectSystem.LoadSettings(path);
                Assert.Equal("http://127.0.0.1:9/v", ProjectSystem.VOICE_URL);
                Assert.Equal("127.0.0.1", new Uri(ProjectSystem.MF_YHT_URL).Host);
                Assert.Null(ProjectSystem.GetSetting("NO_SUCH_KEY"));
                Assert.StartsWith(ProjectSystem.PrefixPlatform, ProjectSystem.StreamingAssets);
            }
            finally
            {
                File.Delete(path);
                ProjectSystem.LoadSettings(UnityEngine.Application.streamingAssetsPath + ProjectSystem.SETTINGS_FILE);
            }
        }
    }
}
