-- Guide 1001: points the player at the task bar of the main city HUD.
-- GuideLuaManager.startGuide picks the function by task status (2 accept, 3 active, 4 achieved,
-- 5 submitted, 6 failed) and calls it with a GuideAPI on the guide thread.

function onRequestActiveEvent(api)
    api:debug("guide 1001 active")
    api:drawMultipleHUDGuide("TaskTrace", HUD_NORMAL, 0, {
        { "TaskTrace", DIR_DOWN, TOUCH_CLICK, 0, 0, "Tap the task to go on" },
    })
end

function onRequestAcceptTableEvent(api)
    onRequestActiveEvent(api)
end

function onRequestAchievedEvent(api)
    api:debug("guide 1001 achieved")
    api:drawMultipleHUDGuide("TaskTrace", HUD_NORMAL, 0, {
        { "TaskTrace", DIR_DOWN, TOUCH_CLICK, 0, 0, "Tap the task to hand it in" },
    })
end

function onRequestSubmitedEvent(api)
    api:debug("guide 1001 submitted")
end

function onRequestFailedEvent(api)
    api:debug("guide 1001 failed")
end
