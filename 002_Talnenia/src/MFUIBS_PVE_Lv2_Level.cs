/*
 * Builds and drives the widget for a single level node on a chapter map. The constructor finds the
 * level's slot canvas by id, clones the easy or hard level template and the point template, and
 * looks up the child widgets of those clones. It then loads the level's boss icons and applies the
 * level state through Init. Show attaches the level clone to the slot, with one open or closed dot
 * per path point, and UpdateData swaps in new data and applies the state again. A click either
 * shows a prompt or raises the OpenLevel event with the level id.
 */
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;
using Talnenia.Net;

public class MFUIBS_PVE_Lv2_Level
{
    #region 变量

    /// <summary>
    /// Upper bound for the path point suffix: LoadPoint tries Cvs_point1 to Cvs_point9 and never
    /// Cvs_point10.
    /// </summary>
    const int POINTMAX = 10;
	const int OPENTIP = 60309007;

	const string CANVAS = "Cvs_level";
	const string CANVAS_CHAPTER = "Cvs_chapter";
	const string PUTONG = "Cvs_easy";
	const string JINGYING = "Cvs_hard";
    const string POINT = "Cvs_point";
    const string BUTTON = "Btn_level";
    const string NAME = "Txt_name";
    const string NAME_OPEN = "Txt_name1";
    const string LOCK = "Img_lock";
    const string OPEN = "Img_open";
    const string PASS = "Img_pass";
    const string STAR1_OPEN = "Img_star1";
    const string STAR1_CLOSE = "Img_star1d";
    const string STAR2_OPEN = "Img_star2";
    const string STAR2_CLOSE = "Img_star2d";
    const string STAR3_OPEN = "Img_star3";
    const string STAR3_CLOSE = "Img_star3d";
    const string EFFECT = "Eff_in";
    const string POINT_OPEN = "Img_point";
    const string POINT_CLOSE = "Img_pointd";
    //PVE 图片BOSS 命名规则
    string BOSS_IMG = "/dynamic/guanqia/";
    string BOSS_LOCK = "_lock";
    string BOSS_OPEN = "_open";
    string BOSS_PASS = "_pass";

    BSD_PVE_Level mData;
    BSD_PVE_Enum.LevelType mType;

	UECanvas mCanvas_Root;
	UECanvas mCanvas_Template;
	UECanvas mCanvas_Chapter;
    UECanvas mPoint_Template;

    UECanvas mCanvas;
    UECanvas mLevel;
    UECanvas mPoint;
	UELabel mName;
    UELabel mName_open;
    UETextButton mButton;
	UEImageBox mLock;
	UEImageBox mOpen;
	UEImageBox mPass;

	UEImageBox mStar1_Open;
    UEImageBox mStar1_Close;
    UEImageBox mStar2_Open;
    UEImageBox mStar2_Close;
    UEImageBox mStar3_Open;
    UEImageBox mStar3_Close;
    UEImageBox mEffect;

    UEImageBox mPoint_Open;
    UEImageBox mPoint_Close;

    /// <summary>
    /// Path point slots found under mCanvas; Show adds a dot image to each.
    /// </summary>
    List<UECanvas> mPoints = new List<UECanvas>();

    #endregion


    /// <summary>
    /// Raised with the clicked level's id.
    /// </summary>
    public delegate void OpenLevel(int id);

	event OpenLevel mOpenLevel;


    //构造函数
    //data实体
    //root节点
    //template

    /// <summary>
    /// 获取相关资料并保存
    /// </summary>
    /// <param name="data">Level实体</param>
    /// <param name="root">根节点</param>
    /// <param name="template">模板</param>
    /// <param name="type">普通or精英</param>
    public MFUIBS_PVE_Lv2_Level(BSD_PVE_Level data, UECanvas root, UECanvas template, BSD_PVE_Enum.LevelType type, OpenLevel open)
    {
        mData = data;
        mCanvas_Root = root;
        mCanvas_Template = template;
        mType = type;

		// The handler stays subscribed until Dispose clears the event.
		mOpenLevel += open;

        //加载资源文件
        LoadFile();
    }

    //加载资源文件
    void LoadFile()
    {
        //获取Cvs_level UI指定ID显示
        mCanvas = mCanvas_Root.GetUI(CANVAS + mData.LevelId) as UECanvas;
        // Stays hidden until Show. The root passed in is the list's canvas, so a LevelId of 1003
        // needs a child named Cvs_level1003 there. LoadLevel and LoadPoint must run before
        // FindCompment, which reads mLevel and mPoint.
        mCanvas.Visible = false;

        //加载等级
        LoadLevel();

        //加载点
        LoadPoint();

        //寻找Compment
        FindCompment();
    }

