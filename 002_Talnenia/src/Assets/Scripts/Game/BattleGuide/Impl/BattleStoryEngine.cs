/*
 * Story engine for battle guides, whose methods are called from Lua. Each command builds an action
 * object, fills its fields and appends it to the shared _events list under a lock. The engine
 * itself performs nothing; the story player later runs what was queued. Actions that act on units
 * or the camera get the BattleStory instance. The constructor wires a BattleGuideEventHandler into
 * the story, so the story's completion callbacks can finish the running actions. The two
 * guide-drawing methods convert Lua tables into tutorial entries for a DrawAction.
 */
using System;
using UnityEngine;
using CommonUI;
using Assets.Scripts.Game.Story.Base;

using Assets.Scripts.Game.BattleGuide.Action;
using Assets.Scripts.Game.BattleGuide.Action.BattleAction;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using LuaInterface;
using System.Collections.Generic;
using CommonUI.Editor.UI;


namespace Assets.Scripts.Game.BattleGuide.Impl
{
	/// <summary>
    /// 剧情引擎实现
    /// </summary>
    public class BattleStoryEngine : EngineBase
	{
		internal BattleStory mStory;
        internal BattleGuideEventHandler eventHandler;
        /// <summary>
        /// story may be null; then no handler is attached, but the model and name getters below
        /// would throw.
        /// </summary>
        public BattleStoryEngine(BattleStory story)
        {
            mStory = story;

            // The handler keeps a reference back to this engine so it can reach the running
            // actions of _sp.
            eventHandler = new BattleGuideEventHandler(this);
            if (mStory!=null)
            {
                mStory.SetHandler(eventHandler);
            }
        }

		///获取玩家
		public override GameObject getPlayerModel()
		{
			return mStory.GetPlayerModel();
		}

		///获取对应NPC
		public override GameObject getNpcModel(string npcName)
		{
			return mStory.GetNPCModel(npcName);
		}

		///玩家移动
		public override void playerMove(float x, float y, float time)
		{
			// The player's unit id is read at call time, so the move targets whichever player the
			// story returns now.
			MoveAction moveAction = new MoveAction(mStory);
			moveAction.unitId = mStory.GetPlayer().ID;
            moveAction.x = x;
            moveAction.y = y;
            moveAction.time = time;
            // Every enqueue takes the lock on _events, because the list is shared with the base
            // engine.
            lock (_events) _events.Add(moveAction);
			
		}

		///npc移动
		public override void npcMove(int unitId, float x, float y, float time)
		{
			MoveAction moveAction = new MoveAction(mStory);
			moveAction.unitId = unitId;
            moveAction.x = x;
            moveAction.y = y;
            moveAction.time = time;
            lock (_events) _events.Add(moveAction);
		}

		///增加npc
		public override void addNpcUnit(int unitId, float x, float y, float direction, int templeteId)
		{
			AddUnit addUnit = new AddUnit(mStory);
			addUnit.unitId = unitId;
            addUnit.x = x;
            addUnit.y = y;
            addUnit.direction = direction;
			addUnit.templeteId = templeteId;
            lock (_events) _events.Add(addUnit);
		}

		///删除npc
		public override void removeNpcUnit(int unitId)
		{
			RemoveUnit removeUnit = new RemoveUnit(mStory);
			removeUnit.unitId = unitId;
            lock (_events) _events.Add(removeUnit);
		}

		/// <summary>
		/// npc动作
		/// </summary>
		public override void doAction(int unitId, string action)
		{
			DoAction doAction = new DoAction(mStory);
			doAction.unitId = unitId;
            doAction.action = action;
            lock (_events) _events.Add(doAction);
		}

		/// <summary>
		/// 播放特效
		/// </summary>
		public override void playEffect(string name, float x, float y, float direction = 0)
		{
			PlayEffect playEffect = new PlayEffect(mStory);
            playEffect.name = name;
            playEffect.x = x;
			playEffect.y = y;
			playEffect.direction = direction;
            lock (_events) _events.Add(playEffect);
		}


		/// <summary>
		/// 震动
		/// </summary>
		public override void cameraShake(int rate, float time)
		{
			CameraShake cameraShake = new CameraShake(mStory);
            // A single integer drives all three axes; for example, rate 3 gives (3, 3, 3).
            cameraShake.rate = new Vector3(rate, rate, rate);
            cameraShake.time = time;
            lock (_events) _events.Add(cameraShake);
		}
		
		/// <summary>
		/// 摄像机移动
		/// </summary>
		public override void cameraMove(float x, float y, float z, float time)
		{
			CameraMove cameraMove = new CameraMove(mStory);
            cameraMove.target = new Vector3(x, y, z);
            cameraMove.time = time;
            lock (_events) _events.Add(cameraMove);
		}

