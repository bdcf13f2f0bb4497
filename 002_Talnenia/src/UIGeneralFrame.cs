/*
 * General dialog frame with an optional title and either an Ok/Cancel pair or a single Confirm
 * button. One of the four setup methods turns on the needed button and text widgets. Start
 * connects the button clicks. Each click handler sets IsOK, raises OnClick, closes the panel, then
 * calls Clear, which hides the buttons and the title so the next setup starts with everything off.
 */
using UnityEngine;

public class UIGeneralFrame : BaseUI {

    public delegate void GeneralFrameEventHandler(UIGeneralFrame sender);

    public event GeneralFrameEventHandler OnClick;

    public GameObject m_OkBtn;
    public GameObject m_CancelBtn;
    public GameObject m_ConfirmBtn;
    public UILabel m_Content;
    public UILabel m_Title;
    public UILabel m_OkLabel;
    public UILabel m_CancelLabel;
    public UILabel m_ConfirmLabel;

    private bool m_IsOK = false;
    public bool IsOK
    {
        get
        {
            return m_IsOK;
        }
    }


	// Use this for initialization
	void Start () {
        // The delegate is assigned with =, which replaces any earlier onClick on these listeners.
        // All three button references must be set before Start runs.
        UIEventListener.Get(m_OkBtn).onClick = OnClickOK;
        UIEventListener.Get(m_CancelBtn).onClick=OnClickCancel;
        UIEventListener.Get(m_ConfirmBtn).onClick = OnClickConfirm;

	}

    public override uint GetID()
    {
        return UIConstant.UIID_GENERAL_FRAME;
    }

    /// <summary>
    /// Cancel is the only button that leaves IsOK false. Ok and Confirm both set it true.
    /// </summary>
    private void OnClickCancel(GameObject obj)
    {
        m_IsOK = false;
        if (OnClick != null)
        {
            OnClick(this);
        }
        CloseSelf();
        Clear();
    }
    private void OnClickConfirm(GameObject obj)
    {
        m_IsOK = true;
        if (OnClick != null)
        {
            OnClick(this);
        }
        CloseSelf();
        Clear();
    }

    private void OnClickOK(GameObject obj)
    {
        m_IsOK = true;
        if (OnClick != null)
        {
            OnClick(this);
        }
        CloseSelf();
        Clear();
    }

    /// <summary>
    /// Clear runs after CloseSelf and turns widgets off only; the label texts keep their old
    /// values.
    /// </summary>
    private void Clear()
    {
        m_OkBtn.SetActive(false);
        m_CancelBtn.SetActive(false);
        m_ConfirmBtn.SetActive(false);
        m_Title.gameObject.SetActive(false);
    }

    /// <summary>
    /// The setup methods only turn widgets on. The no-title variants rely on the title already
    /// being hidden, as Clear leaves it after a click.
    /// </summary>
    public void NoTitleTwoButton(string content, string ok, string cancel)
    {
        m_OkBtn.SetActive(true);
        m_CancelBtn.SetActive(true);
        m_OkLabel.text = ok;
        m_CancelLabel.text = cancel;
        m_Content.text = content;
        
    }
    public void TitleTwoButton(string title, string content, string ok, string cancel)
    {
        m_OkBtn.SetActive(true);
        m_CancelBtn.SetActive(true);
        m_Title.gameObject.SetActive(true);
        m_OkLabel.text = ok;
        m_CancelLabel.text = cancel;
        m_Title.text = title;
        m_Content.text = content;
    }

    public void NoTitleOneButton(string content, string Confirm)
    {
        m_ConfirmBtn.SetActive(true);
        m_ConfirmLabel.text = Confirm;
        m_Content.text = content;
    }

    public void TitleOneButton(string title,string content,string confirm)
    {

        m_ConfirmBtn.SetActive(true);
        m_Title.gameObject.SetActive(true);
        m_ConfirmLabel.text = confirm;
        m_Title.text = title;
        m_Content.text = content;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
