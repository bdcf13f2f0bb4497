/*
 * Shows a stamina regeneration countdown in a small panel at a fixed offset, and switches to a
 * "full" label when stamina is at its maximum. A caller starts the count with SetReplyTime. Update
 * then ticks once per real-time second, lowers the remaining seconds and passes them to
 * SetReplyTimeText. At zero, SetReplyTimeText checks the role's stamina and either stops on the
 * full label or restarts from the configured interval. LoadFile runs first in the constructor
 * because the labels and mRoot must exist before SetReplyTime or Update runs.
 */
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Node;
using UnityEngine;
using CommonUI.Editor;

public class MFUIPhysicalReply : MFUIFormBase
{
    #region Field
    private UERoot mRoot;
    private UELabel mTimeLb;
    private UELabel mFullLb;
    private UELabel mReplyLb;
    private PhysicalSystem mSystem;

    private bool mBeginCount = false;
    /// <summary>
    /// Time of the last tick on the realtimeSinceStartup clock; because it starts at 0, the first
    /// Update after counting begins ticks at once.
    /// </summary>
    private float mlastTime = 0;
    /// <summary>
    /// Seconds left until the next stamina point, shown as mm:ss.
    /// </summary>
    private int mReplyTime = 0;
    private float mUpdateInterval = 1.0f;
    #endregion
    public MFUIPhysicalReply()
    {
        LoadFile();
        // Set after LoadFile because mRoot only exists once the layout has been loaded.
        mRoot.X = 285;
        mRoot.Y = 55;
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tiligoumai/tilihuifu.gui.xml") as UERoot;
        mRoot.TouchPassHere = true;
        this.AddChild(mRoot);

        FindCompment();

    }


    public override void Dispose()
    {
        mTimeLb = null;
        mFullLb = null;
        mReplyLb = null;

        base.Dispose();
    }

    protected override void FindCompment()
    {
        mFullLb = mRoot.GetUI("Txt_man") as UELabel;
        mReplyLb = mRoot.GetUI("Txt_xiaci") as UELabel;
        mTimeLb = mRoot.GetUI("Txt_daojishi") as UELabel;

        mSystem = GameSystem.GetGameSystem<PhysicalSystem>();
    }

    public void SetReplyTime(int time)
    {
        // Zero or negative means nothing is regenerating, so counting stops and the full label is
        // shown.
        if (time > 0)
        {
            mBeginCount = true;
            mReplyTime = time;
        }
        else
        {
            mBeginCount = false;
            IsVitFull(true);
        }
    }

    protected override void Update(float delatTime)
    {
        if (mBeginCount)
        {
            // Uses unscaled real time rather than delatTime, so the countdown keeps pace with the
            // wall clock even if the game's time scale changes.
            float current = Time.realtimeSinceStartup;
            // With mUpdateInterval at 1.0, a tick fires only when more than one second has passed
            // since the last one, and each tick removes exactly one second.
            if (current > mlastTime + mUpdateInterval)
            {
                mReplyTime--;
                SetReplyTimeText(mReplyTime);

                mlastTime = current;
            }
        }
    }

    private void SetReplyTimeText(int time)
    {
        if (time == 0)
        {
            // At zero the countdown either ends because stamina is full or starts the interval for
            // the next point.
            int current = RoleDataManager.getInstance().characterInfo.vit;
            int max = RoleDataManager.getInstance().characterInfo.maxvit;
            if (current == max)
            {
                mBeginCount = false;
                IsVitFull(true);
            }
            else
            {
                // The config value is multiplied by 60, so a value of 5 becomes 300 seconds. The
                // label is not redrawn on this tick, so the next tick shows 04:59.
                mReplyTime = int.Parse(ItemManager.getInstance.gameConfigMap.getValue("recoverSpInterval", "gameConfigMap").gameConfigValue) * 60;
            }
        }
        else
        {
            // Any nonzero time makes the countdown labels visible again.
            IsVitFull(false);
            mTimeLb.Text = CommonLang.CUtils.FormatTime(time, "mm:ss");
        }
    }

    private void SetTimeText(int replyTime, int totalTime)
    {
        if (totalTime == 0)
        {
            return;
        }

        if (replyTime == 0)
        {
            mReplyTime = int.Parse(ItemManager.getInstance.gameConfigMap.getValue("recoverSpInterval", "gameConfigMap").gameConfigValue) * 60;
        }
        else
        {
            mTimeLb.Text = CommonLang.CUtils.FormatTime(replyTime, "mm:ss");
        }
    }

    /// <summary>
    /// Switches between the full label and the pair of reply and time labels; only one group is
    /// visible at a time.
    /// </summary>
    private void IsVitFull(bool full)
    {
        if (full)
        {
            mReplyLb.Visible = false;
            mTimeLb.Visible = false;
            mFullLb.Visible = true;
        }
        else
        {
            mReplyLb.Visible = true;
            mTimeLb.Visible = true;
            mFullLb.Visible = false;
        }
    }

}
