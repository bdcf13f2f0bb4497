/*
 * Shows queued system announcements one at a time. Init loads a label template from the GUI XML
 * and hides it. InitFirstResult starts the display only when nothing is active. Update advances
 * the single active item. When that item finishes, the list drops it and pops the next index from
 * m_Data_AnnouncementNotifyList. It then clones the template into the template's parent, placed at
 * the same position. The list therefore holds at most one item.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;

public class MFUISystemannouncementListNew 
{
    private CommonUI.Node.DisplayNode m_MFUISystemannouceElementTemplate = null;
    private List<MFUISystemannouncementItemNew> m_MFUISystemannouncementList = new List<MFUISystemannouncementItemNew>();
    public SystemannouncementNotifyList m_Data_AnnouncementNotifyList = new SystemannouncementNotifyList();

    public MFUISystemannouncementListNew()
    {
    }

    public void Init()
    {
        // The result is null if loading fails or the root is not a UERoot. All methods then return
        // early.
        m_MFUISystemannouceElementTemplate = UIEditor.Instance.CreateFromFile("/ui_edit/xml/liaotian/xitonggonggao.gui.xml") as UERoot;
        if (m_MFUISystemannouceElementTemplate  == null)
        {
            return;
        }

        m_MFUISystemannouceElementTemplate.Visible = false;
        m_MFUISystemannouncementList.Clear();
    }

    public void UnInit()
    {
        if (m_MFUISystemannouceElementTemplate == null)
        {
            return;
        }

        m_MFUISystemannouceElementTemplate.Visible = false;
        // Each item disposes its label and removes it from its parent.
        foreach (var item in m_MFUISystemannouncementList)
        {
            item.UnInit();
        }

        m_MFUISystemannouncementList.Clear();
    }

    private void InitResult()
    {
        if (m_MFUISystemannouceElementTemplate == null)
        {
            return;
        }

        int index = m_Data_AnnouncementNotifyList.PopNotify();
        // -1 means the queue is empty, so no item is created and the list stays empty until
        // InitFirstResult is called again.
        if (index == -1)
            return;

        // The template is visible only while it is being cloned and is hidden again at the end of
        // the method.
        m_MFUISystemannouceElementTemplate.Visible = true;
        CommonUI.Node.DisplayNode systemBack = m_MFUISystemannouceElementTemplate.Clone();
        systemBack.Visible = true;
        systemBack.X = m_MFUISystemannouceElementTemplate.X;
        systemBack.Y = m_MFUISystemannouceElementTemplate.Y;
        m_MFUISystemannouceElementTemplate.Parent.AddChild(systemBack);
      
        MFUISystemannouncementItemNew mfuiAnnnouc = new MFUISystemannouncementItemNew();
        // The clone is used as a RichTextLabel. Item Init stores nothing when this cast yields
        // null.
        RichTextLabel Annoucelbl = systemBack as RichTextLabel;
         mfuiAnnnouc.Init(Annoucelbl, m_Data_AnnouncementNotifyList.m_SystemannouncementNotifyList[index]);
         m_MFUISystemannouncementList.Add(mfuiAnnnouc);
       

        m_MFUISystemannouceElementTemplate.Visible = false;
    }

    public void InitFirstResult()
    {
        // Guarding on an empty list keeps a second call from starting another announcement over
        // one already scrolling.
        if (m_MFUISystemannouncementList.Count <= 0)
        {
            InitResult();
        }
    }

    public void Update()
    {
        ItemUpdate();
    }

    private void ItemUpdate()
    {        
        if (m_MFUISystemannouncementList.Count > 0)
        {
            // Only the first entry is advanced, which is the only one the list can hold.
            MFUISystemannouncementItemNew item = m_MFUISystemannouncementList[0];
            item.Update();
            if (item.SystemDel)
            {
                // The finished item is removed before InitResult runs, so the next announcement
                // takes index 0.
                m_MFUISystemannouncementList.Remove(item);
                InitResult();
            }
        }
    }
}
