/*
 * Story actions for scripted battle guides. Each class holds parameters that are filled in from
 * outside. When a StoryPlayer starts the action, it forwards those parameters in one call, either
 * to the BattleStory given to its constructor or to the static BattleAPI and game systems. Actions
 * built without a BattleStory leave the inherited mStory unset and use only the static services.
 * Most actions end inside onStart, through setComplete or by setting isEnded. MoveAction, AddUnit,
 * DoAction, CameraShake and CameraMove do not end there, so they are still running after onStart
 * returns.
 */
using System;
using UnityEngine;
using Assets.Scripts.Game.BattleGuide;
using Assets.Scripts.Game.BattleGuide.Action;
namespace Assets.Scripts.Game.BattleGuide.Action.BattleAction
{
    public class MoveAction : StoryAction
    {
        public int unitId;
        public float x;
        public float y;
        public float time;

        public MoveAction(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            // The move is started here, but unlike RemoveUnit this action does not complete itself
            // in onStart.
            mStory.MoveTo(unitId, x, y, time);
        }
    }

    public class AddUnit : StoryAction
    {
        public int unitId;
        public float x;
        public float y;
        public float direction;
        public int templeteId;

        public AddUnit(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            // The arguments are passed in a different order than the fields are declared: the
            // template id comes first and the new unit's id comes last.
            mStory.AddUnit(templeteId, x, y, direction, unitId);
        }
    }

    public class RemoveUnit : StoryAction
    {
        public int unitId;

        public RemoveUnit(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            mStory.DeleteUnit(unitId);
            // Deletion is treated as instant, so the action completes in the same call and the
            // player can move on at once.
            setComplete();
        }
    }

    public class DoAction : StoryAction
    {
        public int unitId;
        public string action;

        public DoAction(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            mStory.PlayAnimation(unitId, action);
        }
    }

    public class PlayEffect : StoryAction
    {
        public string name;
        public float x;
        public float y;
        public float direction;

        public PlayEffect(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            mStory.PlayEffect(name, x, y, direction);
            setComplete();
        }
    }

    public class CameraRestore : StoryAction
    {
        public CameraRestore(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            mStory.RestoreCamera();
            setComplete();
        }
    }

    public class CameraShake : StoryAction
    {
        public Vector3 rate;
        public float time;

        public CameraShake(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            mStory.CameraShake(rate, time);
        }
    }

    public class CameraMove : StoryAction
    {
        public Vector3 target;
        public float time;
        public string name;

        public CameraMove(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            // A null or empty name selects a plain move to the fixed target point. Any other name
            // follows the root transform of the NPC that GetNPC finds by that name.
            if (string.IsNullOrEmpty(name))
            {
                mStory.CameraMove(target, time);
            }
            else
            {
                mStory.CameraMoveAndLookAt(mStory.GetNPC(name).Root.transform, time);
            }
        }
    }
    //暂停战斗
    public class BattlePauseAction : StoryAction
    {
        /// <summary>
        /// Passed straight to BattleAPI.BattlePause: true pauses the battle and false resumes it.
        /// </summary>
        public bool Pause;
        public BattlePauseAction()
        { }
        public override void onStart(StoryPlayer sp)
        {
            BattleAPI.BattlePause(this.Pause);
            // This sets isEnded directly instead of calling setComplete. Either way the action
            // ends inside onStart.
            isEnded = true;
        }
    }
    //技能相关
    public class BattleSkillAction : StoryAction
    {
        //技能ID
        public int skillId;
        //施放下表
        public int index;
        //是否显示
        public bool isShow;

        public BattleSkillAction()
        { }
        public override void onStart(StoryPlayer sp)
        {
            BattleAPI.AddSkill(skillId, index, this.isShow);
            isEnded = true;
        }

    }
    //释放技能
    public class BattleDoSkill : StoryAction
    {
        public int index;
        public BattleDoSkill()
        {}

        public override void onStart(StoryPlayer sp)
        {
            BattleAPI.DoSkill(index);
            isEnded = true;
        }

    }
    //自动战斗
    public class AutoBattle : StoryAction
    {
        public bool flag;
        public AutoBattle()
        { }

        public override void onStart(StoryPlayer sp)
        {
            BattleAPI.BattleAuto(true, true);
            isEnded = true;
        }
    }
    public class ShowAutoBattleButton : StoryAction
    {
        public bool flag;

        public ShowAutoBattleButton(BattleStory mStory)
        {
            this.mStory = mStory;
        }

        public override void onStart(StoryPlayer sp)
        {
            // Unlike the actions that use BattleAPI, this one goes through the story, so it must
            // be constructed with a BattleStory.
            this.mStory.ShowAutoType(this.flag);
            isEnded = true;
        }
    }
    //战斗HUD显现
    public class ShowBattleHUD : StoryAction
    {
        public bool mShow;

        public ShowBattleHUD()
        { 
        }

        public override void onStart(StoryPlayer sp)
        {
            BattleAPI.ShowHud(mShow);
            isEnded =true;
        }
    }
    //显示战斗失败
    public class ShowBattleFailureAction : StoryAction
    {
        public ShowBattleFailureAction()
        { }

        public override void onStart(StoryPlayer sp)
        {
            GameSystem.GetGameSystem<BattleBalanceSystem>().OpenFailurePanel(0);
            isEnded = true;
        }
    }
    //战斗引导动作（战斗引导特有）
    public class BattleEffectAction : StoryAction
    {
        public short type;
        public int counts;
        public  BattleEffectAction()
        {}

        public override void onStart(StoryPlayer sp)
        {
            // The action registers itself as the guide system's current Effect before the tip
            // panel opens, so its type and counts can be reached through BattleGuideSystem from
            // then on.
            GameSystem.GetGameSystem<BattleGuideSystem>().Effect = this;
            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_BattleTipPanel);
            isEnded = true;
        }
    }
    //战斗浮动文字
    public class BattleFloating:StoryAction
    {
        public string tips;
        public BattleFloating()
        {}

        public override void onStart(StoryPlayer sp)
        {
            BattleAPI.ShowTip(tips);
            isEnded = true;
        }
    }
}
