/*
 * Alert panel showing a message with either one OK button or an OK and Cancel pair. Init records
 * the message ID, sets the text and picks the button layout. Each button handler sets IsOK, raises
 * OnClose, then closes the panel. CloseSelf hides m_AlertView when it is set and then closes the
 * panel by ID through NGUIApi.
 */
using UnityEngine;

public class UIAlertView : BaseUI
{
    public delegate void AlertEventHandler(UIAlertView sender);

    public event AlertEventHandler OnClose;

    // Fields
    private bool m_IsOK = false;
    /// <summary>
    /// The default 0 equals UIAlertConstant.E_LOADING, so MsgID reads 0 before Init has run.
    /// </summary>
    private int m_MsgID = 0;

    public bool IsOK
    {
        get
        {
            return m_IsOK;
        }
    }

    public int MsgID
    {
        get
        {
            return m_MsgID;
        }
    }

    public override uint GetID()
    {
        return UIConstant.UIID_GENERAL_ALERT;
    }

    private void Start()
    {
        // Fixes the local z at -101 and keeps x and y.
        base.transform.localPosition = new Vector3(base.transform.localPosition.x,
                                                       base.transform.localPosition.y, -101.0f);
    }
    private void Update()
    {
    }
    public UILabel m_Msg;
    public GameObject m_2BtnCancel;
    public GameObject m_2BtnOK;
    public GameObject m_1BtnOK;
    public GameObject m_AlertView;

    public void Init(int msgID, string msg, bool cancelBtn)
    {
        m_MsgID = msgID;
        
        // m_AlertView may be left unassigned; m_Msg and the three buttons are used without null
        // checks.
        if (m_AlertView != null) 
        {
            m_AlertView.SetActive(true);
        }

        m_Msg.text = msg;

        if (cancelBtn)
        {
            m_2BtnCancel.SetActive(true);
            m_2BtnOK.SetActive(true);
            m_1BtnOK.SetActive(false);
        }
        else
        {
            m_2BtnCancel.SetActive(false);
            m_2BtnOK.SetActive(false);
            m_1BtnOK.SetActive(true);
        }

    }

    private void OnBtnCancel()
    {
        // IsOK is set before OnClose is raised, so subscribers read false here.
        m_IsOK = false;
        if (OnClose != null)
        {
            OnClose(this);
        }
        CloseSelf();
    }

    protected override void CloseSelf()
    {
        if (m_AlertView != null) 
        {
            m_AlertView.SetActive(false);
        }
        base.CloseSelf();
    }

    private void OnBtnOK()
    {
        // IsOK is set before OnClose is raised, so subscribers read true here.
        m_IsOK = true;
        if (OnClose != null)
        {
            OnClose(this);
        }
        CloseSelf();
    }


}
