-- Battle script 1: opening of the first battle. BattleLuaManager.startStory hands
-- onRequestEvent to the StoryPlayer, which calls it with a BattleStoryEngine on its own thread.

mTargetQuantity = 1

function onRequestEvent(engine)
    engine:storyStart()
    engine:showBattleHUD(false)
    engine:talk("Captain", "Clear the way ahead!")
    engine:showBattleHUD(true)
    engine:storyEnd()
end
