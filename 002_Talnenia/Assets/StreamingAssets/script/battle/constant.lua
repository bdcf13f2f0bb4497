-- Constants shared by the battle scripts; BattleLuaManager runs this file before each battle script.

-- BattleLuaManager.ActiveUI / TargetQuantity read these globals; a script may set them again.
mActiveUI = 1
mTargetQuantity = 0

-- UETutoialRenderLayer.CompmentDirection and DisplayStage.TouchType, as in the guide constants.
DIR_UP = 0
DIR_DOWN = 1
TOUCH_CLICK = 0