		/// <summary>
		/// 看
		/// </summary>
		public override void cameraLookAt(string npcName, float time)
		{
			// Only the NPC name is set and target stays at its default; the action looks at the
			// named NPC rather than a point.
			CameraMove cameraMove = new CameraMove(mStory);
            cameraMove.name = npcName;
            cameraMove.time = time;
            lock (_events) _events.Add(cameraMove);
        }
		
		/// <summary>
		/// 撤消
		/// </summary>
		public override void cameraRestore()
		{
            // Completes through no handler callback in this code, unlike moves and shakes.
            CameraRestore cameraRestore = new CameraRestore(mStory);
            lock (_events) _events.Add(cameraRestore);
        }

        /// <summary>
        /// 战斗暂停/恢复
        /// </summary>
        /// <param name="pause"></param>
        public void BattlePause(bool pause)
        {
            // This and the skill and auto-battle actions below are built without the story.
            BattlePauseAction batPau = new BattlePauseAction();
            batPau.Pause = pause;
            lock (_events) _events.Add(batPau);
        }


        /// <summary>
        /// 往技能栏加入技能
        /// </summary>
        /// <param name="skillId"></param>
        /// <param name="index"></param>
        /// <param name="isShow"></param>
        public void addSkill(int skillId, int index, bool isShow)
        {
            BattleSkillAction battleSkillAction = new BattleSkillAction();
            battleSkillAction.skillId = skillId;
            battleSkillAction.index = index;
            battleSkillAction.isShow = isShow;
            lock (_events) _events.Add(battleSkillAction);
        }


        /// <summary>
        /// 使用技能
        /// </summary>
        /// <param name="index"></param>
        public void doSkill(int index)
        {
            BattleDoSkill battleDoSkill = new BattleDoSkill();
            battleDoSkill.index = index;
            lock (_events) _events.Add(battleDoSkill);
        }

        /// <summary>
        /// 自动战斗
        /// </summary>
        /// <param name="flag"></param>
        public void autoBattle(bool flag)
        {
            AutoBattle autoBattle = new AutoBattle();
            autoBattle.flag = flag;
            lock (_events) _events.Add(autoBattle);
        }

        /// <summary>
        /// 显示自动战斗按钮
        /// </summary>
        public void showAutoBattleButton(bool flag)
        {
            ShowAutoBattleButton autoBattleShowButton = new ShowAutoBattleButton(mStory);
            autoBattleShowButton.flag = flag;
            lock (_events) _events.Add(autoBattleShowButton);
        }


		///开启剧情指引
		public void beginGuide()
		{
			BeginGuideAction beginGuideAction = new BeginGuideAction();
            lock (_events) _events.Add(beginGuideAction);
		}

		///结束剧情指引
		public void endGuide()
		{
			EndGuideAction endGuideAction = new EndGuideAction();
            lock (_events) _events.Add(endGuideAction);
		}


		///画多个UI形成指引
		public void drawMultipleUIGuide(LuaTable table)
		{
			// Expects a 1-based Lua array of rows. A row with 7 values names a target that
			// DrawAction resolves at start time. Any other row is read as 8 values that give an
			// explicit rectangle.
			DrawAction drawAction = new DrawAction(mStory);
            drawAction.tutoialData = new List<UETutoialSystem.TutoialData>();

            // Lua arrays start at 1, and the loop runs up to the key count, so the table must be a
            // contiguous sequence.
            for (int i = 1; i <= table.Keys.Count; i++)
            {
                LuaTable item = table[i] as LuaTable;

                // Layout: target name, component name, direction, touch type, offset x, offset y,
                // tip text.
                if (item.Values.Count == 7)
                {
                    UETutoialSystem.TutoialData tutorData = new UETutoialSystem.TutoialData();
                    // Every entry intercepts touches, so only the highlighted area takes input
                    // during the step.
                    tutorData.interceptTouchEvent = true;

                    tutorData.mDataType = UETutoialSystem.TutoialData.DataType.eRect;
                    tutorData.targetName = item[1].ToString();
                    tutorData.tutoialCompmentName = item[2].ToString();
                    tutorData.direction = (UETutoialRenderLayer.CompmentDirection)Convert.ToInt32(item[3]);
                    tutorData.touchType = (DisplayStage.TouchType)Convert.ToInt32(item[4]);
                    tutorData.offsetX = System.Convert.ToInt32(item[5]);
                    tutorData.offsetY = System.Convert.ToInt32(item[6]);
                    tutorData.tipsContent = item[7].ToString();

                    drawAction.tutoialData.Add(tutorData);
                }else
                {
                    UETutoialSystem.TutoialData tutorData = new UETutoialSystem.TutoialData();
                    tutorData.interceptTouchEvent = true;

                    tutorData.mDataType = UETutoialSystem.TutoialData.DataType.eRect;
                    tutorData.tutoialCompmentName = item[1].ToString();
                    tutorData.direction = (UETutoialRenderLayer.CompmentDirection)Convert.ToInt32(item[2]);
                    tutorData.touchType = (DisplayStage.TouchType)Convert.ToInt32(item[3]);
                    // Layout: component name, direction, touch type, x, y, width, height, tip
                    // text. The rect is stored as given, with no target name, so DrawAction leaves
                    // it unchanged.
                    tutorData.golbalRect = new Rectangle2D(Convert.ToInt32(item[4]), Convert.ToInt32(item[5]), Convert.ToInt32(item[6]), Convert.ToInt32(item[7]));
                    tutorData.tipsContent = item[8].ToString();

                    drawAction.tutoialData.Add(tutorData);
                }
            }
			// One DrawAction holds all rows, so they display as a single guide step.
			lock (_events) _events.Add(drawAction);
		}

