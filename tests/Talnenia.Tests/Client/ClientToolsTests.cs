/*
 * Unit tests of the client's small tools, each built from inline text or fresh objects and checked
 * by its results alone. The camera test is the only one that touches shared scene state: it
 * renames every existing "Camera" object before its checks and gives the names back in its finally
 * block. The state machine test passes its log through a private owner type, so the order of the
 * callbacks can be read afterwards.
 */
using System.Collections.Generic;
using DataTable;
using Xunit;

namespace Talnenia.Tests
{
    /// <summary>
    /// Rules of the client's small tools: default texts and build settings, the sync cache, the
    /// update list, the state machine, big-number conversion and the screen scale.
    /// </summary>
    public class ClientToolsTests
    {
        [Fact]
        public void IniParserReadsSettingsAndDisplayText()
        {
            // The input mixes a comment line, a section header, a key and value padded with
            // spaces, a quoted value with \n and \" escapes, and a line with no '='.
            IniParser ini = new IniParser("; comment\n[section]\nKEY = value \nTIP=\"two\\nlines \\\"q\\\"\"\nbad line\n", true);
            // The spaces around "value" are expected to be trimmed.
            Assert.Equal("value", ini.GetSetting("KEY"));
            // GetCSVString is expected to drop the outer quotes and turn \n into a newline and \"
            // into a quote.
            Assert.Equal("two\nlines \"q\"", ini.GetCSVString("TIP"));
            // A line without '=' is expected to define no key, not even one named after the whole
            // line.
            Assert.Null(ini.GetSetting("bad line"));
            Assert.Null(ini.GetCSVString("MISSING"));
        }

        [Fact]
        public void BuildSettingsSwitchesOnlyChangeOnKnownValues()
        {
            BuildProject.BPData data = new BuildProject.BPData();
            // "1" counts as true and "false" as false, while "maybe" is not a known value, so
            // BP_Log keeps its default. The '#' line leaves BP_Bin untouched, so it too keeps its
            // default; the asserts expect both defaults to be true.
            data.GetBPData("BP_PubilshVersion=1.4.0\nBP_Debug=1\nBP_Log=maybe\nBP_Fps=false\n# BP_Bin=false\n");
            Assert.Equal("1.4.0", data.BP_PubilshVersion);
            Assert.True(data.BP_Debug);
            Assert.True(data.BP_Log);
            Assert.False(data.BP_Fps);
            Assert.True(data.BP_Bin);
        }

        [Fact]
        public void CacheDropsTheLeastRecentlyUsed()
        {
            // Capacity 2. Adding 1 and 2, then updating 1, makes 2 the least recently used, so
            // adding 3 evicts 2. GetFirst is then expected to hand out "a2", then "c", then null
            // once the cache is empty.
            LRUCache<long, string> cache = new LRUCache<long, string>(2);
            cache.Add(1, "a");
            cache.Add(2, "b");
            cache.Update(1, "a2");
            cache.Add(3, "c");
            Assert.False(cache.ContainsKey(2));
            Assert.Equal("a2", cache.GetFirst());
            Assert.Equal("c", cache.GetFirst());
            Assert.Null(cache.GetFirst());
        }

        [Fact]
        public void UpdaterNeedsFilesNotPresentWithTheirMd5()
        {
            // The comment line and "broken line" are skipped, and c.mpq is rejected for its size
            // of -1, which leaves the two entries for a and b.
            List<GameUpdater.Entry> all = GameUpdater.ParseList("# list\na.mpq,10,AAA\nb.mpq,20,bbb\nbroken line\nc.mpq,-1,ccc\n");
            Assert.Equal(2, all.Count);
            // a.mpq's present hash "aaa" is expected to match the listed "AAA" despite the case,
            // so only b.mpq, whose hash differs, is needed.
            Dictionary<string, string> present = new Dictionary<string, string> { { "a.mpq", "aaa" }, { "b.mpq", "old" } };
            List<GameUpdater.Entry> needed = GameUpdater.NeededEntries(all, present);
            Assert.Single(needed);
            Assert.Equal("b.mpq", needed[0].m_Name);
        }

        /// <summary>
        /// Owner object for the state machine test; its log records every state callback in order.
        /// </summary>
        private class Counter
        {
            public List<string> m_Log = new List<string>();
        }

        /// <summary>
        /// A state that logs each of its callbacks with its own name, so the order of enter, run
        /// and exit shows in the owner's log.
        /// </summary>
        private class Step : State<Counter>
        {
            private string m_Name;

            public Step(string name)
            {
                m_Name = name;
            }

            protected override void Enter(Counter c)
            {
                c.m_Log.Add("enter " + m_Name);
            }

            protected override void Execute(Counter c)
            {
                c.m_Log.Add("run " + m_Name);
            }

            protected override void Exit(Counter c)
            {
                c.m_Log.Add("exit " + m_Name);
            }
        }

        [Fact]
        public void StateMachineExitsBeforeEntering()
        {
            Counter owner = new Counter();
            StateMachine<Counter> fsm = new StateMachine<Counter>(owner);
            Step a = new Step("a");
            // The expected log has no "enter a", so SetCurrentState is expected to set the state
            // without calling Enter.
            fsm.SetCurrentState(a);
            fsm.Update();
            fsm.ChangeState(new Step("b"));
            // A change to null is expected to be ignored: b stays current, it runs on the next
            // Update, and a stays the previous state.
            fsm.ChangeState(null);
            fsm.Update();
            Assert.Equal(new List<string> { "run a", "exit a", "enter b", "run b" }, owner.m_Log);
            Assert.Same(a, fsm.PreviousState());
        }

        [Fact]
        public void BigIntegerConvertsBetweenBases()
        {
            // 255 in base 10 is eight one-bits in base 2.
            Assert.Equal("11111111", new BigInteger("255", 10).ToString(2));
            // The sign is kept and the hex digits are expected in lower case.
            Assert.Equal("-ff", new BigInteger("-255", 10).ToString(16));
            // Leading zeros collapse to a single "0".
            Assert.Equal("0", new BigInteger("000", 10).ToString(2));
            // The digit 2 is invalid in base 2, so parsing is expected to throw.
            Assert.Throws<System.FormatException>(() => new BigInteger("12", 2));
        }

        [Fact]
        public void ScaleLooksTheCameraUpAgainUntilItIsThere()
        {
            // Cameras made by other tests are put aside: the first conversion finds none.
            List<UnityEngine.GameObject> aside = new List<UnityEngine.GameObject>();
            UnityEngine.GameObject other;
            // Each found object must be renamed, or Find would keep returning it and the loop
            // would never end.
            while ((other = UnityEngine.GameObject.Find("Camera")) != null)
            {
                other.name = "Camera (aside)";
                aside.Add(other);
            }
            UnityEngine.GameObject camera = null;
            try
            {
                // This call runs with no camera; the next assert expects a later call to look
                // again instead of keeping this failure.
                GUIScale.ConvertWidthFromPercent(0.5f);
                camera = new UnityEngine.GameObject("Camera");
                camera.AddComponent<UnityEngine.Camera>();
                // 0.5 of the width is half of the screen width in pixels.
                Assert.Equal(UnityEngine.Screen.width * 0.5f, GUIScale.ConvertWidthFromPercent(0.5f));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(camera);
                // Gives the set-aside cameras their name back so that later tests can find them.
                aside.ForEach(go => go.name = "Camera");
            }
        }
    }
}
