/*
 * Keeps system announcements in arrival order and removes them by reference.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
/// <summary>
/// 系统通告链表
/// </summary>
public class SystemannouncementNotifyList
{
    public List<SystemannouncementNotify> m_SystemannouncementNotifyList = new List<SystemannouncementNotify>();

    /// <summary>
    /// 添加一个公告信息
    /// </summary>
    public void PushNotify(SystemannouncementNotify notify)
    {
        m_SystemannouncementNotifyList.Add(notify);
    }


    /// <summary>
    /// 取出一条公告信息 取出条数为0 返回-1 取出成功 返回0
    /// </summary>
    /// <returns></returns>
    public int PopNotify()
    {
        // Reports only whether anything is queued and removes nothing: it returns 0 when the list
        // has items and -1 when it is empty.
        int index = m_SystemannouncementNotifyList.Count;

        if (index != 0)
        {
            index = 0;
        }
        else
        {
            index = -1;
        }

        return index;
    }

    /// <summary>
    /// 删除节点
    /// </summary>
    /// <param name="item"></param>
    public void DelNotify(SystemannouncementNotify item)
    {
        // Unknown items are ignored. With duplicates, Remove deletes only the first match.
        if(m_SystemannouncementNotifyList.Contains(item))
        {
            m_SystemannouncementNotifyList.Remove(item);
        }
    }
}