        /// <summary>
        /// 画多个UI形成指引
        /// </summary>
        /// <param name="table"></param>
        public void drawMultipleLocalUIGuide(LuaTable table)
        {
            DrawAction drawAction = new DrawAction(mStory);
            drawAction.tutoialData = new List<UETutoialSystem.TutoialData>();
            for (int i = 1; i <= table.Keys.Count; i++)
            {
                LuaTable item = table[i] as LuaTable;
                if (item.Values.Count == 8)
                {
                    UETutoialSystem.TutoialData tutorData = new UETutoialSystem.TutoialData();
                    tutorData.interceptTouchEvent = true;
                    tutorData.mDataType = UETutoialSystem.TutoialData.DataType.eRect;
                    tutorData.tutoialCompmentName = item[1].ToString();
                    tutorData.direction = (UETutoialRenderLayer.CompmentDirection)Convert.ToInt32(item[2]);
                    tutorData.touchType = (DisplayStage.TouchType)Convert.ToInt32(item[3]);
                    // Converted through the HUD layer, whereas DrawAction scales through the UI
                    // layer; a rect in the wrong layer's units would be misplaced.
                    tutorData.golbalRect = MFUISystem.UIStage.GetLayer(UILayer.HUD).LocalToGlobal(new Rectangle2D(Convert.ToInt32(item[4]), Convert.ToInt32(item[5]), Convert.ToInt32(item[6]), Convert.ToInt32(item[7])));
                    tutorData.tipsContent = item[8].ToString();

                    drawAction.tutoialData.Add(tutorData);
                }
            }
            lock (_events) _events.Add(drawAction);
        }

		//开启UI面板
		public void openPanel(uint uiid)
		{
			// UI open and close are queued like other steps, so they happen in story order rather
			// than immediately.
			OpenUIAction openUIAction = new OpenUIAction ();
			openUIAction.uiid = uiid;
            lock (_events) _events.Add(openUIAction);
		}

		//隐藏UI面板
		public void closePanel(uint uiid)
		{
			CloseUIAction closeUIAction = new CloseUIAction ();
			closeUIAction.uiid = uiid;
            lock (_events) _events.Add(closeUIAction);
		}

		//显示战斗HUD
		public void showBattleHUD(bool mShow)
		{
			ShowBattleHUD showBattleHUD = new ShowBattleHUD ();
			showBattleHUD.mShow = mShow;
            lock (_events) _events.Add(showBattleHUD);
		}

		//显示战斗失败面板
		public void showBattleFailurePanel()
		{
			ShowBattleFailureAction showBattleFailureAction = new ShowBattleFailureAction ();
            lock (_events) _events.Add(showBattleFailureAction);
		}

		//显示战斗提示
        public void showBattleTip(short type, int counts)
		{
			// Carries the tip type and the repeat count that the battle tip panel uses for its
			// animation.
			BattleEffectAction battleEffectAction = new BattleEffectAction ();
			battleEffectAction.type = type;
			battleEffectAction.counts = counts;
            lock (_events) _events.Add(battleEffectAction);
		}

		public void showBattleFloating(string tips)
		{
			BattleFloating battleFloating = new BattleFloating ();
			battleFloating.tips = tips;
            lock (_events) _events.Add(battleFloating);
		}

		/// <summary>
		/// 获取对应的玩家名称
		/// </summary>
		public override string getPlayerName()
		{
			return mStory.GetPlayerName();
		}

        /// <summary>
        /// The handler is disposed first, then detached from the story so the story stops calling
        /// it, and only then is the base engine released.
        /// </summary>
        public override void Dispose()
        {   
            if (eventHandler!=null)
            {
                eventHandler.Dispose();
                eventHandler = null;
            }
            if (mStory!=null)
            {
                mStory.SetHandler(null);
                mStory = null;
            }
            base.Dispose();
        }
    }
}
