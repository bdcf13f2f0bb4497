/*
 * Pairs a text input with an optional label that shows the committed value, and swaps which of the
 * two is visible as editing starts and ends. Init stores both widgets and sets the input's maximum
 * length. It replaces the input's click and finish handlers with this class's own, which then
 * forward to the optional caller callbacks. DoEasy builds an instance and runs Init in one call;
 * the installed delegates keep that instance reachable. GetLimitString trims a string by width,
 * counting each character above code 255 as two.
 */
using System;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;

public class MFEasyInputText : UETextInput
{
    /// <summary>
    /// 进行输入的输入框
    /// </summary>
    private UETextInput mInputText;
    private UELabel mShowText;
    public DisplayNode.TouchClickEventHandler OnTouchClickAgain;
    private UITextInput.InputFinishCallBack OnInputFinishCallBackAgain;

    private string initString = string.Empty;

    public void Init(UETextInput inputText, int maxLength = 8,
        UITextInput.InputFinishCallBack OnInputFinishCallBackAgain = null, DisplayNode.TouchClickEventHandler OnTouchClickAgain = null,
        UELabel showText = null)
    {
        mInputText = inputText;
        mInputText.MaxLength = maxLength;
        mShowText = showText;
        initString = (null != showText) ? showText.Text : string.Empty;

        // Assigning these handlers replaces any the input already had; the caller's handlers are
        // kept in the Again fields and run after this class's own work.
        mInputText.OnTouchClick = OnInputClick;
        mInputText.OnInputFinishCallBack = OnInputFinishCallBack;

        this.OnTouchClickAgain = OnTouchClickAgain;
        this.OnInputFinishCallBackAgain = OnInputFinishCallBackAgain;
    }

    public static void DoEasy(UETextInput inputText, UELabel label = null, int maxLength = 8,
        UITextInput.InputFinishCallBack OnInputFinishCallBack = null, DisplayNode.TouchClickEventHandler OnTouchClick = null)
    {
        MFEasyInputText easyInput = new MFEasyInputText();
        easyInput.Init(inputText, maxLength, OnInputFinishCallBack, OnTouchClick, label);
    }

    private void OnInputClick(DisplayNode sender)
    {
        //输入的时候把文本设置为实际的值不要留白处替换的文本
        mInputText.Visible = true;
        if (null != mShowText)
        {
            mShowText.Visible = false;
            // A label showing "0" opens an empty input rather than one prefilled with "0".
            if (mShowText.Text.Equals("0")) {
                mInputText.Text = string.Empty;
            }
            else {
                mInputText.Text = mShowText.Text;
            }
        }
        if (null != OnTouchClickAgain)
        {
            OnTouchClickAgain(sender);
        }
    }

    private void OnInputFinishCallBack(string result)
    {
        if (null != mShowText)
        {
            mShowText.Visible = true;
            // An empty result keeps the label's previous text, but the input is still cleared.
            if (!string.IsNullOrEmpty(result))
            {
                mShowText.Text = result;
            }
            mInputText.Text = string.Empty;
        }
        if (null != OnInputFinishCallBackAgain)
        {
            OnInputFinishCallBackAgain(result);
        }
    }

    /// <summary>
    /// 两位数作为一个数量计算，返回限制后的字符串
    /// </summary>
    public static string GetLimitString(string originStr, int limitLength)
    {
        int length = 0;
        int count = 0;
        char ctemp;
        string srcString = originStr;
        for (int i = 0; i < srcString.Length; i++)
        {
            ctemp = srcString[i];
            int dtemp = ((int)ctemp > 255) ? 2 : 1;
            // Example with limit 5 and "ab中文c": a→1, b→2, 中→4, then 文 arrives at length 4 ==
            // limit-1, so it is taken (length 6, count 4) and the loop stops; 5 > 6 fails, so
            // "ab中文" is returned. "abc" ends at length 3, so the original comes back.
            if (length < limitLength - 1)
            {
                length += dtemp;
                count++;
            }
            else if (length == limitLength - 1)
            {
                if (dtemp == 1)
                {
                    length += dtemp;
                    count++;
                }
                else if (dtemp == 2)
                {
                    //显示实际值的时候长度没超限制多输入一个中文字符，然后返回
                    length += dtemp;
                    count++;
                    break;
                }
            }
        }
        // Once length reaches limitLength exactly, later characters match no branch and are not
        // counted, so the substring stops there.
        if (limitLength > length)
        {
            return originStr;
        }
        return originStr.Substring(0, count);
    }
}
