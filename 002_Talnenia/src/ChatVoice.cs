/*
 * Represents one voice clip inside a chat message and drives its upload, download and playback
 * states. A voice is created either from an incoming "<v>duration&name</v>" fragment, with status
 * None and no audio data, or locally from recorded bytes, with status Normal. GetAttr builds the
 * clip's rich-text run and keeps it. StateChange then starts the upload, download or playback for
 * the new status, rewrites that kept run and, if SetLabel supplied a container, splices the run
 * into the container's text. Click maps the current status to the next one, and a background timer
 * moves a voice stuck in Upload to UploadFailed.
 */
using CommonUI.Display.Text;
using CommonUI.UI;
using System;
using CommonUI.Display;
using Talnenia.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Runtime.CompilerServices;

public class ChatVoice : ChatBase
{

    /// <summary>
    /// Voice meta data format
    /// </summary>
    /// <source>
    ///     <v>3,duration,ID</v>  //3--> id value
    /// </source>
    /// <source>
    ///     <v>duration&ID</v> //本机要上传服务器的
    /// </source>
    /// <source>
    ///     <v>duration&Filename</v> //下载他人的
    /// </source>
    public const byte LinkID = 3;
    //语音时长
    private float duration;
    //语音文件
    private byte[] data;
    //原始区分信息
    string originStr;
    //语音状态
    private VoiceStatus status = VoiceStatus.Normal;
    //添加了超时计时
    private AttributedString attr;
    Thread timeThread;
    /// <summary>
    /// Group 1 is everything between "&lt;v&gt;" and the first '&amp;' (the duration), and group 2
    /// runs from there to "&lt;/v&gt;" (the file name); neither group may contain '&amp;'. Example:
    /// "&lt;v&gt;3.5&amp;abc&lt;/v&gt;" gives "3.5" and "abc".
    /// </summary>
    private static string pattern = @"<v>([^&]*)&([^&]*)</v>";
    private static Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
    public int ID
    {
        private set;
        get;
    }
    public string FileName { private set; get; }

    public byte Channel
    {
        get;
        private set;
    }

    public long AcceptRoleId
    {
        get;
        private set;
    }
    private MFUIRichElement container;
    /// <summary>
    /// Shared ID counter; each constructor pre-increments it, so the first voice created gets ID 11
    /// and the next gets 12.
    /// </summary>
    static int ChatVoiceGlobalIndex = 10;
    /// <summary>
    ///  从别人那里收到
    /// </summary>
    /// <param name="str"></param>
    private ChatVoice(string str)
    {
        // str must already match the pattern, which ParseServerResponse checks; a duration that is
        // not a number leaves duration at 0.
        Match m = reg.Match(str);
        float.TryParse(m.Groups[1].Value, out this.duration);
        this.FileName = m.Groups[2].Value;
        this.data = null;
        this.status = VoiceStatus.None;
        this.ID = ChatVoice.ChatVoiceGlobalIndex = ChatVoice.ChatVoiceGlobalIndex + 1;
    }

    /// <summary>
    /// 语音数据
    /// </summary>
    /// <param name="targetRoleId">channel 是私聊 targetRoleId才有意义</param>
    /// <param name="data"></param>
    public ChatVoice(long targetRoleId, byte[] data, byte channel, float duration)
    {
        // The file name stays this literal until OnFileUploadSucess replaces it.
        this.FileName = "fileName";
        this.AcceptRoleId = targetRoleId;
        this.data = data;
        this.status = VoiceStatus.Normal;
        this.Channel = channel;
        this.duration = duration;
        this.ID = ChatVoice.ChatVoiceGlobalIndex = ChatVoice.ChatVoiceGlobalIndex + 1;
    }



    /// <summary>
    /// Stores the file name and, only if the voice is still in Upload status, starts a background
    /// thread that moves it to UploadFailed unless its status has left Upload within 5 seconds.
    /// </summary>
    public void OnFileUploadSucess(string fileName)
    {
        this.FileName = fileName;
        if (this.status == VoiceStatus.Upload)
        {
            timeThread = new Thread(new ThreadStart(timerThread));
            timeThread.Start();
        }
    }
    // 用downloadmgr 传送 id 到下载队列
    public void Download()
    {
        DownloadMgr.TryDownload(this);
    }
    
