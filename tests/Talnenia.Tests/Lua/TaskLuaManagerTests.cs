using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Talnenia.Tests.Lua
{
    /// <summary>
    /// The story manager of the client on the shipped script/story/1.lua and 1.xml.
    /// </summary>
    public class TaskLuaManagerTests
    {
        [Fact]
        public void StartStoryCallsTheScriptFunctionOfTheTaskStatus()
        {
            StoryPlayer player = new GameObject("StoryPlayer").AddComponent<StoryPlayer>();
            TaskLuaManager manager = new TaskLuaManager("1", null, null, null);

            Assert.True(manager.GetLuaExist());
            Assert.False(manager.AutoAcceptTask);
            Assert.Equal("Elder", manager.getAttributes("npc"));
            Assert.True(player.isEnd());

            // Status 3 picks onRequestActiveEvent, which the story thread calls with the engine;
            // its engine:storyStart() starts the player.
            manager.startStory(new TaskTemplate(3));

            Stopwatch watch = Stopwatch.StartNew();
            while (player.isEnd() && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(10);
            }
            Assert.False(player.isEnd());
        }

        [Fact]
        public void AMissingScriptIsReportedAndStartsNothing()
        {
            StoryPlayer player = new GameObject("StoryPlayer").AddComponent<StoryPlayer>();
            TaskLuaManager manager = new TaskLuaManager("no_such_story", null, null, null);

            Assert.False(manager.GetLuaExist());
            Assert.Equal(string.Empty, manager.getAttributes("npc"));
            Assert.True(player.isEnd());
        }
    }
}
