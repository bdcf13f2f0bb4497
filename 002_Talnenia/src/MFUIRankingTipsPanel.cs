/*
 * Shows a popup built from a layout file that gives a ranking category title and up to three top
 * entries, each a name and a value. The constructor loads the layout, adds it as a child and runs
 * Init. Init puts stretched images on the background, the title, the frame and the three rank
 * rows, hides the frame and the rows, and then asks the ranking system for tips data. That data
 * reaches RankingListInfo either through the OnRankingTips callback or from the response the
 * system already holds. RankingListInfo shows the frame, chooses the title from the type, and
 * fills each of the three rows or greys it out. Every loaded image is kept in mImageList, and
 * Dispose releases all of them and detaches the callback from the system.
 */
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;
/// <summary>
/// 排行榜奖励界面
/// </summary>
public class MFUIRankingTipsPanel : MFUIFormBase
{
    /// <summary>
    /// Root of the loaded layout; it is null when loading fails.
    /// </summary>
    private UERoot mRoot;

    private UECanvas mFrameCvs;

    private UECanvas mStcvs;

    private UECanvas mNdCvs;

    private UECanvas mRdCvs;

    private UEImageBox mTitleImg;

    private RankingListSystem mSystem;

    /// <summary>
    /// Holds every image created by SetUICompmentImage, including repeat loads for the same
    /// component, so that Dispose can release each one.
    /// </summary>
    private List<Image> mImageList = new List<Image>();

