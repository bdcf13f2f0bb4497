/*
 * Unity component that both reads the bundled update text and shows one file-error alert at a
 * time. JugeException stores a message, button title and callback, and Update opens the alert
 * through NGUIApi on a later frame. GHelper runs the callback and clears that state so another
 * error can be shown. GetUpdateTxt is started by GameLocal.Begin; it stores the file text in text
 * and then calls GameLocal.AndroidBegin.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameLocalHelperMono : MonoBehaviour 
{
    /// <summary>
    /// True while an alert is on screen, so Update does not open it again on every frame.
    /// </summary>
    bool bOpend = false;
    string mExceptionMsg = string.Empty;
    string mBtn = string.Empty;
    AlertEventHandler mAlertEventHandler;
    public string text;
    // Use this for initialization
	void Start () 
    {
        // Kept across scene loads so a pending alert and a running coroutine are not lost.
        DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
    {
        ShowAlertMsg();
	}
    void ShowAlertMsg()
    {
        if (bOpend)
        {
            return;
        }
        if (!string.IsNullOrEmpty(mExceptionMsg))
        {
            NGUIApi.ShowAlert(TextConstant.GetValue(TextConstantName.FILEEXCEPTIONTITTLE), mExceptionMsg, mBtn, GHelper);
            bOpend = true;
        }
    }
    /// <summary>
    /// Runs the caller's handler first and clears state afterwards, so a JugeException raised
    /// inside the handler is ignored because the old message is still set.
    /// </summary>
    void GHelper(UIAlertViewNew sender)
    {

        if (mAlertEventHandler != null)
        {
            mAlertEventHandler(sender);
        }
        mExceptionMsg = string.Empty;
        mBtn = string.Empty;
        mAlertEventHandler = null;
        bOpend = false;
    }
    void OnDestroy()
    {
        mExceptionMsg = string.Empty;
        mBtn = string.Empty;
        mAlertEventHandler = null;
    }

    /// <summary>
    /// The first error wins until its alert is dismissed, and an empty button title falls back to
    /// the confirm text. The IOException subclasses are checked before IOException itself, so a
    /// FileNotFoundException gets only its own tip. An exception outside this chain that comes with
    /// an empty msg leaves the message empty, so no alert is shown.
    /// </summary>
    public void JugeException(Exception e, string btnTitle = "", string msg = "", AlertEventHandler funcOk = null)
    {
        if (!string.IsNullOrEmpty(mExceptionMsg))
        {
            return;
        }
        if (string.IsNullOrEmpty(btnTitle))
        {
            mBtn = TextConstant.GetValue(TextConstantName.BTN_COMFIRM);
        }
        else
        {
            mBtn = btnTitle;
        }
        
        mAlertEventHandler = funcOk;
        mExceptionMsg = msg;
        if (e is DirectoryNotFoundException)
        {
            mExceptionMsg += TextConstant.GetValue(TextConstantName.FOUNDEXCEPTIONTIPS);
        }
        else if (e is DriveNotFoundException)
        {
            mExceptionMsg += TextConstant.GetValue(TextConstantName.DRIVENOTEXCEPTIONTIPS);
        }
        else if (e is EndOfStreamException)
        {
            mExceptionMsg += TextConstant.GetValue(TextConstantName.ENDOFSTREAMEXCEPTIONTIPS);
        }
        else if (e is FileLoadException)
        {
            mExceptionMsg += TextConstant.GetValue(TextConstantName.FILELOADEXCEPTIONTIPS);
        }
        else if (e is FileNotFoundException)
        {
            mExceptionMsg += TextConstant.GetValue(TextConstantName.FILENOTFOUNDEXCEPTIONTIPS);
        }
        else if (e is PathTooLongException)
        {
            mExceptionMsg += TextConstant.GetValue(TextConstantName.PATHTOOLONGEXCEPTIONTIPS);
        }
        else if (e is System.IO.IsolatedStorage.IsolatedStorageException)
        {
            mExceptionMsg += TextConstant.GetValue(TextConstantName.ISOLATEDSTORAGEEXCEPTIONTIPS);
        }
        else if (e is System.IO.IOException)
        {
            mExceptionMsg += TextConstant.GetValue(TextConstantName.IOEXCEPTIONTIPS);
        }
    }

    /// <summary>
    /// The first yield waits for the request to finish. text is set only when there is no error,
    /// but AndroidBegin is called in every case. A failed read therefore reaches it without text
    /// being updated.
    /// </summary>
    public IEnumerator GetUpdateTxt(GameLocal gl)
    {
        string path = Application.streamingAssetsPath + "/MPQ" + ProjectSystem.UPDATE_FILE_NAME;
        Debuger.Log("GameLocalHelper.GetUpdateTxt " + path);
        WWW www = new WWW(path);
        yield return www;
        while (true)
        {
            if (www.isDone)
            {
                break;
            }
            else
            {
                yield return 1;
            }
        }
        if (www != null)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                text = www.text;
            }
            if(string.IsNullOrEmpty(www.error))
            {
                if (www.assetBundle != null)
                {
                    www.assetBundle.Unload(true); 
                }
            }
            
            www.Dispose();
            www = null;
        }
        gl.AndroidBegin();
    }
}
