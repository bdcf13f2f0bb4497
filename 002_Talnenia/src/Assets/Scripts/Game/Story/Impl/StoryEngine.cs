/*
 * Binds the story queue to the game scene. StoryEngine overrides the camera hooks and adds NPC,
 * player, effect and battle-notice calls, each of which only builds an action and appends it to
 * the inherited _events list under its lock. The constructor publishes the newest engine as the
 * static Instance. Queued actions reach eventHandler through Instance when they start, so an
 * engine must exist until they have run. The task and weather calls act at once, outside the
 * queue.
 */
namespace Assets.Scripts.Game.Story.Impl
{
    using Assets.Scripts.Game.Story;
    using Assets.Scripts.Game.Story.Action;
    using Assets.Scripts.Game.Story.Base;
    using LuaInterface;
    using System;
    using CommonUI.Gemo;
    using UnityEngine;

    public class StoryEngine : EngineBase
    {
        private static StoryEngine instance;
        /// <summary>
        /// Scene and camera access used by SetWeather and by the actions through Instance. Cleared
        /// in Dispose.
        /// </summary>
        internal StoryEventHandler eventHandler;

        public StoryEngine(StoryEventHandler eventHandler)
        {
            this.eventHandler = eventHandler;
            // Each new engine replaces the static instance, so actions reach the most recently
            // built engine through Instance.
            instance = this;
        }

        public void openBattleNoticeUI(string background)
        {
            OpenBattleNoticeAction item = new OpenBattleNoticeAction();
            item.background = background;
            lock (this._events) this._events.Add(item);
        }

        public void closeBattleNoticeUI()
        {
            CloseBattleNoticeAction item = new CloseBattleNoticeAction();
            lock (this._events) this._events.Add(item);
        }

        public void drawNoticeFlashPoint(LuaTable table)
        {
            BattleNoticeDataAction item = new BattleNoticeDataAction();
            // The array is sized by the table's key count and filled from Lua indices 1 to n, so
            // the table must be a list keyed 1 to n. Each row holds x at index 1 and y at index 2.
            // For example, {{3,4},{5,6}} gives flashPoint[0]=(3,4) and flashPoint[1]=(5,6).
            item.flashPoint = new Point2D[table.Keys.Count];
            for (int i = 1; i <= table.Keys.Count; i++)
            {
                LuaTable row = table[i] as LuaTable;
                item.flashPoint[i - 1] = new Point2D();
                item.flashPoint[i - 1].x = Convert.ToInt32(row[1]);
                item.flashPoint[i - 1].y = Convert.ToInt32(row[2]);
            }
            lock (this._events) this._events.Add(item);
        }

        public void SendAcceptTaskRequest(int taskId)
        {
            // Sent straight to the task system, not queued, so it happens at call time rather than
            // in order with the story actions.
            GameSystem.GetInstance().GetTaskSystem().SendAcceptTaskRequest(taskId);
        }

        public void SendSubmitTaskRequest(int taskId)
        {
            GameSystem.GetInstance().GetTaskSystem().SendSubmitTaskRequest(taskId);
        }

        public void enterBattleScene(string scene)
        {
            EnterBattleSceneAction item = new EnterBattleSceneAction();
            item.scene = scene;
            lock (this._events) this._events.Add(item);
        }

        public static StoryEngine Instance
        {
            get
            {
                return instance;
            }
        }

        public override void cameraMove(float x, float y, float z, float time)
        {
            StoryCameraMove item = new StoryCameraMove(x, y, z, time);

            lock (_events) _events.Add(item);
        }

        public override void cameraLookAt(string npcName, float time)
        {
            StoryCameraMove item = new StoryCameraMove(npcName, time);
            lock (_events) _events.Add(item);
        }

        public override void cameraShake(int rate, float time)
        {
            StoryCameraShake item = new StoryCameraShake();
            // One shake strength is applied equally on all three axes. For example, rate 2 gives
            // (2,2,2).
            item.rate = new UnityEngine.Vector3(rate, rate, rate);
            item.time = time;
            lock (this._events) this._events.Add(item);
        }

        public override void cameraRestore()
        {
            StoryCameraRestore item = new StoryCameraRestore();
            lock (this._events) this._events.Add(item);
        }

        public void AddNpc(string name, string modelname, float x, float y, float z, float angle)// 添加npc
        {
            StoryAddNPC item = new StoryAddNPC(name, modelname, x, y, z, angle);

            lock (this._events) this._events.Add(item);
        }

        public void ActionNpc(string npcname, string animatename)//播放npc动画
        {
            PlayNpc item = new PlayNpc(npcname, animatename);

            lock (this._events) this._events.Add(item);
        }

        public void MoveNpc(string npcname, float x, float y, float z)
        {
            MoveNpc item = new MoveNpc(npcname, new UnityEngine.Vector3(x, y, z));
            lock (this._events) this._events.Add(item);
        }

        public void RemoveNpc(string name)
        {
            StoryRemoveNPC item = new StoryRemoveNPC(name);

            lock (this._events) this._events.Add(item);
        }

        /// <summary>
        /// Separate from the inherited playerMove hook, which stays empty. This method queues a
        /// MovePlayer to a 3D point.
        /// </summary>
        public void PlayerMove(float x, float y, float z)
        {
            MovePlayer item = new MovePlayer(new Vector3(x, y, z));

            lock (this._events) this._events.Add(item);

        }

        public void SetWeather(int index)
        {
            // Like the task requests, this is applied at call time rather than queued.
            eventHandler.GetStoryAPI().WeatherSet(index);
        }

        public void EffectAdd(string name, string modelname, float x, float y, float z, float angle)
        {
            EffectAdd item = new EffectAdd(name, modelname, x, y, z, angle);

            lock (this._events) this._events.Add(item);
        }

        public void EffectRemove(string name)
        {
            RemoveEffect item = new RemoveEffect(name);

            lock (this._events) this._events.Add(item);
        }

        public override void Dispose()
        {
            // Drains the inherited queue first, then drops the handler and the static instance, so
            // StoryEngine.Instance is null afterwards. Any action that reads Instance.eventHandler
            // would fail if it started after this.
            base.Dispose();
            this.eventHandler = null;
            instance = null;
        }

    }
}
