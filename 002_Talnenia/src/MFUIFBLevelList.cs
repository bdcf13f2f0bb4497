/*
 * Builds the level list for one big item: for each entry of an FBSmallListInfo it clones a canvas
 * template, places the clone at the entry's point and wraps it in an MFUIFBLevelElement. It then
 * finds the first entry in the SS_UNLOCK state and, when the shared FB list response has
 * showAnimal set to 1, disables that element. A later SetMFUIFBLevelElementEnable call plays the
 * effect image over that element's lock image. The animation callback then hides the image and
 * enables the element again. UnInit detaches the clones and empties the list.
 */
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
using Talnenia.Net;
using System.Collections.Generic;

public class MFUIFBLevelList
{
    private UECanvas m_LevelTemplate;
    private UEImageBox m_ImgEffectTemplate;

    private int m_Id;
    /// <summary>
    /// Holds one element per entry of fbsmallItemlist in the same order, so lastUnlockIndex indexes
    /// it directly.
    /// </summary>
    private List<MFUIFBLevelElement> m_LevelList = new List<MFUIFBLevelElement>();

    /// <summary>
    /// Index of the first SS_UNLOCK entry; -1 means no unlock effect is
    /// pending.
    /// </summary>
    private short lastUnlockIndex = -1;
    public MFUIFBLevelList()
    { }

    public int ID
    {
        get
        {
            return m_Id;
        }
    }

    /// <summary>
    /// The canvas is stored before InitFBElements runs, which builds nothing when it is null; the
    /// effect image is only read later, by SetMFUIFBLevelElementEnable.
    /// </summary>
    public void Init(int id, FBSmallListInfo item, UECanvas canvas, UEImageBox img)
    {
        m_Id = id;
        m_LevelTemplate = canvas;
        InitFBElements(item);
        m_ImgEffectTemplate = img;
    }

    /// <summary>
    /// True only when the shared response asks for the animation and its big item id equals this
    /// list's id, so other lists skip the effect.
    /// </summary>
    bool GetCon()
    {
        return GameSystem.GetInstance().GetFBSystem().m_FBListResponse.showAnimal == 1
            && GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo.pdid == m_Id;
    }

    private void InitFBElements(Talnenia.Net.FBSmallListInfo response)
    {
        if (m_LevelTemplate == null)
        {
            return;
        }
        m_LevelTemplate.Visible = true;
        for (int j = 0; j < response.fbsmallItemlist.Count; j++)
        {
            Talnenia.Net.FBSmallItemInfo info = response.fbsmallItemlist[j];
            UECanvas uiTemplate = m_LevelTemplate.Clone() as UECanvas;
            m_LevelTemplate.Parent.AddChild(uiTemplate);
            uiTemplate.Visible = true;
			uiTemplate.Name = "smallItem" + j;
			uiTemplate.EditName = uiTemplate.Name;

            uiTemplate.X = info.pos.pointX;
            uiTemplate.Y = info.pos.pointY;

            MFUIFBLevelElement element = new MFUIFBLevelElement();
            element.Init(j, info, uiTemplate);
            m_LevelList.Add(element);
        }

        // Finds the first SS_UNLOCK stage. Example: states complete,
        // complete, unlock gives index 2; if no stage is SS_UNLOCK, it stays -1.
        lastUnlockIndex = -1;
        FBSmallItemInfo lastUnlockSmallInfo = null;
        foreach (Talnenia.Net.FBSmallItemInfo lastUnlock in response.fbsmallItemlist)
        {
            lastUnlockIndex++;
            if (lastUnlock.state == (byte)eFB_STATE.SS_UNLOCK)
            {
                lastUnlockSmallInfo = lastUnlock;
                break;
            }
        }
        // With no match the loop leaves the counter at Count - 1, for example 2 for three entries,
        // so this reset is what keeps -1 meaning nothing pending.
        if (lastUnlockSmallInfo == null)
        {
            lastUnlockIndex = -1;
        }
        // 只需要对最后一个解锁的副本做显示特效
        if (GameSystem.GetInstance().GetFBSystem().m_FBListResponse.showAnimal == 1 && lastUnlockIndex >= 0)
        {
            MFUIFBLevelElement preElement =  m_LevelList[lastUnlockIndex];
            preElement.SetFBDisable();
        }
      


        m_LevelTemplate.Visible = false;
    }


    public void SetMFUIFBLevelElementEnable()
    {
        if (GetCon())
        {
            Debuger.Log("lastUnlockIndex:" + lastUnlockIndex);
            if (lastUnlockIndex >= 0)
            {
                MFUIFBLevelElement element = m_LevelList[lastUnlockIndex];
                m_ImgEffectTemplate.Visible = true;

                UEImageBox imgState = element.GetImgLock();
                Point2D point = imgState.GetGlobalPoint();
                // Converting into the effect image's parent space places the effect over the lock
                // image even when the two sit under different parents.
                point = m_ImgEffectTemplate.Parent.GlobalToLocal(point);

                m_ImgEffectTemplate.X = point.x;
                m_ImgEffectTemplate.Y = point.y;
                // UserData carries the element to HandlePlayAnimationCallBack, which re-enables
                // it.
                m_ImgEffectTemplate.UserData = element;
                m_ImgEffectTemplate.PlayAnimate(0, 1, new UIImageBox.PlayAnimationCallBack(HandlePlayAnimationCallBack));
                CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_openguanqia");
                // Clearing the index keeps a later call from replaying the effect.
                lastUnlockIndex = -1;
            }
        }
    }
    void HandlePlayAnimationCallBack(UIImageBox sender)
    {
        sender.Visible = false;

        MFUIFBLevelElement element = sender.UserData as MFUIFBLevelElement;
        element.SetFBEnable();
    }

    public void UnInit()
    {
        foreach (MFUIFBLevelElement element in m_LevelList)
        {
            element.m_BtnIcon.OnTouchClick = null;
            element.m_LevelTemplate.RemoveFromParent(false);
        }
        m_LevelList.Clear();
    }
}
