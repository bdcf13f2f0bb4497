/*
 * Binds one chapter entry of the first PVE chapter screen to widgets in an already loaded UI tree.
 * Clicks on it turn into either a floating tip or an Open event. The constructor finds the button
 * and the chapter canvas by adding the chapter id to a name prefix, picks the on or off sub-canvas
 * from the chapter state, fills its labels and records the canvas X for GetOffX. Open subscribers
 * receive the chapter id, and Dispose drops them.
 */
using JsonFx.Json;
using UnityEngine;
using CommonLang.Xml;
using Talnenia.Net;
using CommonUI;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI.Editor.UI;


public class MFUIBS_PVE_Lv1_Chapter
{
    /// <summary>
    /// The prefixes are joined with ChapterId, so chapter 3 looks up "Btn_3" and "Cvs_3".
    /// </summary>
    private const string BUTTON = "Btn_";
    private const string CANVAS = "Cvs_";
    private const string STATE_ON = "Cvs_on";
    private const string STATE_OFF = "Cvs_off";
    private const string TITTLE = "Txt_title";
    private const string NAME = "Txt_name";
    private const string DESC = "Txt_descopen";
    private const string IMG = "Img_present";

    private BSD_PVE_Chapter mData;
    private int mCanvasX;

    private UETextButton mButton;
    private UECanvas mCanvas;
    private UELabel mTittle;
    private UELabel mName;
    private UELabel mDesc;
    private UEImageBox mImg;

    public MFUIBS_PVE_Lv1_Chapter(BSD_PVE_Chapter data, UERoot root)
    {
        mData = data;
        Init(root);
    }

    public delegate void OpenLevel(int id);
    public event OpenLevel Open;

    private void Init(UERoot root)
    {
        // The cast result is used without a check, so the tree must hold a text button under this
        // name.
        mButton = root.GetUI(BUTTON + mData.ChapterId) as UETextButton;
        mButton.OnTouchClick = OnButton_Click;

        UECanvas c = root.GetUI(CANVAS + mData.ChapterId) as UECanvas;
        // Without the chapter canvas, mCanvas stays null, no labels are filled and GetOffX returns
        // 0.
        if (c != null)
        {
            c.Visible = true;
            // Only the outer canvas X is kept. GetOffX adds half the width of the inner state
            // canvas to it.
            mCanvasX = (int)(c.X);
            if (mData.ChapterState == BSD_PVE_Enum.ChapterState.DaiKaiQi)
            {
                mCanvas = c.GetUI(STATE_OFF) as UECanvas;
            }
            else
            {
                mCanvas = c.GetUI(STATE_ON) as UECanvas;
            }

            FindCompment();
        }
        c = null;
    }

    private void FindCompment()
    {
        if (mCanvas != null)
        {
            mCanvas.Visible = true;

            mTittle = mCanvas.GetUI(TITTLE) as UELabel;
            mTittle.Text = mData.ChapterTitle;
            mTittle.Visible = true;

            mName = mCanvas.GetUI(NAME) as UELabel;
            mName.Text = mData.ChapterName;
            mName.Visible = true;

            // The open tip label is filled only for DaiKaiQi chapters and the present image is
            // shown only for KeKaiQi ones. Other states leave both untouched.
            if (mData.ChapterState == BSD_PVE_Enum.ChapterState.DaiKaiQi)
            {
                mDesc = mCanvas.GetUI(DESC) as UELabel;
                mDesc.Text = mData.ChapterOpenTip;
                mDesc.Visible = true;
            }

            if (mData.ChapterState == BSD_PVE_Enum.ChapterState.KeKaiQi)
            {
                mImg = mCanvas.GetUI(IMG) as UEImageBox;
                mImg.Visible = true;
            }
        }
    }

    public void Dispose()
    {
        Open = null;
    }

    /// <summary>
    /// 按钮的单击接口
    /// </summary>
    /// <param name="sender"></param>
    private void OnButton_Click(DisplayNode sender)
    {
        if (mData.ChapterState == BSD_PVE_Enum.ChapterState.DaiKaiQi)
        {
            MFUIAlertManager.Instance.ShowFloatingTips(mData.ChapterOpenTip);
        }
        else if (mData.ChapterState <= BSD_PVE_Enum.ChapterState.YiKaiQi)
        {
            Open(mData.ChapterId);
        }
    }

    /// <summary>
    /// 获得x轴的中心位置
    /// </summary>
    /// <returns></returns>
    public int GetOffX()
    {
        int offX = 0;
        if (mCanvas != null)
        {
            // For example, an outer canvas at X 100 with an inner canvas 300 wide gives 100 + 150
            // = 250.
            offX = (int)(mCanvasX + mCanvas.Width / 2f);
        }
        return offX;
    }
}
