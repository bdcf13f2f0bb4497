/*
 * Collects story steps as a queue of StoryAction objects. Each scripting call such as talk,
 * showTitle, playSound or wait builds one action and appends it to _events under a lock on that
 * list, so the order of calls is the order of the queue. The camera, NPC and effect calls here are
 * empty virtual hooks, some of which StoryEngine overrides with queued actions of its own.
 * storyStart queues a TalkStart and then starts the shared StoryPlayer, and Dispose drains the
 * queue. WaitAction and setMutexComplete form a two-thread handshake through mMutex.
 */
namespace Assets.Scripts.Game.Story.Base
{
    using Assets.Scripts.Game.Story.Action;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using UnityEngine;
    public class EngineBase
    {
        /// <summary>
        /// Taken from the StoryPlayer singleton when the engine is built. storyStart uses it and
        /// getStoryPlayer returns it. Dispose sets it to null.
        /// </summary>
        internal StoryPlayer _sp = StoryPlayer.getInstance();
        /// <summary>
        /// Pending actions in call order. Every append locks this list, so adds from different
        /// threads cannot interleave inside List&lt;T&gt;, which is not thread-safe by itself.
        /// </summary>
        internal List<StoryAction> _events = new List<StoryAction>();
        /// <summary>
        /// Set by setMutexComplete and polled by WaitAction. Nothing here sets it back to false, so
        /// once it is set, later WaitAction calls return at once.
        /// </summary>
        internal bool mMutex;

        public EngineBase()
        {
        }

        public virtual void cameraFollow(int unitId)
        {
        }

        public virtual void cameraLookAt(string npcName, float time)
        {
        }

        public virtual void cameraMove(float x, float y, float z, float time)
        {
        }
        public virtual void cameraRestore()
        {
        }

        public virtual void cameraShake(int rate, float time)
        {
        }

        public virtual void Dispose()
        {
            if (this._events != null)
            {
                // Removes actions from the front one at a time and clears each one's mStory field
                // as it goes.
                while (this._events.Count > 0)
                {
                    StoryAction action = this._events[0];
                    action.mStory = null;
                    this._events.RemoveAt(0);
                }
            }
            this._sp = null;
        }

        public virtual void doAction(int unitId, string action)
        {
        }

        public virtual StoryPlayer getStoryPlayer()
        {
            return this._sp;
        }

        public virtual GameObject getNpcModel(string npcName)
        {
            return null;
        }

        public virtual GameObject getPlayerModel()
        {
            return null;
        }

        public byte getPlayerProf()
        {
            return RoleDataManager.getInstance().characterInfo.prof;
        }

        public virtual string getPlayerName()
        {
            return GameSystem.GetInstance().GetStorySystem().getPlayerName();
        }

        public string GetPlayerGender()
        {
            return GameSystem.GetInstance().GetStorySystem().GetPlayerGender();
        }

        public void hideBlackFrame()
        {
            HideBlackScreenAnimAction item = new HideBlackScreenAnimAction();
            lock (this._events) this._events.Add(item);
        }

        public void hideTitle()
        {
            TalkTitleHide item = new TalkTitleHide();
            lock (this._events) this._events.Add(item);
        }

        public virtual void npcMove(int unitId, float x, float y, float time)
        {
        }

        public virtual void addNpcUnit(int unitId, float x, float y, float direction, int templeteId)
        {
        }

        public virtual void removeNpcUnit(int unitId)
        {
        }

        protected void WaitAction()
        {
            // Blocks the calling thread and checks every 10 ms until setMutexComplete runs on
            // another thread. It must not be called on the thread that will call setMutexComplete,
            // or it never returns.
            while (!this.mMutex)
            {
                try
                {
                    // An exception from Thread.Sleep, such as an interrupt, is ignored and the
                    // loop checks again.
                    Thread.Sleep(10);
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        public virtual void playEffect(string name, float x, float y, float direction = 0f)
        {
        }

        public virtual void playerMove(float x, float y, float time)
        {
        }

        public void playSound(string fileName)
        {
            SoundPlay item = new SoundPlay(fileName);
            lock (this._events) this._events.Add(item);
        }

        public void storyStart()
        {
            TalkStart item = new TalkStart();
            lock (this._events) this._events.Add(item);
            this._sp.start();
        }

        public void storyEnd()
        {
            TalkEnd item = new TalkEnd();
            lock (this._events) this._events.Add(item);
        }

        public void debug(string log)
        {
            Debuger.Log(log);
        }

        public void setMutexComplete()
        {
            this.mMutex = true;
        }

        public void showBlackFrame(int animType)
        {
            // animType must match a defined BlackScreenAnimType value. Any number outside the enum
            // falls back to LeftRight instead of producing an undefined enum value.
            BlackScreenAnimType type = BlackScreenAnimType.LeftRight;
            if (Enum.IsDefined(typeof(BlackScreenAnimType), animType))
            {
                type = (BlackScreenAnimType)animType;
            }
            ShowBlackScreenAnimAction item = new ShowBlackScreenAnimAction(type);
            lock (this._events) this._events.Add(item);
        }

        public void showBlackScreen(string content)
        {
            BlackScreenTalkAction item = new BlackScreenTalkAction(content);
            lock (this._events) this._events.Add(item);
        }


        public void showTips(string tips)
        {
            TalkShowTips item = new TalkShowTips(tips);
            lock (this._events) this._events.Add(item);
        }

        public void showTitle(string title)
        {
            TalkTitleShow item = new TalkTitleShow(title);
            lock (this._events) this._events.Add(item);
        }

        public void talk(string name, string content)
        {
            // Short form of the overload below, with focusType 0 and empty head strings.
            Talk item = new Talk(name, content, 0, string.Empty, string.Empty);
            lock (this._events) this._events.Add(item);
        }

        public void talk(string name, string content, int focusType, string head1, string head2)
        {
            Talk item = new Talk(name, content, focusType, head1, head2);
            lock (this._events) this._events.Add(item);
        }

        public void setTyperSpeed(float seconds)
        {
            // These four setters change the shared default StoryConfiguration at call time instead
            // of queuing an action. They therefore take effect ahead of any actions still waiting
            // in _events.
            StoryConfiguration.GetDefaultConfiguration.TyperSpeed = seconds;

        }

        public void setDelayClosed(float seconds)
        {
            StoryConfiguration.GetDefaultConfiguration.DelayClosed = seconds;
        }

        public void setSkipButtonVisible (bool flag)
        {
            StoryConfiguration.GetDefaultConfiguration.SkipButtonVisible = flag;
        }

        public void setTouchEnable(bool flag)
        {
            StoryConfiguration.GetDefaultConfiguration.TouchEnable = flag;
        }

        public void wait(uint t)
        {
            // wait, waitAction and waitAll each queue a Wait, and the argument that is set picks
            // its mode (see Wait): a tick count here, a given action finishing, or no running
            // actions. For example, wait(0) gives a Wait that ends on its first update.
            lock (this._events) this._events.Add(new Wait(t, null, false));
        }

        public void waitAction(StoryAction action)
        {
            lock (this._events) this._events.Add(new Wait(0, action, false));
        }

        public void waitAll()
        {
            lock (this._events) this._events.Add(new Wait(0, null, true));
        }
    }

    public class TemplateBase
    {
        public TemplateBase()
        {
        }
    }
}
