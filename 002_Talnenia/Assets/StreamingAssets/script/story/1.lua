-- Story 1: the first main task. TaskLuaManager.startStory picks the function by task status
-- (2 accept, 3 active, 4 achieved, 5 submitted, 6 failed) and the StoryPlayer calls it with a
-- StoryEngine and the TaskTemplate on its own thread. waitAll holds the story until the player has
-- tapped through the line.

-- TaskLuaManager.AutoAcceptTask: 1 takes the task without the accept button.
autoAcceptTask = 0

function onRequestAcceptTableEvent(engine, template)
    engine:storyStart()
    engine:talk("Elder", "The road to the city is not safe. Will you help?")
    engine:waitAll()
    engine:storyEnd()
end

function onRequestActiveEvent(engine, template)
    engine:storyStart()
    engine:talk("Elder", "Come back when the road is clear.")
    engine:waitAll()
    engine:storyEnd()
end

function onRequestAchievedEvent(engine, template)
    engine:storyStart()
    engine:talk("Elder", "Well done. Take this as thanks.")
    engine:waitAll()
    engine:storyEnd()
end

function onRequestSubmitedEvent(engine, template)
    engine:storyStart()
    engine:talk("Elder", "Safe travels.")
    engine:waitAll()
    engine:storyEnd()
end

function onRequestFailedEvent(engine, template)
    engine:storyStart()
    engine:talk("Elder", "Try again when you are ready.")
    engine:waitAll()
    engine:storyEnd()
end
