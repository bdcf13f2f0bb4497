/*
 * Queues scrolling marquee notices in two channels. NoticeMsg holds one notice, built from a
 * server Message, from GM text with id -1, or copied. Notice, a lazily created singleton, routes
 * each shown notice into the system or GM list, keeps the list ordered with compare, and registers
 * a roll-over callback with MFUIMarqueePanel; each time the panel asks for its next line, the
 * callback hands out the head, counts down its playNum, drops spent entries and posts a notice to
 * chat the first time it plays.
 */
using Talnenia.Net;
using CommonUI;
using System.Collections.Generic;
using System;
using CommonUI.Action;

public class NoticeMsg
{
    // -1 is GM list
    internal int noticeId;
    internal DateTime sendTime;
    internal string content;
    internal int playNum;
    internal int priority;
    internal bool isPlay;
    internal long roleId;

    /// <summary>
    /// Field-by-field copy; a null source throws, so GetCurrentSystemMsg needs a system notice to
    /// have been taken first.
    /// </summary>
    public NoticeMsg(NoticeMsg msg)
    {
        this.noticeId = msg.noticeId;
        this.sendTime = msg.sendTime;
        this.content = msg.content;
        this.playNum = msg.playNum;
        this.priority = msg.priority;
        this.isPlay = msg.isPlay;
        this.roleId = msg.roleId;
    }

    /// <summary>
    /// Priority and playNum stay 0 here; Show fills them from noticeMap. Notice.TryGetStr always
    /// writes content, so a failed lookup leaves its error text in it.
    /// </summary>
    public NoticeMsg(Talnenia.Net.Message msg, long sendTime, long roleId = 0)
    {
        if (msg != null)
        {
            this.noticeId = msg.id;
            Notice.Instance.TryGetStr(msg, out this.content);
        }

        this.roleId = roleId;
        // sendTime counts milliseconds from the Unix epoch, so 1500 lands one and a half seconds
        // after it.
        this.sendTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(sendTime);
    }

    public NoticeMsg(string content, int priority, int playNum, long sendTime)
    {
        // GM notices keep the priority and playNum given here, since Show overrides them only for
        // ids found in noticeMap.
        this.noticeId = -1;
        this.content = content;
        this.priority = priority;
        this.playNum = playNum;
        this.sendTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(sendTime);
    }
}

public class Notice
{
    private List<NoticeMsg> gmInfoList = new List<NoticeMsg>();
    private List<NoticeMsg> systemInfoList = new List<NoticeMsg>();

    private static Notice instance;
    public Notice()
    {
    }

    public static Notice Instance
    {
        get
        {
            if (instance == null)
                instance = new Notice();

            return instance;
        }
    }

