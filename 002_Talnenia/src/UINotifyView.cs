/*
 * Shows queued notification messages one at a time as rising elements. ShowMsg adds a message to
 * the list under a lock. Update takes at most one message per frame, and only when
 * IsAvailableSpace finds no live element near the template's height. InitElement clones the hidden
 * template at the template's place, and the clone then moves and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class UINotifyView : BaseUI
{
    public GameObject m_NotifyElementTemplate;

    private List<string> m_MsgList = new List<string>();
    /// <summary>
    /// The lock guards m_MsgList, which both ShowMsg and Update change.
    /// </summary>
    private object m_MsgLock = new object();

    public override uint GetID()
    {

        return UIConstant.UIID_GENERAL_NOTIFY;
    }

    protected override void ViewDidAppear()
    {
        // The template stays inactive and is used only as a source for clones; each clone is
        // turned on in InitElement.
        m_NotifyElementTemplate.SetActive(false);
    }

    protected override void ViewWillDisappear()
    {
        
    }

    public void ShowMsg(string msg)
    {
        lock (m_MsgLock)
        {
            m_MsgList.Add(msg);

        }
    }

    void Update()
    {
        lock (m_MsgLock)
        {


            if (m_MsgList.Count > 0 && IsAvailableSpace())
            {
                InitElement(m_MsgList[0]);
                m_MsgList.RemoveAt(0);
            }
        }

    }

    private void InitElement(string msg)
    {

        GameObject msgElement = (GameObject)GameObject.Instantiate(m_NotifyElementTemplate);
        msgElement.SetActive(true);

        // The parent is set before position and scale are copied, and the local position is set
        // last, so the clone sits exactly where the template does under the same parent.
        msgElement.transform.parent = m_NotifyElementTemplate.transform.parent;
        msgElement.transform.position = m_NotifyElementTemplate.transform.position;
        msgElement.transform.localScale = m_NotifyElementTemplate.transform.localScale;

        Vector3 localPosition = m_NotifyElementTemplate.transform.localPosition;
        msgElement.transform.localPosition = localPosition;

        UINotifyElement element = msgElement.GetComponent<UINotifyElement>();
        if (element)
        {
            element.Init(msg);
            
        }
    }

    private bool IsAvailableSpace()
    {
        bool isAvailable = true;
        // This call without includeInactive skips inactive objects, so the hidden template is not
        // counted.
        UINotifyElement[] notifyElementAry = base.gameObject.GetComponentsInChildren<UINotifyElement>();
        foreach(UINotifyElement element in notifyElementAry)
        {
            // An element blocks new messages while its distance from the template's y is less than
            // its label's x scale. Example: a scale of 24 and a rise of 5 per frame keep the queue
            // waiting for 5 frames.
            if(Mathf.Abs(element.gameObject.transform.localPosition.y - m_NotifyElementTemplate.transform.localPosition.y) < element.label.transform.localScale.x)
            {
                isAvailable = false;
                break;
            }
        }

        return isAvailable;
    }
}
