/*
 * Runs a Lua story on StoryPlayer while the script's own thread is still busy, and checks that the
 * story is entered once and keeps running. The script calls storyStart and then spins for a second
 * before storyEnd. The test polls until the player leaves its ended state and updates it twice.
 * Manager only counts EnterStory calls.
 */
using System.Diagnostics;
using System.Threading;
using Assets.Scripts.Game.Story.Base;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Talnenia.Tests.Lua
{
    /// <summary>Row 57: the story player runs a story while its script is still adding steps.</summary>
    public class StoryPlayerTests
    {
        private class Manager : IStoryManager
        {
            public int Entered;

            public void EnterStory()
            {
                Entered++;
            }

            public void ExitStory()
            {
            }
        }

        [Fact]
        public void TheStoryRunsOnWhileItsScriptThreadStillAddsSteps()
        {
            StoryPlayer player = new GameObject("StoryPlayer").AddComponent<StoryPlayer>();
            LuaState lua = new LuaState();
            // The os.clock loop keeps the script inside the story for one second after storyStart,
            // so both Update calls fall before storyEnd.
            lua.DoString("function story(engine) engine:storyStart() local t = os.clock() while os.clock() - t < 1 do end engine:storyEnd() end");
            Manager manager = new Manager();
            player.Engine = new EngineBase();
            player.enterStory(lua.GetFunction("story"), null, manager);

            Stopwatch watch = Stopwatch.StartNew();
            // The script runs on another thread, so the test polls until storyStart has made isEnd
            // false, giving up after five seconds.
            while (player.isEnd() && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(5);
            }
            // The story's first step (TalkStart) runs and ends while the script is still busy.
            player.Update();
            player.Update();

            Assert.Equal(1, manager.Entered);
            Assert.False(player.isEnd());
        }
    }
}