    //加载等级
	void LoadLevel()
	{
        //获取Cvs_chapter 章节UI
		mCanvas_Chapter = mCanvas_Template.GetUI(CANVAS_CHAPTER) as UECanvas;
		// Only PuTong and JingYing produce a clone; for any other type mLevel stays null and
		// FindCompment skips the level widgets.
		UECanvas canvas = null;
		if (mType == BSD_PVE_Enum.LevelType.PuTong)
		{
            //获取并克隆 普通关卡显示
            canvas = mCanvas_Chapter.GetUI(PUTONG) as UECanvas;
            if (canvas != null)
            {
                // Each level gets its own clone of the shared template, so setting its state does
                // not touch the other levels.
                mLevel = canvas.Clone() as UECanvas;
                canvas = null;
            }
            
		}
		else if (mType == BSD_PVE_Enum.LevelType.JingYing)
		{
            //获取并克隆 精英菌关卡显示
            canvas = mCanvas_Chapter.GetUI(JINGYING) as UECanvas;
            if (canvas != null)
            {
                mLevel = canvas.Clone() as UECanvas;
                canvas = null;
            }
		}
	}

    //加载点
    void LoadPoint()
    {
        //加载 Cvs_point 点组合
        for (int i = 1; i < POINTMAX; i++)
        {
            // Missing slots are skipped, so a level may have fewer than nine points.
            UECanvas point = mCanvas.GetUI(POINT + i) as UECanvas;
            if (point != null)
            {
                mPoints.Add(point);
                point = null;
            }
        }

        //模板复制基础Point
        mPoint_Template = mCanvas_Template.GetUI(POINT) as UECanvas;
        if (mPoint_Template != null)
        {
            // The point template is cloned once here; Show clones its open or closed image again
            // for every slot.
            mPoint = mPoint_Template.Clone() as UECanvas;
        }
    }

    //寻找Compment
    void FindCompment()
    {
        //基本UI
        if (mLevel != null)
        {
            mName = mLevel.GetUI(NAME) as UELabel;
            mName_open = mLevel.GetUI(NAME_OPEN) as UELabel;
            mButton = mLevel.GetUI(BUTTON) as UETextButton;
            mLock = mLevel.GetUI(LOCK) as UEImageBox;
            mOpen = mLevel.GetUI(OPEN) as UEImageBox;
            mPass = mLevel.GetUI(PASS) as UEImageBox;

            // style 单独加载
            if (!string.IsNullOrEmpty(mData.LevelIcon))
            {
                // Each icon variant is applied only if its image was created; otherwise the
                // template's image stays.
                Image level_lock = MFUICommon.CreateImage(mData.LevelIcon + BOSS_LOCK, BOSS_IMG, ".png");
                if (level_lock != null)
                {
                    mLock.SetImage(level_lock);
                }

                Image level_open = MFUICommon.CreateImage(mData.LevelIcon + BOSS_OPEN, BOSS_IMG, ".png");
                if (level_open != null)
                {
                    mOpen.SetImage(level_open);
                }

                Image level_pass = MFUICommon.CreateImage(mData.LevelIcon + BOSS_PASS, BOSS_IMG, ".png");
                if (level_pass != null)
                {
                    mPass.SetImage(level_pass);
                }

                //依次释放
                level_lock = null;
                level_open = null;
                level_pass = null;
            }

            mStar1_Open = mLevel.GetUI(STAR1_OPEN) as UEImageBox;
            mStar1_Close = mLevel.GetUI(STAR1_CLOSE) as UEImageBox;
            mStar2_Open = mLevel.GetUI(STAR2_OPEN) as UEImageBox;
            mStar2_Close = mLevel.GetUI(STAR2_CLOSE) as UEImageBox;
            mStar3_Open = mLevel.GetUI(STAR3_OPEN) as UEImageBox;
            mStar3_Close = mLevel.GetUI(STAR3_CLOSE) as UEImageBox;

            mEffect = mLevel.GetUI(EFFECT) as UEImageBox;
        }

        //点组合
        if (mPoint != null)
        {
            mPoint_Open = mPoint.GetUI(POINT_OPEN) as UEImageBox;
            mPoint_Close = mPoint.GetUI(POINT_CLOSE) as UEImageBox;
        }

        //Level显示出来
        Init();
    }


    public void Dispose()
    {
        // Clearing the event drops the subscribed handler before the widgets are released.
        mOpenLevel = null;

        if (mPoint_Open != null)
        {
            mPoint_Open.Dispose();
            mPoint_Open = null;
        }

        if (mPoint_Close != null)
        {
            mPoint_Close.Dispose();
            mPoint_Close = null;
        }

        if (mPoint != null)
        {
            mPoint.Dispose();
            mPoint = null;
        }

        if (mCanvas != null)
        {
            // The children, including the level clone Show attached, are removed before mCanvas
            // itself is disposed.
            mCanvas.RemoveAllChildren(true);
            mCanvas.Dispose();
            mCanvas = null;
        }
    }

