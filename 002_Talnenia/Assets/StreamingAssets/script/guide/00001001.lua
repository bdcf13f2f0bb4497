-- Guide 00001001 (a task trace names it as <LUA_00001001>: TaskSystem reads the 8 characters after "<LUA_"): points the player at the task bar of the main city HUD.
-- The task bar is ZZ0103 of the HUD's left-centre form (anchor 6).
-- GuideLuaManager.startGuide picks the function by task status (2 accept, 3 active, 4 achieved,
-- 5 submitted, 6 failed) and calls it with a GuideAPI on the guide thread.
-- A step is { piece of the tutorial layer (yindao/UI_tutoial.gui.xml: textCanvas holds the tip), direction, touch, x, y, tip }.

function onRequestActiveEvent(api)
    api:debug("guide 1001 active")
    api:drawMultipleHUDGuide("ZZ0103", HUD_NORMAL, 6, {
        { "textCanvas", DIR_DOWN, TOUCH_CLICK, 0, 0, "Tap the task to go on" },
    })
end

function onRequestAcceptTableEvent(api)
    onRequestActiveEvent(api)
end

function onRequestAchievedEvent(api)
    api:debug("guide 1001 achieved")
    api:drawMultipleHUDGuide("ZZ0103", HUD_NORMAL, 6, {
        { "textCanvas", DIR_DOWN, TOUCH_CLICK, 0, 0, "Tap the task to hand it in" },
    })
end

-- The task is handed in: a pause of no seconds on the HUD is the guide's last step, so the
-- player ends the guide after it (its pointer gone, the task bar's effect back).
function onRequestSubmitedEvent(api)
    api:debug("guide 1001 submitted")
    api:Wait(0, 0)
end

function onRequestFailedEvent(api)
    api:debug("guide 1001 failed")
end
