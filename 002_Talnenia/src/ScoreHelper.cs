/*
 * Animates a label's number toward a target: SetScore reads the current value from the label text
 * and picks a per-call step, and each Update moves it one step and writes it back until the target
 * is reached.
 */
using System;
using CommonUI.Editor.UI;

/// <summary>
/// 数字变化助手。产成一个数字变化过程。
/// </summary>
public class ScoreHelper
{
    const byte DIRECTION_UP = 1;
    const byte DIRECTION_DOWN = 2;

    UELabel mLabel;
    int targetScore;
    int currentScore;
    bool mBegin;
    int delta = 1;
    byte direction;
    int fps = 30;

    public ScoreHelper()
    { }

    public void SetScore(UELabel label,int num)
    {
        // Text that is not an integer parses as 0; an equal target starts nothing.
        int.TryParse(label.Text, out currentScore);
        this.targetScore = num;
        if (currentScore == targetScore)
        {
            return;
        }
        mLabel = label;
        CalDelta();
        mBegin = true;
    }


    void CalDelta()
    {
        // The step is one thirtieth of the gap, at least 1 in size: 0 to 100 steps by 3, and the
        // 34th Update overshoots to 102, which is clamped to 100; a gap of 20 steps by 1.
        int temp = (targetScore - currentScore) / fps;
        if (targetScore > currentScore)
        {
            direction = DIRECTION_UP;
            delta = Math.Max(temp, 1);
        }
        else
        {
            direction = DIRECTION_DOWN;
            delta = Math.Min(temp, -1);
        }
    }

    public void Update()
    {
        if (mBegin)
        {
            currentScore += delta;
            if (direction == DIRECTION_UP && currentScore > targetScore)
            {
                currentScore = targetScore;
            }
            else if (direction == DIRECTION_DOWN && currentScore < targetScore)
            {
                currentScore = targetScore;
            }

            mLabel.Text = currentScore + string.Empty;

            if (IsEnd())
            {
                mBegin = false;
                mLabel = null;
            }
        }
    }

    bool IsEnd()
    {
        if (currentScore == targetScore)
        {
            return true;
        }
        return false;
    }

    public void Dispose()
    {
        mLabel = null;
    }

}
