/*
 * Replaces an editor-built scroll pane with a vertical dynamic scroll pane at the same place and
 * size, holding up to 30 chat records. Each appended ChatRecord fills a new rich element. The pane
 * keeps scrolling automatically only while the scroll position is Top or OutOfRange.
 */
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.UI;


//聊天信息列表
public class MFUIChatListNew
{
    /// <summary>
    /// Passed to CacheRecordNum as the number of chat records the pane keeps.
    /// </summary>
    const int MAX_CACHE_LINE = 30;
    UIDynamicScrollPan mScrollPanel;

    public MFUIChatListNew(UEScrollPan  chatScroll)
    {
        initDynamicScrollPan(chatScroll);
    }


    #region ScrollPanel
    void initDynamicScrollPan(UEScrollPan scrollPan)
    {
        mScrollPanel = new UIDynamicScrollPan();
        mScrollPanel.Bounds = new CommonUI.Gemo.Rectangle2D(scrollPan.Width, scrollPan.Height);
        mScrollPanel.ScrollRect = mScrollPanel.Bounds;
        mScrollPanel.Gap = 10;
        mScrollPanel.X = scrollPan.X;
        mScrollPanel.Y = scrollPan.Y;
        mScrollPanel.EnableScrollV = true;
        mScrollPanel.EnableScrollH = false;
        mScrollPanel.OnStop = onScrollStop;
        mScrollPanel.Name = "m_MFUIChatDynamicScrollTemplate";
        // The new pane joins the same parent and the original is hidden, so only the dynamic pane
        // is seen.
        scrollPan.Parent.AddChild(mScrollPanel);
        mScrollPanel.CacheRecordNum = MAX_CACHE_LINE;
        mScrollPanel.SetDirection(UIDynamicScrollPan_Direction.VERTICAL);
        scrollPan.Visible = false;
    }

  
    public void Show()
    {
        mScrollPanel.Visible = true;
    }

    public void Hide()
    {
        mScrollPanel.StopScroll();
        mScrollPanel.Visible = false;
    }

    void onScrollStop(DisplayNode sender)
    {
        UIScrollBase.ScrollPosition position = (sender as UIDynamicScrollPan).GetScrollPosition();

        // Auto-scroll is on at Top or OutOfRange and off at Mid or NotReach.
        if (position == UIScrollBase.ScrollPosition.Mid)//middle
        {
            mScrollPanel.IsAutoScroll = false;
        }
        else if (position == UIScrollBase.ScrollPosition.Top)//top
        {
            mScrollPanel.IsAutoScroll = true;
        }
        else if (position == UIScrollBase.ScrollPosition.NotReach)
        {
            mScrollPanel.IsAutoScroll = false;
        }
        else if (position == UIScrollBase.ScrollPosition.OutOfRange)
        {
            mScrollPanel.IsAutoScroll = true;
        }
    }
    #endregion

    public void Init()
    {
        // Empties the records and turns auto-scroll back on.
        mScrollPanel.ClearRecord();
        mScrollPanel.IsAutoScroll = true;
    }

    //送进一条聊天信息
    public void AppendElement(ChatRecord item)
    {
        if (item != null)
        {
            MFUIRichElement richElement = new MFUIRichElement();
            richElement.Visible = true;
            // The record writes its own content into the element before it is added; null records
            // are ignored.
            item.Read(richElement);
            mScrollPanel.AddChild(richElement);

        }
    }

    public void Dispose()
    {
        if (mScrollPanel!=null)
        {
            // The pane must be removed from its parent, because it was added to the editor pane's
            // parent rather than to this object.
            mScrollPanel.RemoveFromParent(true);
        }
        mScrollPanel = null;

    }
}
