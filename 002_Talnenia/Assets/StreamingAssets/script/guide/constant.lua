-- Constants shared by the guide scripts; GuideLuaManager runs this file before each guide script.

-- GuideAPI.HudType: how drawMultipleHUDGuide places its highlight.
HUD_NORMAL = 0
HUD_ON_CLOSE = 1
HUD_ON_OPEN = 2
HUD_ON_HUD = 3

-- UETutoialRenderLayer.CompmentDirection: where the tip sits beside the highlighted part.
DIR_UP = 0
DIR_DOWN = 1
DIR_LEFT = 2
DIR_RIGHT = 3

-- DisplayStage.TouchType: which touch ends the step.
TOUCH_CLICK = 0

-- StoryConfiguration.TalkType of a dialogue line.
TALK_LEFT = 0
TALK_RIGHT = 1
