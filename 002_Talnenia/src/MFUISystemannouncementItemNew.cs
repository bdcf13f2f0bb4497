/*
 * Scrolls one announcement label upward and then destroys it. Init shows the label and delays the
 * start by 2 seconds of real time. Each Update after that moves the label up one unit, until TOP_Y
 * steps have been counted. It then sets SystemDel and disposes the label through UnInit. Once the
 * label is null, every public method returns early.
 */
using UnityEngine;
using CommonUI;
using Talnenia;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public class MFUISystemannouncementItemNew 
{
    /// <summary>
    /// Number of Update steps before the label is removed.
    /// </summary>
    private const int TOP_Y = 80;
    private Talnenia.Net.SystemannouncementNotify m_Notiy = null;
    private int m_Offset = 0;
    private bool m_SystemDel = false;
    private float m_Top = 0.0f;
    private int m_CharsPerSecond = 80;
    private float m_NextTime = Time.realtimeSinceStartup;
    private RichTextLabel m_LblSystemItem = null;
    public MFUISystemannouncementItemNew()
    {
    }

    public bool SystemDel
    {
        get { return m_SystemDel; }
    }

    public void Init(RichTextLabel lblSystemItem, Talnenia.Net.SystemannouncementNotify item)
    {
        m_LblSystemItem = lblSystemItem;
        // A null label makes Init return before the notify item is stored or anything is shown.
        if (!IsItemExist())
        {
            return;
        }

        m_Notiy = item;
        m_LblSystemItem.Visible = true;
        // Scrolling starts 2 seconds after Init.
        m_NextTime = Time.realtimeSinceStartup + 2;
    }

    public void Update()
    {
        if (!IsItemExist())
        {
            return;
        }

        // The move is one unit per call and is not scaled by frame time, so scroll speed follows
        // the frame rate.
        bool IsTime = Time.realtimeSinceStartup >= m_NextTime ? true : false;
        if (IsTime)
        {
            float y = m_LblSystemItem.Y;
            ++m_Top;
            --y;
            // m_Top is incremented before this check. Calls 1 to 79 each move the label up one
            // unit, and call 80 removes it, so the label rises 79 units in total.
            if (m_Top < TOP_Y)
            {
                m_LblSystemItem.Y = y;
            }
            else
            {
                m_SystemDel = true;
                UnInit();                              
            }
        }
    }

    public void UnInit()
    {
        if (!IsItemExist())
        {
            return;
        }

        if (m_LblSystemItem != null)
        {
            m_LblSystemItem.Dispose();
            m_LblSystemItem.RemoveFromParent(true);
            // Clearing the reference makes later Update and UnInit calls no-ops.
            m_LblSystemItem = null;
        }
    }

    /// <summary>
    /// 是否存在控件
    /// </summary>
    private bool IsItemExist()
    {
        if (m_LblSystemItem == null)
        {
            return false;
        }

        return true;
    }
}