    //用 uploadmgr 传送id 到上传队列
    public void Upload()
    {
        UploadMgr.TryUpload(this);
    }

    /// <summary>
    /// Runs on a background thread. If the voice is still uploading after 5 seconds, it is marked
    /// as failed, under the lock that StateChange and GetAttr take on the UI thread.
    /// </summary>
    private void timerThread()
    {
        Thread.Sleep(5000);
        lock (this)
        {
            if (status == VoiceStatus.Upload)
            {
                this.StateChange(VoiceStatus.UploadFailed);
            }
        }
    }

    public float GetDuration()
    {
        return this.duration;
    }

    public VoiceStatus GetStatus()
    {
        return this.status;
    }

    public override int GetLength()
    {
        // 表示一个unit
        return 0;
    }

    public override int GetUnitNum()
    {
        return 1;
    }

    /// <summary>
    /// Produces the link form "|&lt;v&gt;3,duration,ID&lt;/v&gt;|"; the surrounding pipes make it a
    /// fragment of its own when DecodeChatInfo splits on '|'. Example: duration 3.5 and ID 11 give
    /// "|&lt;v&gt;3,3.5,11&lt;/v&gt;|".
    /// </summary>
    public override string Encode()
    {
        return string.Format("|<v>{0},{1},{2}</v>|", LinkID, this.duration, this.ID);
    }

    /// <summary>
    /// Send format "&lt;v&gt;&amp;duration&amp;ID&lt;/v&gt;"; EncodeToVoiceServerSendFormat below
    /// builds the same string.
    /// </summary>
    public override string EncodeToSendFormat()
    {
        return string.Format("<v>&{0}&{1}</v>", this.duration, this.ID);
    }


