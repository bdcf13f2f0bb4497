/*
 * A batch-use dialog where the player picks a count from 1 up to a maximum and confirms it; OnUse
 * then receives that count. The constructor loads and centers the layout, wires the buttons and
 * shows the dialog. The caller sets the maximum with SetItemNum and assigns OnUse. The input box
 * text holds the current count: minus, plus, max and typed input all write it and then call
 * IsOnClick to update the step buttons.
 */
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using UnityEngine;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Cell.Game;

public class MFUIBatchUsePanel : MaskLayerUI
{
    /// <summary>
    /// Called from OnClickUse with the confirmed count.
    /// </summary>
    public delegate void HandlerUse(int num);
    public HandlerUse OnUse;
    private UERoot mRoot;
    private UETextButton mLeftBtn;
    private UETextButton mRightBtn;
	/// <summary>
	/// Upper bound from SetItemNum; stays 0 until that is called.
	/// </summary>
	private int mMaxNum;
    private int mCurNum;
    private UETextInput mInputNum;

	public MFUIBatchUsePanel()
    {
		LoadFile ();
	}

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_piliangshiyong.gui.xml") as UERoot;
        AddChild(mRoot);
        // The root sits at screen center, and Init offsets mainCvs by half its size to center it
        // there; e.g. a 400×300 canvas goes to (-200,-150).
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
        Init();
    }

	public override void Dispose ()
    {
		mRoot = null;
		mLeftBtn = null;
		mRightBtn = null;
		mMaxNum = 0;
		mCurNum = 0;
		mInputNum = null;
        if (OnUse != null)
        {
            OnUse = null;
        }
        base.Dispose ();
	}

	public void Init()
    {
        UECanvas mainCvs = mRoot.GetUI("mainCvs") as UECanvas;
        mainCvs.X = -mainCvs.Width * 0.5f;
        mainCvs.Y = -mainCvs.Height * 0.5f;

		mInputNum = mRoot.GetUI ("Input_cvs") as UETextInput;
        mInputNum.InputType = UITextInput.KeyBoardType.Number;
		// Four digits cap a typed count at 9999 before it is checked against the maximum.
		mInputNum.MaxLength = 4;
		mInputNum.OnInputFinishCallBack = OnInputFinishCallback;

        mLeftBtn = mRoot.GetUI("Btn_lessen") as UETextButton;
        mRightBtn = mRoot.GetUI("Btn_add") as UETextButton;

        mLeftBtn.OnTouchClick = OnClickLeft;
        mRightBtn.OnTouchClick = OnClickRight;
        mRoot.GetUI("Btn_max").OnTouchClick = OnClickMax;
        mRoot.GetUI("chushou").OnTouchClick = OnClickUse;
        mRoot.GetUI("guanbi").OnTouchClick = OnClickClose;

        Show();
    }

    void OnInputFinishCallback(string rtl)
    {
		if (string.IsNullOrEmpty (rtl))
        {
			return;
		}
		// A typed value above the maximum, or a zero, is replaced by the maximum; e.g. with a
		// maximum of 20, typing 35 or 0 both become 20.
		int num = int.Parse (rtl);
		if (num > mMaxNum || num == 0)
        {
			mInputNum.Text = mMaxNum.ToString ();
			IsOnClick (mMaxNum);
		}
        else
        {
            IsOnClick(num);
		}
	}

	/// <summary>
	/// 设置对应数量的物品
	/// </summary>
	public void SetItemNum(int num)
    {
		mMaxNum = num;
		// Each call resets the count to 1, so minus starts disabled.
		mInputNum.Text = 1 + "";
		IsOnClick (1);
	}

    void OnClickLeft(DisplayNode sender)
    {
		if (string.IsNullOrEmpty (mInputNum.Text))
        {
			return;
		}
		int num = int.Parse (mInputNum.Text);
		num--;
		mInputNum.Text = num.ToString ();
		IsOnClick (num);
	}

    /// <summary>
    /// Sets the minus and plus buttons for the count. At 1 minus is off; at the maximum plus is
    /// off. With a maximum of 1, both are off.
    /// </summary>
    void IsOnClick(int num)
    {
        if (num == 1)
        {
            mLeftBtn.Disable = true;
            mLeftBtn.Enable = false;
            mRightBtn.Disable = num >= mMaxNum;
            mRightBtn.Enable = num < mMaxNum;
        }
        else if (num > 1 && num < mMaxNum)
        {
            mLeftBtn.Disable = false;
            mLeftBtn.Enable = true;
            mRightBtn.Disable = false;
            mRightBtn.Enable = true;
        }
        else if (num == mMaxNum)
        {
            mLeftBtn.Disable = false;
            mLeftBtn.Enable = true;
            mRightBtn.Disable = true;
            mRightBtn.Enable = false;
        }
    }

    void OnClickRight(DisplayNode sender)
    {
		if (string.IsNullOrEmpty (mInputNum.Text))
        {
			return;
		}
		int num = int.Parse (mInputNum.Text);
		num++;
		mInputNum.Text = num.ToString ();
		IsOnClick (num);
	}

    void OnClickUse(DisplayNode sender)
    {
        // Without an OnUse handler the button does nothing; the dialog hides only after OnUse has
        // been called.
        if (OnUse != null)
        {
            if (string.IsNullOrEmpty(mInputNum.Text))
            {
                return;
            }
            OnUse(int.Parse(mInputNum.Text));
            Hide();
        }
    }

    void OnClickClose(DisplayNode sender)
    {
        Hide();
    }

    void OnClickMax(DisplayNode sender)
    {
        mInputNum.Text = mMaxNum.ToString();
        IsOnClick(mMaxNum);
    }

    /// <summary>
    /// Always restarts the grow from 0.1 to 1 over 0.4 s and marks the panel as shown.
    /// </summary>
    public override void Show()
    {
        isShow = true;
        base.Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1f;
        scale.ScaleY = 1f;
        scale.Duration = 0.4f;
        scale.TransitionsType = 6;
        mRoot.AddAction(scale);
    }

    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = 0.3f;
        scale.TransitionsType = 5;
        scale.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scale);
    }

    /// <summary>
    /// Removes the panel from its parent when the shrink animation ends.
    /// </summary>
    protected override void HideCallBack(IActionCompment sender)
    {
        RemoveFromParent(false);
    }
}