    public MFUIRankingTipsPanel()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/paihangbang/tips_jiazai.gui.xml") as UERoot;
        // If the layout cannot be created, the constructor returns before AddChild and Init, so
        // all canvas fields stay null.
        if (mRoot == null)
        {
            return;
        }
        AddChild(mRoot);
        Init();
    }

    public override uint GetID()
    {
        return UI_ID.HintPanel;
    }

    public override void Dispose()
    {
        mStcvs = null;
        mNdCvs = null;
        mRdCvs = null;
        // The callback was only assigned in Init when the system was found, so it is cleared only
        // in that case too.
        if (mSystem != null)
        { mSystem.OnRankingTips = null; }
        for (int i = 0; i < mImageList.Count; i++)
        {
            mImageList[i].Dispose();
        }
        base.Dispose();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void Init()
    {
        UEImageBox BootBg = mRoot.GetUI("Img") as UEImageBox;
        SetUICompmentImage(BootBg, "/dynamic/paihangbang/img_loadingtile.png", "img_loadingbg");

        mTitleImg = mRoot.GetUI("Img_fenlei") as UEImageBox;
        SetUICompmentImage(mTitleImg, "/dynamic/paihangbang/renqi.png", "renqi");

        mFrameCvs = mRoot.GetUI("Cvs_preview") as UECanvas;
        SetUICompmentImage(mFrameCvs, "/dynamic/paihangbang/img_loadingbg.png", "img_loadingbg");
        // The frame and the three rows stay hidden until RankingListInfo runs with data.
        mFrameCvs.Visible = false;

        mStcvs = mRoot.GetUI("Cvs_1st") as UECanvas;
        mStcvs.Visible = false;
        UEImageBox stImg = mStcvs.GetUI("Img_1st") as UEImageBox;
        SetUICompmentImage(stImg, "/dynamic/paihangbang/img_selectedline_1.png", "img_selectedline_1");
        UEImageBox num1stImg = mStcvs.GetUI("Img_mingci1") as UEImageBox;
        SetUICompmentImage(num1stImg, "/dynamic/paihangbang/icon_first01.png", "icon_first01");

        mNdCvs = mRoot.GetUI("Cvs_2nd") as UECanvas;
        mNdCvs.Visible = false;
        UEImageBox NdImg = mNdCvs.GetUI("Img_2nd") as UEImageBox;
        SetUICompmentImage(NdImg, "/dynamic/paihangbang/img_selectedline_2.png", "img_selectedline_2");
        UEImageBox num2ndImg = mNdCvs.GetUI("Img_mingci2") as UEImageBox;
        SetUICompmentImage(num2ndImg, "/dynamic/paihangbang/icon_secon02.png", "icon_secon02");

        mRdCvs = mRoot.GetUI("Cvs_3rd") as UECanvas;
        mRdCvs.Visible = false;
        UEImageBox RdImg = mRdCvs.GetUI("Img_3rd") as UEImageBox;
        SetUICompmentImage(RdImg, "/dynamic/paihangbang/img_selectedline_3.png", "img_selectedline_3");
        UEImageBox num3ndImg = mRdCvs.GetUI("Img_mingci3") as UEImageBox;
        SetUICompmentImage(num3ndImg, "/dynamic/paihangbang/icon_third03.png", "icon_third03");

        // The callback assignment replaces any handler that was set on the system before.
        mSystem = GameSystem.GetGameSystem<RankingListSystem>();
        if (mSystem != null)
        {
            // The callback is registered before the request is sent, and any response already held
            // is drawn at once; a null response leaves the frame and the three rows hidden.
            mSystem.OnRankingTips = RankingListInfo;
            mSystem.RankingTipsRequest();
            if (mSystem.rankingTispresponse != null)
                RankingListInfo(mSystem.rankingTispresponse.type, mSystem.rankingTispresponse.tipsInfo);
        }
    }

    private void SetTitle(byte type)
    {
        UELabel titleLabel = mRoot.GetUI("Txt_xinxi3") as UELabel;

        // The type chooses both the title image and a label text from the rankParameter dictionary
        // entries 3, 4, 6 and 7. For example, type 2 gives zhanli.png and entry 4. Any other value
        // leaves the image set in Init and keeps the current label text.
        switch (type)
        {
            case 1:
                SetUICompmentImage(mTitleImg, "/dynamic/paihangbang/dengji.png", "dengji");
                titleLabel.Text = ItemManager.getInstance.gameDictMap.getValue("rankParameter", "gameDictMap1").getValue(3, "gameDictMap2");
                break;
            case 2:
                SetUICompmentImage(mTitleImg, "/dynamic/paihangbang/zhanli.png", "img_vipframe_000");
                titleLabel.Text = ItemManager.getInstance.gameDictMap.getValue("rankParameter", "gameDictMap1").getValue(4, "gameDictMap2");
                break;
            case 3:
                SetUICompmentImage(mTitleImg, "/dynamic/paihangbang/tianti.png", "img_vipframe_000");
                titleLabel.Text = ItemManager.getInstance.gameDictMap.getValue("rankParameter", "gameDictMap1").getValue(6, "gameDictMap2");
                break;
            case 4:
                SetUICompmentImage(mTitleImg, "/dynamic/paihangbang/renqi.png", "img_vipframe_000");
                titleLabel.Text = ItemManager.getInstance.gameDictMap.getValue("rankParameter", "gameDictMap1").getValue(7, "gameDictMap2");
                break;
        }
    }
    /// <summary>
    /// 显示排行榜奖励
    /// </summary>
    private void RankingListInfo(byte type, List<RankingTipsInfo> infoList)
    {
        mFrameCvs.Visible = true;
        SetTitle(type);
        // All three rows are always made visible, and row i uses infoList[i] when that entry
        // exists. With two entries, rows 0 and 1 get a name and a value, while row 2 is shown with
        // its labels disabled and set to the fixed colour.
        for (int i = 0; i < 3; i++)
        {
            UELabel nameLb = null;
            UELabel valueLb = null;
            switch (i)
            {
                case 0:
                    mStcvs.Visible = true;
                    nameLb = mStcvs.GetUI("Txt_neirong2") as UELabel;
                    valueLb = mStcvs.GetUI("Txt_neirong3") as UELabel;
                    break;
                case 1:
                    mNdCvs.Visible = true;
                    nameLb = mNdCvs.GetUI("Txt_neirong2") as UELabel;
                    valueLb = mNdCvs.GetUI("Txt_neirong3") as UELabel;
                    break;
                case 2:
                    mRdCvs.Visible = true;
                    nameLb = mRdCvs.GetUI("Txt_neirong2") as UELabel;
                    valueLb = mRdCvs.GetUI("Txt_neirong3") as UELabel;
                    break;
            }
            // A row whose canvas lacks either label is skipped without changing its text.
            if (nameLb != null && valueLb != null)
            {
                if (i < infoList.Count)
                {
                    SetRankingInfo(nameLb, valueLb, infoList[i].name, infoList[i].value);
                }
                else
                {
                    nameLb.Disable = true;
                    valueLb.Disable = true;
                    nameLb.SetTextColor(0x6E6E6EFF);
                    valueLb.SetTextColor(0x6E6E6EFF);
                }
            }
        }
    }
    /// <summary>
    /// 设置排行榜奖励信息
    /// </summary>
    private void SetRankingInfo(UELabel nameLb, UELabel valueLb, string name, int value)
    {
        nameLb.Text = name;
        // The integer is written as plain decimal text, for example 1500 becomes "1500".
        valueLb.Text = value.ToString();
    }
    /// <summary>
    /// 设置图片
    /// </summary>
    private void SetUICompmentImage(UICompment compment, string file, string name)
    {
        // The full path is the editor root followed by the relative file. The name goes to the
        // ImageLoader and the path to GetImage.
        string path = UIEditor.Instance.GetRoot() + file;
        ImageLoader imageLoader = new ImageLoader(name);
        Image image = imageLoader.GetImage(path);
        compment.Layout.SetImage(image, CommonUI.Layout.UILayoutStyle.Style.Stretch);
        // Each call adds a new entry, so the later title changes made in SetTitle also add to the
        // list that Dispose goes through.
        mImageList.Add(image);
    }
}