    public string EncodeToVoiceServerSendFormat()
    {
        return string.Format("<v>&{0}&{1}</v>", this.duration, this.ID);
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] data)
    {
        this.data = data;
    }

    /// <summary>
    ///  （语音的）逻辑状态机
    /// </summary>
    /// <param name="newStatus"></param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void StateChange(VoiceStatus newStatus)
    {
        // Repeating the current status does nothing, so a second Upload or Download request does
        // not queue the clip again.
        if (this.status == newStatus) return;
        this.status = newStatus;
        switch (newStatus)
        {
            case VoiceStatus.Normal:
                // Leaving playback stops the first speaker only if this voice is the one recorded
                // as currently playing.
                if (ChatVoice.CurrentPlaying == this)
                {
                    USpeaker.USpeakerList[0].StopAudio();
                }
                break;
            case VoiceStatus.Upload:
                this.Upload();
                break;
            case VoiceStatus.Download:
                this.Download();
                break;
            case VoiceStatus.Play:
                // Any other voice that is playing is switched back to Normal, which stops it,
                // before this one starts on the first speaker.
                if (ChatVoice.CurrentPlaying != null)
                {
                    ChatVoice.CurrentPlaying.StateChange(VoiceStatus.Normal);
                }
                USpeaker.USpeakerList[0].Play(this);
                break;
        }
        //状态变化 本身的显示
        if (attr != null)
        {
            //显示图片
            TextAttribute attribute = null;

            // The kept run starts with the one-character icon from GetAttr; everything after it,
            // the duration text, is removed and added again below for the statuses that show it.
            if (attr.Length > 1)
            {
                attr.DeleteString(1, attr.Length - 1);

            }
            // The link is cleared first, so statuses that do not set it again, Upload and
            // Download, leave the icon unclickable.
            attr.GetAttribute(0).link = null;
            switch (newStatus)
            {
                case VoiceStatus.None:
                    attr.GetAttribute(0).resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_unknown";
                    attr.GetAttribute(0).link = string.Format("{0},{1},{2}", LinkID, this.ID, duration);
                    attribute = new TextAttribute(attr.GetAttribute(0));
                    attribute.link = null;
                    attribute.resSprite = null;
                    attribute.fontColor = 0xffffffff;


                    // The duration is shown with two decimals and two apostrophes, for example 3.5
                    // becomes "3.50''".
                    attr.Append(string.Format("{0:0.00}''", duration), attribute);
                    break;
                case VoiceStatus.Normal:


                    attr.GetAttribute(0).resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_idle";
                    attr.GetAttribute(0).link = string.Format("{0},{1},{2}", LinkID, this.ID, duration);
                    attribute = new TextAttribute(attr.GetAttribute(0));
                    attribute.link = null;
                    attribute.resSprite = null;
                    attribute.fontColor = 0xffffffff;
                    attr.Append(string.Format("{0:0.00}''", duration), attribute);
                    break;
                case VoiceStatus.Play:

                    attr.GetAttribute(0).resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_open";
                    attr.GetAttribute(0).link = string.Format("{0},{1},{2}", LinkID, this.ID, duration);
                    attribute = new TextAttribute(attr.GetAttribute(0));
                    attribute.link = null;
                    attribute.resSprite = null;
                    attribute.fontColor = 0xffffffff;
                    attr.Append(string.Format("{0:0.00}''", duration), attribute);
                    break;
                case VoiceStatus.Upload:

                    attr.GetAttribute(0).resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_up";
                    break;
                // Success and failure statuses pass straight on: a finished upload becomes Normal,
                // a finished download plays at once, and a failed download returns to None; the
                // nested call redraws the run for the final status.
                case VoiceStatus.UploadSuccess:
                    this.StateChange(VoiceStatus.Normal);
                    break;
                case VoiceStatus.UploadFailed:

                    attr.GetAttribute(0).resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_fail";
                    attr.GetAttribute(0).link = string.Format("{0},{1},{2}", LinkID, this.ID, duration);
                    break;
                case VoiceStatus.Download:

                    attr.GetAttribute(0).resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_down";
                    break;
                case VoiceStatus.DownloadSuccess:
                    this.StateChange(VoiceStatus.Play);
                    break;
                case VoiceStatus.DownloadFailed:
                    this.StateChange(VoiceStatus.None);
                    break;

            }
            // Splices the updated run into the container's text by finding the first run whose
            // sprite name contains "yuyin", deleting from there to the end and appending this
            // voice's run, so anything after the first voice icon is replaced. SelfContent must be
            // a UITextBoxHtml or the cast throws, and IsDirty marks the container for redraw.
            if (this.container != null)
            {
                AttributedString attritbuteBase = ((UITextBoxHtml)this.container.SelfContent).RichTextLayer.GetText();
                TextAttribute attribu = null;
                int i = 0;
                while ((attribu = attritbuteBase.GetAttribute(i++)) != null)
                {
                    if (attribu.resSprite != null)
                        if (attribu.resSprite.IndexOf("yuyin") != -1)
                        {
                            // The loop condition has already advanced i past the match, hence i -
                            // 1.
                            attritbuteBase.DeleteString(i - 1, attritbuteBase.Length - i + 1);
                            attritbuteBase.Append(attr);
                            break;
                        }
                }
                this.container.IsDirty = true;
            }



        }
    }
    /// <summary>
    /// Read by StateChange to stop the previous clip before a new one plays.
    /// </summary>
    public static ChatVoice CurrentPlaying;
    /// <summary>
    /// Advances the state on a tap: a failed upload retries, a voice not yet downloaded or whose
    /// download failed starts downloading, Normal plays and Play stops; taps during Upload,
    /// Download or a success status do nothing.
    /// </summary>
    public void Click()
    {
        switch (this.status)
        {
            case VoiceStatus.UploadFailed:
                this.StateChange(VoiceStatus.Upload);
                break;
            case VoiceStatus.DownloadFailed:
            case VoiceStatus.None:
                this.StateChange(VoiceStatus.Download);
                break;
            case VoiceStatus.Normal:
                this.StateChange(VoiceStatus.Play);
                break;
            case VoiceStatus.Play:
                this.StateChange(VoiceStatus.Normal);
                break;

        }
    }


    /// <summary>
    /// 由子类实现; takes the lock of StateChange, which the timeout thread calls.
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public override AttributedString GetAttr()
    {
        // A new run is built on each call and kept in attr, so later StateChange calls edit the
        // run most recently returned.
        attr = new AttributedString();
        RichTextLabelData rt = new RichTextLabelData();
        TextAttribute attribute = null;
        rt.attribute.link = null;
        // This single character carries the status icon as its sprite; StateChange relies on the
        // icon being the first character of the run.
        rt.text = "Y";
        // Clickable statuses get the link "3,ID,duration", for example "3,11,3.5"; Upload,
        // Download and Play get none, and only the statuses that set attribute also show the
        // duration text.
        switch (this.status)
        {
            case VoiceStatus.None:
            case VoiceStatus.DownloadFailed:

                rt.attribute.resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_undown";
                rt.attribute.link = string.Format("{0},{1},{2}", LinkID, this.ID, duration);
                attribute = new TextAttribute(rt.attribute);
                attribute.link = null;
                attribute.resSprite = null;
                attribute.fontColor = 0xffffffff;
                break;
            case VoiceStatus.Normal:
            case VoiceStatus.UploadSuccess:
            case VoiceStatus.DownloadSuccess:
                rt.attribute.resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_idle";
                rt.attribute.link = string.Format("{0},{1},{2}", LinkID, this.ID, duration);
                attribute = new TextAttribute(rt.attribute);
                attribute.link = null;
                attribute.resSprite = null;
                attribute.fontColor = 0xffffffff;
                break;
            case VoiceStatus.Play:
                rt.attribute.resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_open";
                attribute = new TextAttribute(rt.attribute);
                attribute.link = null;
                attribute.resSprite = null;
                attribute.fontColor = 0xffffffff;
                break;
            case VoiceStatus.Upload:

                rt.attribute.resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_up";
                break;
            case VoiceStatus.UploadFailed:

                rt.attribute.resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_fail";
                rt.attribute.link = string.Format("{0},{1},{2}", LinkID, this.ID, duration);
                break;
            case VoiceStatus.Download:

                rt.attribute.resSprite = "/static/liaotian/yuyin/output/yuyin.xml,yuyin_down";
                break;

        }

        attr.Append(rt.text, new TextAttribute(rt.attribute));
        if (attribute != null)
            attr.Append(string.Format("{0:0.00}''", duration), attribute);
        return attr;
    }

    /// <summary>
    /// Remembers the element holding this voice so StateChange can redraw inside it;
    /// ChatRecord.Read supplies it.
    /// </summary>
    public override void SetLabel(MFUIRichElement element)
    {
        this.container = element;
    }

    public override bool IsEqual(ChatBase element)
    {
        ChatVoice c = element as ChatVoice;
        if (c == null)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// 匹配字符串
    /// </summary>
    /// <param name="str">String str = "<v>28&/business/common/yysy.1,图片说明</v>";</param>
    /// <returns>匹配上的数组  m[0]-->duration m[1]-->filename</returns>
    public static string[] Match(string str)
    {
        string[] res = null;
        if (str == null) return res;
        if (reg.IsMatch(str))
        {
            Match m = reg.Match(str);
            return new string[] { m.Groups[1].Value, m.Groups[2].Value };
        }
        return res;
    }
    /// <summary>
    /// 解析服务器抛回来的介绍
    /// </summary>
    /// <param name="str"><v>28&/business/common/yysy.1,图片说明</v></param>
    /// <returns></returns>
    public static ChatVoice ParseServerResponse(string str)
    {
        // Returns a new voice for a matching fragment and null otherwise; every successful parse
        // takes a fresh ID, so parsing the same text twice yields two voices with different IDs.
        if (str == null) return null;
        if (reg.IsMatch(str))
        {
            return new ChatVoice(str);
        }
        return null;
    }
}
