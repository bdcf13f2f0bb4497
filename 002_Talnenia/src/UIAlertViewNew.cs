/*
 * Alert panel whose callbacks arrive through Init and become the OnOk and OnCancel events. Init
 * relabels the buttons, with the single OK button also using btnOkName, then shows either the
 * two-button layout or the single button. ViewWillDisappear clears both events, so callbacks from
 * one showing do not fire in the next.
 */
using UnityEngine;

public class UIAlertViewNew : BaseUI {

    public event AlertEventHandler OnCancel;
    public event AlertEventHandler OnOk;

    public UILabel m_Msg;
    public UILabel m_Msg2;

    public GameObject m_2BtnCancel;
    public GameObject m_2BtnOK;
    public GameObject m_1BtnOK;


    public override uint GetID()
    {
        return UIConstant.UIID_GENERAL_ALERT;
    }

    private void Start()
    {
        base.transform.localPosition = new Vector3(base.transform.localPosition.x,
                                                       base.transform.localPosition.y, -101.0f);
    }

    private void OnBtnCancel()
    {


        // The cancel callback runs before the panel closes.
        if (OnCancel != null)
        {
            OnCancel(this);
        }
        CloseSelf();
    }

    private void OnBtnOK()
    {
        if (OnOk != null)
        {
            OnOk(this);
        }
        CloseSelf();
    }

    protected override void ViewWillDisappear()
    {
        this.OnCancel = null;
        this.OnOk = null;
    }

    /// <summary>
    /// The handlers are assigned with =, which replaces any earlier subscribers instead of adding
    /// to them.
    /// </summary>
    public void Init(string title,string msg, string btnOkName, AlertEventHandler funcOk, string btnCancelName, AlertEventHandler funcCancel, bool cancelBtn)
    {
        UILabel labelOK = m_2BtnOK.GetComponentInChildren<UILabel>();
        if (labelOK != null)
        {
            labelOK.text = btnOkName;
        }
        UILabel labelCancel = m_2BtnCancel.GetComponentInChildren<UILabel>();
        if (labelCancel != null)
        {
            labelCancel.text = btnCancelName;
        }

        UILabel label1BtnOK = m_1BtnOK.GetComponentInChildren<UILabel>();
        if (label1BtnOK != null)
        {
            label1BtnOK.text = btnOkName;
        }

        // All three buttons are hidden first, so only the layout chosen below is visible.
        m_2BtnCancel.SetActive(false);
        m_2BtnOK.SetActive(false);
        m_1BtnOK.SetActive(false);

        m_Msg.text = title;
        m_Msg2.text = msg;

        m_Msg2.MakePixelPerfect();


        // These assignments come after the labels and text are set; a null callback leaves that
        // event empty.
        OnCancel = funcCancel;
        OnOk = funcOk;

        if (cancelBtn)
        {
            m_2BtnCancel.SetActive(true);
            m_2BtnOK.SetActive(true);
        }
        else
        {
            m_1BtnOK.SetActive(true);
        }
    }

    /// <summary>
    /// This makes the same call as BaseUI.CloseSelf. Unlike UIAlertView, it hides nothing first.
    /// </summary>
    protected override void CloseSelf()
    {
        NGUIApi.CloseUIPanel(this.GetID());
    }
}
