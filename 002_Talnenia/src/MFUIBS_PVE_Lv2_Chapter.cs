/*
 * Wraps one PVE chapter on the level-2 screen. It owns two level lists built from the same chapter
 * data, one PuTong and one JingYing, and shows at most one of them at a time through mLevel. The
 * constructor creates both lists and then looks up the shared template canvas and its title
 * labels. InitData passes each level's data to both lists, Show swaps the visible list and fills
 * in the chapter title and name, Hide detaches the current list, and Dispose releases both lists.
 */
using UnityEngine;
using Talnenia.Net;
using CommonUI.Editor.UI;
using CommonUI.Node;

public class MFUIBS_PVE_Lv2_Chapter
{
    #region 变量

    const string TEMPLATE = "Cvs_template";
    const string PUTONG = "Cvs_easy";
    const string JINGYING = "Cvs_hard";
    const string CANVASTITLE = "Cvs_title";
    const string TITLE = "Txt_title";
    const string NAME = "Txt_name";

    BSD_PVE_Chapter mData;

    MFUIBS_PVE_Lv2_LevelList mPuTong;

    MFUIBS_PVE_Lv2_LevelList mJingYing;

    /// <summary>
    /// The list currently shown; null before the first successful Show and after Hide.
    /// </summary>
    MFUIBS_PVE_Lv2_LevelList mLevel;

    UECanvas mCanvas;

    UECanvas mCanvas_Title;

    UELabel mTitle;

    UELabel mName;


	#endregion

	//构造函数
	public MFUIBS_PVE_Lv2_Chapter(BSD_PVE_Chapter data, UERoot root, MFUIBS_PVE_Lv2_LevelList.LevelMove m)
	{
        mData = data;
        //根据章节获取路径相关信息
		mPuTong = new MFUIBS_PVE_Lv2_LevelList(mData, root, BSD_PVE_Enum.LevelType.PuTong, m);
		mJingYing = new MFUIBS_PVE_Lv2_LevelList(mData, root, BSD_PVE_Enum.LevelType.JingYing, m);
		Init(root);
	}
    
    //初始化
    void Init(UERoot root)
    {
        mCanvas = root.GetUI(TEMPLATE) as UECanvas;

        if (mCanvas != null)
        {
            //获取环境等同级UI
            mCanvas_Title = mCanvas.GetUI(CANVASTITLE) as UECanvas;
            if (mCanvas_Title != null)
            {
                // The labels are fetched only when the title canvas exists, and Show checks
                // mCanvas_Title for the same reason before writing their text.
                mTitle = mCanvas_Title.GetUI(TITLE) as UELabel;
                mName = mCanvas_Title.GetUI(NAME) as UELabel;
            }
        }
        else
        {
            Debug.LogError("   -------      Can not find Cvs_template");
        }
    }


    public void Dispose()
    {
        mPuTong.Dispose();
        mJingYing.Dispose();
    }

    //实例化数据
	public void InitData(BSD_PVE_Level data, MFUIBS_PVE_Lv2_Level.OpenLevel open)
	{
        // Passed on only when the chapter allows level-2 display; each list then keeps the level
        // only if its id and type belong to that list.
        if (mPuTong != null && mData.IsShowLv2)
        {
            mPuTong.InitData(data, open);
        }
        if (mJingYing != null && mData.IsShowLv2)
        {
            mJingYing.InitData(data, open);
        }
	}


    //显示
    public bool Show(BSD_PVE_Enum.LevelType type)
    {
        if (type == BSD_PVE_Enum.LevelType.PuTong)
        {
            if (mPuTong != null && mPuTong.Show())
            {
                // Switching type hides the previous list first. If the requested list's Show
                // returns false, mLevel keeps the list shown before, so Show(JingYing) with
                // nothing to show while PuTong is displayed still returns true.
                if (mLevel != null && mLevel != mPuTong)
                {
                    mLevel.Hide();
                    mLevel = null;
                }
                mLevel = mPuTong;
            }
        }
        else if (type == BSD_PVE_Enum.LevelType.JingYing)
        {
            if (mJingYing != null && mJingYing.Show())
            {
                if (mLevel != null && mLevel != mJingYing)
                {
                    mLevel.Hide();
                    mLevel = null;
                }
                mLevel = mJingYing;
            }
        }

        if (mLevel != null)
        {
            mCanvas.Visible = true;

            if (mCanvas_Title != null)
            {
                mCanvas_Title.Visible = true;

				mTitle.Text = mData.ChapterTitle;
				mName.Text = mData.ChapterName;
            }
        }

        return mLevel == null ? false : true;
    }


    public void Hide()
    {
        if (mLevel != null)
        {
            mLevel.Hide();
            mLevel = null;
        }
    }
        
    public bool IsHaveJingYing()
    {
        return mData.IsHaveJingYing;
    }


    /// <summary>
    /// Returns false only when the list for that type has already been shown once (IsInitShow), so
    /// its levels are built; a list not yet shown, or any other type, returns true.
    /// </summary>
    public bool NeedRequest(BSD_PVE_Enum.LevelType type)
    {
        if (type == BSD_PVE_Enum.LevelType.PuTong)
        {
            if (mPuTong != null && mPuTong.IsInitShow == true)
            {
                return false;
            }
        }
        else if (type == BSD_PVE_Enum.LevelType.JingYing)
        {
            if (mJingYing != null && mJingYing.IsInitShow == true)
            {
                return false;
            }
        }

        return true;
    }


	public int ChapterId()
	{
		return mData.ChapterId;
	}


	public int Last()
	{
		return mData.LastId;
	}

	public int Next()
	{
		return mData.NextId;
	}
}