    void Init()
    {
        // The effect is hidden at the start of every call, so UpdateData can turn it off again;
        // only the branches below switch it back on.
        mEffect.Visible = false;

        // WeiKaiQi hides all three state images and skips the button setup at the end, so no click
        // handler is assigned for it here.
        if (mData.LevelState == BSD_PVE_Enum.LevelState.WeiKaiQi)
        {
            mPass.Visible = false;
            mOpen.Visible = false;
            mLock.Visible = false;
        }
        else
        {
            // Each of the three other handled states shows exactly one of pass, open and lock. The
            // passed state also sets the stars and uses the plain name label, while the other two
            // use the Txt_name1 label.
            if (mData.LevelState == BSD_PVE_Enum.LevelState.YiTongGuan)
            {
                mPass.Visible = true;
                mOpen.Visible = false;
                mLock.Visible = false;

                InitStar(mData.LevelStar);

                mName.Visible = true;
                mName_open.Visible = false;
                mName.Text = mData.LevelName;
            }
            else if (mData.LevelState == BSD_PVE_Enum.LevelState.JinXingZhong)
            {
                mPass.Visible = false;
                mOpen.Visible = true;
                mLock.Visible = false;
                // An in-progress level shows the effect unless it is flagged IsNotTask; IsTask
                // below can show the effect in any state except WeiKaiQi.
                if (!mData.IsNotTask)
                {
                    mEffect.Visible = true;
                }

                mName.Visible = false;
                mName_open.Visible = true;
                mName_open.Text = mData.LevelName;
            }
            else if (mData.LevelState == BSD_PVE_Enum.LevelState.DaiKaiQi)
            {
                mPass.Visible = false;
                mOpen.Visible = false;
                mLock.Visible = true;

                mName.Visible = false;
                mName_open.Visible = true;
                mName_open.Text = mData.LevelName;
            }

            if (mData.IsTask)
            {
                mEffect.Visible = true;
            }

            mButton.Visible = true;
            // The handler is assigned rather than added, so repeated Init calls from UpdateData
            // keep a single handler.
            mButton.OnTouchClick = OnButton_Click;
        }
    }

    /// <summary>
    /// Fills as many stars as the count and leaves the rest empty; for example, 2 fills star1 and
    /// star2 and leaves star3 empty. Any value outside 0 to 3 leaves the stars as they were.
    /// </summary>
    void InitStar(int star)
    {
        if (star == 0)
        {
            mStar1_Close.Visible = true;
            mStar2_Close.Visible = true;
            mStar3_Close.Visible = true;

            mStar1_Open.Visible = false;
            mStar2_Open.Visible = false;
            mStar3_Open.Visible = false;
        }
        else if (star == 1)
        {
            mStar1_Close.Visible = false;
            mStar2_Close.Visible = true;
            mStar3_Close.Visible = true;

            mStar1_Open.Visible = true;
            mStar2_Open.Visible = false;
            mStar3_Open.Visible = false;
        }
        else if (star == 2)
        {
            mStar1_Close.Visible = false;
            mStar2_Close.Visible = false;
            mStar3_Close.Visible = true;

            mStar1_Open.Visible = true;
            mStar2_Open.Visible = true;
            mStar3_Open.Visible = false;
        }
        else if (star == 3)
        {
            mStar1_Close.Visible = false;
            mStar2_Close.Visible = false;
            mStar3_Close.Visible = false;

            mStar1_Open.Visible = true;
            mStar2_Open.Visible = true;
            mStar3_Open.Visible = true;
        }
    }

    /// <summary>
    /// Only the state-dependent visibility is refreshed. The icons, the point slots and any dot
    /// images already attached are not rebuilt.
    /// </summary>
    public void UpdateData(BSD_PVE_Level data)
    {
        mData = data;
        Init();
    }


    public void Show()
    {
        mCanvas.Visible = true;

        foreach (UECanvas point in mPoints)
        {
            UEImageBox img = null;
            // States ordered before DaiKaiQi in the enum get the open dot and the rest get the
            // closed one; each slot receives a fresh clone placed at its origin.
            if (mData.LevelState < BSD_PVE_Enum.LevelState.DaiKaiQi)
            {
                img = mPoint_Open.Clone() as UEImageBox;
            }
            else
            {
                img = mPoint_Close.Clone() as UEImageBox;
            }
            img.Visible = true;

			img.X = 0;
			img.Y = 0;

            point.AddChild(img);
            img = null;
        }

        // The level clone is placed at the slot canvas's origin and becomes its child here, not at
        // construction.
        mLevel.Visible = true;
        mLevel.X = 0;
        mLevel.Y = 0;
        mCanvas.AddChild(mLevel);
    }


    public void Hide()
    {
        mCanvas.Visible = false;
    }


    /// <summary>
    /// DaiKaiQi shows the OPENTIP prompt, and states ordered before it raise OpenLevel with the
    /// level id. States ordered after it do nothing.
    /// </summary>
    void OnButton_Click(DisplayNode sender)
    {
        if (mData.LevelState == BSD_PVE_Enum.LevelState.DaiKaiQi)
        {
			HerosPrompt.Prompt(new Message() { id = OPENTIP }, null , null, false);
        }
        else if (mData.LevelState < BSD_PVE_Enum.LevelState.DaiKaiQi)
		{
			if(mOpenLevel!=null)
			{
				mOpenLevel(mData.LevelId);
			}
        }
    }
}