    /// <summary>
    /// Same placeholder rules as HerosPrompt.TryGetStr, with the greedy '[value,flag]' pattern, but
    /// the language id comes from the noticeMap row for msg.id.
    /// </summary>
    public bool TryGetStr(Talnenia.Net.Message msg, out string displayText)
    {
        displayText = string.Empty;

        if (msg != null)
        {
            if (ItemManager.getInstance.noticeMap.ContainsKey(msg.id))
            {
                try
                {
                    NoticeCsv notice = ItemManager.getInstance.noticeMap.getValue(msg.id, "noticeMap");

                    if (ItemManager.getInstance.languageMap.ContainsKey(notice.noticeText))
                    {
                        displayText = ItemManager.getInstance.getLanguageText(notice.noticeText);

                        if (msg.strParam != null && msg.strParam.Length > 0)
                        {
                            List<string> varStrList = new List<string>();

                            // consider to save the regex for efficiency
                            System.Text.RegularExpressions.Regex regex
                                = new System.Text.RegularExpressions.Regex(@"\[([.\s\S]*),([.\s\S]*)\]",
                                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                            for (int i = 0; i < msg.strParam.Length; i++)
                            {
                                if (msg.strParam[i] != null)
                                {
                                    System.Text.RegularExpressions.MatchCollection match = regex.Matches(msg.strParam[i]);

                                    if (match.Count > 0)
                                    {
                                        System.Text.RegularExpressions.GroupCollection group = match[0].Groups;
                                        int tmpInt = 0;

                                        if (int.TryParse(group[2].Value, out tmpInt) && tmpInt == 1)
                                        {
                                            if (int.TryParse(group[1].Value, out tmpInt) && ItemManager.getInstance.languageMap.ContainsKey(tmpInt))
                                            {
                                                varStrList.Add(ItemManager.getInstance.getLanguageText(tmpInt));
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            varStrList.Add(group[1].Value);
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        varStrList.Add(msg.strParam[i]);
                                        continue;
                                    }
                                }

                                varStrList.Add(string.Empty);
                            }

                            displayText = string.Format(displayText, varStrList.ToArray());
                        }

                        return true;
                    }
                    else
                    {
                        displayText = "Error:Unknown language id";
                    }
                }
                catch (System.Exception)
                {
                    displayText = "Error:Failed to format message";
                }
            }
            else
            {
                displayText = "Error:Unknown message";
            }
        }
        else
        {
            displayText = "Error:Message can't be left empty!";
        }

        return false;
    }

    /// <summary>
    /// Set by OnSystemRollOver to the list head when it is inspected, before an exhausted head is
    /// removed.
    /// </summary>
    private NoticeMsg currentSysMsg;
    public NoticeMsg GetCurrentSystemMsg()
    {
        return new NoticeMsg(currentSysMsg);
    }

    /// <summary>
    /// show is not read; the bar is always reset and the queue emptied.
    /// </summary>
    public void ResetSystemNews(bool show)
    {
        MFUIMarqueePanel.Instance.ResetSystemBar();
        systemInfoList.Clear();
    }

    public void ResetGMNews(bool show)
    {
        // The GM bar is reset only when show is false, but the queue is cleared either way.
        if (!show)
            MFUIMarqueePanel.Instance.ResetGMBar();

        gmInfoList.Clear();
    }

    public void Show(NoticeMsg msg)
    {
        if (msg != null)
        {
            // Notices known to noticeMap take priority and play count from their row, replacing
            // any values set before.
            if (ItemManager.getInstance.noticeMap.ContainsKey(msg.noticeId))
            {
                NoticeCsv notice = ItemManager.getInstance.noticeMap.getValue(msg.noticeId, "noticeMap");

                msg.priority = notice.displayPri;
                msg.playNum = notice.playNum;

                systemInfoList.Add(msg);
                insertionSort(systemInfoList, compare);
                MFUIMarqueePanel.Instance.SetSysCallback(OnSystemRollOver);
            }
            else if (msg.noticeId == -1 && !string.IsNullOrEmpty(msg.content))
            {
                gmInfoList.Add(msg);
                insertionSort(gmInfoList, compare);
                MFUIMarqueePanel.Instance.SetGMCallback(OnGMRollOver);
            }
        }
    }

    /// <summary>
    /// Insertion sort. Since the list was sorted before the append, only the new last item moves,
    /// shifting left past every item compare ranks after it.
    /// </summary>
    private void insertionSort<T>(IList<T> list, Comparison<T> comparison)
    {
        if (list == null)
            throw new ArgumentNullException("list");
        if (comparison == null)
            throw new ArgumentNullException("comparison");

        int count = list.Count;
        for (int j = 1; j < count; j++)
        {
            T key = list[j];

            int i = j - 1;
            for (; i >= 0 && comparison(list[i], key) > 0; i--)
            {
                list[i + 1] = list[i];
            }
            list[i + 1] = key;
        }
    }

    /// <summary>
    /// Items already playing come first; then lower priority values, then later send times. For
    /// example priority 1 precedes 3, and at equal priority a notice sent later precedes an earlier
    /// one.
    /// </summary>
    private int compare(NoticeMsg a, NoticeMsg b)
    {
        // Because a playing first argument returns -1, insertionSort never moves a new notice past
        // one that has started, so the head keeps its place until its plays run out.
        if (a.isPlay) return -1;
        if (b.isPlay) return 1;

        if (a.priority < b.priority) return -1;
        if (a.priority > b.priority) return 1;

        if (a.sendTime > b.sendTime) return -1;
        if (a.sendTime < b.sendTime) return 1;

        return 0;
    }

    private void OnSystemRollOver(out string systemStr)
    {
        systemStr = null;

        if (systemInfoList.Count > 0)
        {
            currentSysMsg = systemInfoList[0];

            // Spent entries are removed and the next one tried; a playNum of 2 is shown twice and
            // dropped on the third call. An empty list leaves systemStr null.
            if (systemInfoList[0].playNum < 1)
            {
                systemInfoList.RemoveAt(0);
                OnSystemRollOver(out systemStr);
            }
            else
            {
                systemStr = systemInfoList[0].content;
                systemInfoList[0].playNum--;

                // Only the first showing goes to chat; later repeats scroll in the marquee alone.
                if (!systemInfoList[0].isPlay)
                {
                    ChatSystem chatSystem = GameSystem.GetGameSystem<ChatSystem>();

                    if (chatSystem != null)
                    {
                        chatSystem.PublishSysAnnounce(systemStr);
                    }
                }

                systemInfoList[0].isPlay = true;
            }
        }
    }

    /// <summary>
    /// Same rotation as OnSystemRollOver for the GM list, except currentSysMsg is not touched.
    /// </summary>
    private void OnGMRollOver(out string gmStr)
    {
        gmStr = null;

        if (gmInfoList.Count > 0)
        {
            if (gmInfoList[0].playNum < 1)
            {
                gmInfoList.RemoveAt(0);
                OnGMRollOver(out gmStr);
            }
            else
            {
                gmStr = gmInfoList[0].content;
                gmInfoList[0].playNum--;

                if (!gmInfoList[0].isPlay)
                {
                    ChatSystem chatSystem = GameSystem.GetGameSystem<ChatSystem>();

                    if (chatSystem != null)
                    {
                        chatSystem.PublishSysAnnounce(gmStr);
                    }
                }

                gmInfoList[0].isPlay = true;
            }
        }
    }
}
