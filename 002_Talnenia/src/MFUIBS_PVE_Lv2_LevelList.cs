/*
 * Manages the levels of one type, PuTong or JingYing, inside one chapter. Init finds the chapter's
 * easy or hard canvas under Cvs_chapter plus the chapter id and loads the chapter background
 * image. InitData creates or updates one level widget per level id. Show attaches the canvas to
 * the shared template, building the levels and touch handlers only on its first successful call.
 * Horizontal drags on the canvas are reported through the LevelMove delegate as an x offset.
 */
using UnityEngine;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonLang;

public class MFUIBS_PVE_Lv2_LevelList
{
    #region 变量
    const string IMGPATH = "/dynamic/guanqia/";
    const string TEMPLATE = "Cvs_template";
    const string CANVAS = "Cvs_chapter";
    const string PUTONG = "Cvs_easy";
    const string JINGYING = "Cvs_hard";
    const string IMGBG_R = "Img_chapterbg";

    BSD_PVE_Enum.LevelType mType;
    BSD_PVE_Chapter mData;

    UERoot mRoot;
    UECanvas mCanvas;

    UEImageBox mImgBg_Res;
    UECanvas mTemplate;

    /// <summary>
    /// Level widgets keyed by level id, one entry per id.
    /// </summary>
    HashMap<int, MFUIBS_PVE_Lv2_Level> mLevels = new HashMap<int, MFUIBS_PVE_Lv2_Level>();

    #endregion


    public delegate void LevelMove(float off);

    public event LevelMove mMove;
    
    Image mImg;

    //创建List
    public MFUIBS_PVE_Lv2_LevelList(BSD_PVE_Chapter data, UERoot root, BSD_PVE_Enum.LevelType type, LevelMove m)
    {
        //章节
        mData = data;
        //类型
        mType = type;
        mRoot = root;
        mMove = m;
        Init();
    }

    #region 数据
    /// <summary>
    /// Set to true only when Init finds the canvas for this type.
    /// </summary>
    public bool IsCanShow { get; private set; }
    /// <summary>
    /// Becomes true after the first Show that had levels; after that, Show only attaches the canvas
    /// again and resets the background.
    /// </summary>
    public bool IsInitShow { get; private set; }
    #endregion

    void Init()
    {
        mTemplate = mRoot.GetUI(TEMPLATE) as UECanvas;
        mImgBg_Res = mRoot.GetUI(IMGBG_R) as UEImageBox;
        //获取节点Cvs_chapter+章节id
        UECanvas parent = mRoot.GetUI(CANVAS + mData.ChapterId) as UECanvas;
        if (parent != null)
        {
            if (mType == BSD_PVE_Enum.LevelType.PuTong)
            {
                mCanvas = parent.GetUI(PUTONG) as UECanvas;
            }
            else if (mType == BSD_PVE_Enum.LevelType.JingYing)
            {
                mCanvas = parent.GetUI(JINGYING) as UECanvas;
            }
            
            
            if (mCanvas != null)
            {
                IsCanShow = true;

                // Loaded once per list and reused by every Show to set the background.
                mImg = MFUICommon.CreateImage(mData.ChapterRes, IMGPATH, ".png");
            }
        }

        //释放
        parent = null;
    }


    public void Dispose()
    {
        mMove = null;

        foreach (MFUIBS_PVE_Lv2_Level item in mLevels.Values)
        {
            item.Dispose();
        }

        if (mTemplate != null && mCanvas != null)
        {
            mTemplate.RemoveChild(mCanvas, true);
            mCanvas.Dispose();
            mCanvas = null;
        }
    }

	#region 方法
    //实例化数据并保存
    public void InitData(BSD_PVE_Level data, MFUIBS_PVE_Lv2_Level.OpenLevel open)
	{
        if (mData.PuTongLevels != null)
        {
            MFUIBS_PVE_Lv2_Level level = null;
            // An id already present is updated in place. A new widget is created only when the id
            // is in the chapter's PuTong list and the level's type matches this list, so a
            // JingYing id on a JingYing list passes through here without creating anything and is
            // handled by the block below.
            if (mLevels.TryGetValue(data.LevelId, out level))
            {
                level.UpdateData(data);
            }
            else
            {
                foreach (int item in mData.PuTongLevels)
                {
                    if (item == data.LevelId && data.LevelType == mType)
                    {
                        //数据a 根节点 template模板容器 类型 回调设置
                        level = new MFUIBS_PVE_Lv2_Level(data, mCanvas, mTemplate, mType, open);
                        mLevels.Put(data.LevelId, level);
                    }
                }
            }
        }

        if (mData.JingYingLevels != null)
        {
            MFUIBS_PVE_Lv2_Level level = null;
            // A level just created by the block above is found here again and updated with the
            // same data.
            if (mLevels.TryGetValue(data.LevelId, out level))
            {
                level.UpdateData(data);
            }
            else
            {
                foreach (int item in mData.JingYingLevels)
                {
                    if (item == data.LevelId && data.LevelType == mType)
                    {
                        level = new MFUIBS_PVE_Lv2_Level(data, mCanvas, mTemplate, mType, open);
                        mLevels.Put(data.LevelId, level);
                    }
                }
            }
        }
	}
    
    /// <summary>
    /// 显示ui
    /// </summary>
    /// <returns></returns>
    public bool Show()
    {
        //已加载过的直接显示，记得释放IsInitShow
        if (IsInitShow)
        {
            mTemplate.AddChild(mCanvas);

            if (mImg != null)
            {
                //设置背景
                mImgBg_Res.SetImage(mImg);
            }

            return true;
        }

        // With no levels, Show returns false, and the chapter keeps whichever list it already had.
        if (mLevels.Count > 0)
        {
            if (mImg != null)
            {
                //设置背景
                mImgBg_Res.SetImage(mImg);
            }

            foreach (MFUIBS_PVE_Lv2_Level level in mLevels.Values)
            {
                level.Show();
            }

            // touch
            mCanvas.Visible = true;
            // Touch handlers are wired only once; leaving the canvas counts as an end, so a drag
            // that exits the canvas still reports its offset.
            mCanvas.OnTouchMove = OnCanvas_Move;
            mCanvas.OnTouchBegin = OnCanvas_Start;
            mCanvas.OnTouchEnd = OnCanvas_End;
            mCanvas.OnTouchOut = OnCanvas_End;

            mTemplate.AddChild(mCanvas);

            IsInitShow = true;

            return true;
        }

        return false;
    }


    public void Hide()
    {
        if (mCanvas != null)
        {
            // The canvas is only detached, with false, unlike Dispose, which passes true and then
            // disposes it; a later Show attaches it again.
            mTemplate.RemoveChild(mCanvas, false);
        }
    }

	public bool IsNotNull()
	{
		return mLevels.Count > 0;
	}
	#endregion

    #region 移动事件
    void OnCanvas_Move(DisplayNode sender)
    {
        IsMove = true;
    }


    float mStartX;

    bool IsMove;

    void OnCanvas_Start(DisplayNode sender)
    {
        IsMove = false;

        mStartX = Input.mousePosition.x;
    }


    /// <summary>
    /// Reports only when a move has happened since the last touch begin. The offset is the end x
    /// minus the start x in screen pixels; for example, a start of 300 and an end of 180 give -120.
    /// </summary>
    void OnCanvas_End(DisplayNode sender)
    {
        if (IsMove && mMove != null)
        {
            IsMove = false;

            mMove(Input.mousePosition.x - mStartX);
        }
    }
    #endregion

}
