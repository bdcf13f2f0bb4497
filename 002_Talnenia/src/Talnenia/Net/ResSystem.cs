/*
 * Handles the server messages for downloadable resource parts. ResSystem receives an update
 * notice, a reward notice and a reward-claim reply, and turns the notices into popups once the
 * player is in the Region scene. Each popup reads a ResPartCsv row, found by resource id, for a
 * prompt message id and a reward string of at most three entries shaped like id,num;id,num.
 * MFUIResUpdate starts the resource update, while MFUIResReward sends ResGetRewardRequest and
 * closes. The reply's message is then shown through HerosPrompt.
 */
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using Talnenia;
using Talnenia.Net;
using CommonUI.UI;

/// <summary>
/// Reward popup for one resource part; with a null csv the layout is shown with no text and no
/// items.
/// </summary>
public class MFUIResReward : MFUIFormBase
{
    UERoot mRoot;
    ResPartCsv mResPartCsv;

	#region Widget about compment

	UETextButton btnGetReward;
	UETextButton btnClose;
	UETextBoxHtml htmlContent;
    UECanvas canItem1;
    UECanvas canItem2;
    UECanvas canItem3;
	#endregion
	
	public MFUIResReward (ResPartCsv csv)
	{
        mResPartCsv = csv;
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/fengduanziyuan/fenduanziyuanjiangli.gui.xml") as UERoot;
		AddChild (mRoot);
		
		// FindCompment must run before ShowData, which writes into htmlContent and the item
		// canvases.
		FindCompment();
        ShowData();
	}
	
	public override bool IsFullScreen()
	{
		return false;
	}

	public override uint GetID ()
	{
        return MFUIConstant.UI_ID_ResRewardPanel;
	}

	protected override void FindCompment()
	{
        btnGetReward    = mRoot.GetUI("button_lingqijiangli") as UETextButton;
        btnGetReward.OnTouchClick = OnBtn_GetReward;
		
        btnClose        = mRoot.GetUI("BtnClose") as UETextButton;
        btnClose.OnTouchClick = OnBtn_Close;

        htmlContent     = mRoot.GetUI("Textbox_wenzineirong") as UETextBoxHtml;

        canItem1        = mRoot.GetUI("Cvs_item1") as UECanvas;
        canItem2        = mRoot.GetUI("Cvs_item2") as UECanvas;
        canItem3        = mRoot.GetUI("Cvs_item3") as UECanvas;
    }

    void ShowData()
    {
        if (mResPartCsv == null)
        {
            return;
        }

        // The prompt text is looked up by message id; if the lookup fails, an error is logged and
        // the text box keeps what the layout gave it.
        Message message = new Message();
        message.id = mResPartCsv.downloadRewardPrompt;
        string str = "_Error_";
        if (HerosPrompt.TryGetStrFromMessage(message, out str))
        {
            RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(htmlContent);
            RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(str, string.Empty, string.Empty, string.Empty);
        }
        else
        {
            Debuger.LogError(mResPartCsv.downloadRewardPrompt.ToString()+"HerosPrompt.TryGetStr Failed");
        }

        try
        {
            // For "1001,2;1002,5" this yields two entries, which fill canItem1 and canItem2 with
            // items 1001 and 1002 at counts 2 and 5. More than three entries logs an error and
            // shows no items.
            string[] reward = mResPartCsv.downloadReward.Split(';');

            if (reward.Length > 3)
            {
                Debuger.LogError("Res Rewards Count > 3");
                return;
            }

            for (int i=0; i<reward.Length; i++)
            {
                string[] temp = reward[i].Split(',');
                if (temp == null)
                {
                    return;
                }
                // An entry with no comma or a non-numeric part throws. So does an empty reward
                // string, which splits into one empty entry. The catch below logs these, and items
                // placed before the failure stay shown.
                int id = int.Parse(temp[0]);
                int num =  int.Parse(temp[1]);
                ItemBase item = ItemManager.getInstance.getItem(id);
                item.setItemNum(num);
                MFItem mfItem = new MFItem(item);
                // The entry index picks the slot; a missing canvas leaves that entry undisplayed.
                switch(i)
                {
                    case 0:
                        if (canItem1 != null)
                        {
                            canItem1.AddChild(mfItem);
                        }
                        break;
                    case 1:
                        if (canItem2 != null)
                        {
                            canItem2.AddChild(mfItem);
                        }
                        break;
                    case 2:
                        if (canItem3 != null)
                        {
                            canItem3.AddChild(mfItem);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        catch (System.Exception ex)
        {
            Debuger.LogWarning(ex);
        }
    }

    void OnBtn_Close(DisplayNode sender)
    {
        MFUISystem.UIStage.LayerRemoveChild(this, true);
    }

    /// <summary>
    /// Sends the claim and closes at once without waiting; the reply is handled by
    /// ResSystem.HandleResGetRewardReponse.
    /// </summary>
    void OnBtn_GetReward(DisplayNode sender)
    {
        GameSystem.GetGameSystem<ResSystem>().GetRewardRequest();
        MFUISystem.UIStage.LayerRemoveChild(this, true);
    }
}

/// <summary>
/// Update popup. bShowReward selects the reward layout, where the claim button and the effect image
/// are hidden and the update button stays visible, so rewards are shown but only the update is
/// offered.
/// </summary>
public class MFUIResUpdate : MFUIFormBase
{
    UERoot mRoot;
    ResPartCsv mResPartCsv;
    bool mShowReward;

    #region Widget about compment
    UETextButton btnUpdate;
    UEImageBox btnUpdateEffect;
    UETextButton btnClose;
    UETextButton btnReward;
    UECanvas canItem1;
    UECanvas canItem2;
    UECanvas canItem3;
    UETextBoxHtml htmlContent;
    #endregion

    public MFUIResUpdate(ResPartCsv csv, bool bShowReward)
    {
        mResPartCsv = csv;
        mShowReward = bShowReward;
        if (!mShowReward)
        {
            mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/fengduanziyuan/fenduanziyuangengxin.gui.xml") as UERoot;
        }
        else
        {
            mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/fengduanziyuan/fenduanziyuanjiangli.gui.xml") as UERoot;
        }
        AddChild(mRoot);

        FindCompment();
        ShowData();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ResUpdatePanel;
    }

    /// <summary>
    /// The item canvases are looked up only in reward mode, the only mode in which ShowData fills
    /// them.
    /// </summary>
    protected override void FindCompment()
    {
        if (!mShowReward)
        {
            btnClose = mRoot.GetUI("BtnClose") as UETextButton;
            btnClose.OnTouchClick = OnBtn_Close;

            htmlContent = mRoot.GetUI("Textbox_wenzineirong") as UETextBoxHtml;

            btnUpdate = mRoot.GetUI("button_qugengxin") as UETextButton;
            btnUpdate.OnTouchClick = OnBtn_Update;
            btnUpdate.Visible = true;
        }
        else
        {
            btnClose = mRoot.GetUI("BtnClose") as UETextButton;
            btnClose.OnTouchClick = OnBtn_Close;

            htmlContent = mRoot.GetUI("Textbox_wenzineirong") as UETextBoxHtml;

            btnReward = mRoot.GetUI("button_lingqijiangli") as UETextButton;
            btnReward.Visible = false;

            btnUpdateEffect = mRoot.GetUI("image_texiao") as UEImageBox;
            btnUpdateEffect.Visible = false;

            btnUpdate = mRoot.GetUI("button_qugengxin") as UETextButton;
            btnUpdate.OnTouchClick = OnBtn_Update;
            btnUpdate.Visible = true;

            canItem1 = mRoot.GetUI("Cvs_item1") as UECanvas;
            canItem2 = mRoot.GetUI("Cvs_item2") as UECanvas;
            canItem3 = mRoot.GetUI("Cvs_item3") as UECanvas;
        }

    }


    void ShowData()
    {
        if (mResPartCsv == null)
        {
            return;
        }

        Message message = new Message();
        // Uses the part's downloadPrompt, not the downloadRewardPrompt used by MFUIResReward.
        message.id = mResPartCsv.downloadPrompt;
        string str = "_Error_";
        if (HerosPrompt.TryGetStrFromMessage(message, out str))
        {
            RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(htmlContent);
            RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(str,string.Empty,string.Empty,string.Empty);
        }
        else
        {
            Debuger.LogError(mResPartCsv.downloadPrompt.ToString() + "HerosPrompt.TryGetStr Failed");
        }

        if (mShowReward)
        {
            try
            {
                string[] reward = mResPartCsv.downloadReward.Split(';');
                if (reward.Length > 3)
                {
                    Debuger.LogError("Res Rewards Count > 3");
                    return;
                }

                for (int i = 0; i < reward.Length; i++)
                {
                    string[] temp = reward[i].Split(',');
                    if (temp == null)
                    {
                        return;
                    }
                    int id = int.Parse(temp[0]);
                    int num = int.Parse(temp[1]);
                    ItemBase item = ItemManager.getInstance.getItem(id);
                    item.setItemNum(num);
                    MFItem mfItem = new MFItem(item);
                    switch (i)
                    {
                        case 0:
                            if (canItem1 != null)
                            {
                                canItem1.AddChild(mfItem);
                            }
                            break;
                        case 1:
                            if (canItem2 != null)
                            {
                                canItem2.AddChild(mfItem);
                            }
                            break;
                        case 2:
                            if (canItem3 != null)
                            {
                                canItem3.AddChild(mfItem);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debuger.LogWarning(ex);
            }
        }
     

    }

    void OnBtn_Close(DisplayNode sender)
    {
        MFUISystem.UIStage.LayerRemoveChild(this, true);
    }

    /// <summary>
    /// The panel leaves the stage first; then the part name is saved as the default and UpdateRes
    /// is called.
    /// </summary>
    void OnBtn_Update(DisplayNode sender)
    {
        MFUISystem.UIStage.LayerRemoveChild(this, true);
        // The constructor accepts null, so the part name is only set when a config row exists.
        if (mResPartCsv != null)
        {
            PlayerProfile.SaveResName(mResPartCsv.resPartName);
            ProjectSystem.UPDATE_DEFAULT_RESNAME = mResPartCsv.resPartName;
        }
        GameLogic.Instance.UpdateRes();
    }

}

namespace Talnenia.Net
{
    #region ----request----

    /// <summary>
    /// Claim request with message id 4422; it carries no body, so toBytes returns null and
    /// parseBytes reads nothing.
    /// </summary>
    [System.Serializable]
    public class ResGetRewardRequest : Protocol
    {
        public ResGetRewardRequest()
        {
        }

        public override ushort MessageId()
        {
            return 4422;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            return 0;
        }
    }
    #endregion

    #region ----reponse-----

    /// <summary>
    /// Reply 4423 to the claim; its message is read only when Opt() is 0, and ResSystem later shows
    /// it.
    /// </summary>
    [System.Serializable]
    public class ResGetRewardResponse : Protocol
    {
        public Message message = new Message();

        public ResGetRewardResponse()
        {

        }

        public override ushort MessageId()
        {
            return 4423;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream field = new FieldStream(bytes);

            if (this.Opt() == 0)
            {
                message.parserBytes(field);
            }

            // Returns how far the stream has read, so nothing is counted when Opt() is nonzero.
            return field.currentPos();
        }
    }


    /// <summary>
    /// Notice 4135 naming the resource part to update; a state of 1 makes ResSystem open
    /// MFUIResUpdate with the reward layout.
    /// </summary>
    [System.Serializable]
    public class ResUpdateNotify : Protocol
    {
        public int resID;
        public byte state;

        public ResUpdateNotify()
        {
        }

        public override ushort MessageId()
        {
            return 4135;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream field = new FieldStream(bytes);

            if (this.Success)
            {
                // Fields are read in wire order, an int id and then one state byte, and only when
                // the protocol reports Success.
                resID = field.readInt();
                state = field.readByte();
            }

            return field.currentPos();
        }
    }

    /// <summary>
    /// Notice 4137 naming a resource part whose reward can be claimed; ResSystem stores it until
    /// the next entry into Region.
    /// </summary>
    [System.Serializable]
    public class ResRewardNotify : Protocol
    {
        public int resID;

        public ResRewardNotify()
        {
        }

        public override ushort MessageId()
        {
            return 4137;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream field = new FieldStream(bytes);

            if (this.Success)
            {
                resID = field.readInt();
            }

            return field.currentPos();
        }
    }

    #endregion
}

/// <summary>
/// Keeps at most one pending notice of each kind and turns it into a popup on the Loading layer
/// once the player is in the Region scene.
/// </summary>
public class ResSystem : GameSystemBase
{
    Talnenia.Net.ResUpdateNotify  mResUpdateNotify;
    Talnenia.Net.ResRewardNotify  mResRewardNotify;

    public ResSystem()
    {

    }

    protected override void  HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        // These ids match MessageId of ResUpdateNotify, ResRewardNotify and ResGetRewardResponse;
        // any other id is ignored.
        switch (protocol.MessageId())
        {
            case 4135:
                HandleResUpdateNotify(protocol);
                break;
            case 4137:
                HandleResRewardNotify(protocol);
                break;
            case 4423:
                HandleResGetRewardReponse(protocol);
                break;
            default:
                break;
        }
    }

    public override void HandleOnEnterScene(SceneManager sender)
    {
        // On entering Region, a pending update notice wins, and a pending reward notice waits for
        // a later Region entry. Each notice is cleared once handled, even when it was not
        // successful.
        if (sender.EnteringScene == ESCENE.Region)
        {
            if (mResUpdateNotify != null)
            {
                if (mResUpdateNotify.Success)
                {
                    // A state of 1 shows the update popup with rewards; any other value shows the
                    // plain update layout.
                    bool showReward = (mResUpdateNotify.state == 1) ? true: false;
                    MFUIResUpdate ui = new MFUIResUpdate(GetResPart(mResUpdateNotify.resID),showReward );
                    MFUISystem.UIStage.LayerAddChild(ui,UILayer.Loading);
                }
                mResUpdateNotify = null;
            }
            else if (mResRewardNotify != null)
            {
                if (mResRewardNotify.Success)
                {
                    MFUIResReward ui = new MFUIResReward(GetResPart(mResRewardNotify.resID));
                    MFUISystem.UIStage.LayerAddChild(ui, UILayer.Loading);
                }
                mResRewardNotify = null;
            }
        }
    }

    /// <summary>
    /// Opens the popup at once if the player is already in Region; otherwise the notice stays
    /// stored for HandleOnEnterScene. A newer notice replaces one still pending.
    /// </summary>
    void HandleResUpdateNotify(Protocol protocol)
    {
       mResUpdateNotify = (Talnenia.Net.ResUpdateNotify)protocol;
        if (GameLogic.CurrentScene == ESCENE.Region)
        {
            if ( mResUpdateNotify != null)
            {
                if (mResUpdateNotify.Success)
                {
                    bool showReward = (mResUpdateNotify.state == 1) ? true : false;
                    MFUIResUpdate ui = new MFUIResUpdate(GetResPart(mResUpdateNotify.resID),showReward);
                    MFUISystem.UIStage.LayerAddChild(ui,UILayer.Loading);
                }
                mResUpdateNotify = null;
            } 
        }
    }

    /// <summary>
    /// A reward notice is never shown on arrival, only on the next entry into Region, and a newer
    /// one replaces one not yet shown.
    /// </summary>
    void HandleResRewardNotify(Protocol protocol)
    {
        mResRewardNotify = (Talnenia.Net.ResRewardNotify)protocol;
    }

    void HandleResGetRewardReponse(Protocol protocol)
    {
        Talnenia.Net.ResGetRewardResponse res = (Talnenia.Net.ResGetRewardResponse)protocol;
		// Only a successful reply shows its message; a failed reply shows nothing.
		if (res.Success) {
			HerosPrompt.Prompt (res.message);
		}
    }

    /// <summary>
    /// Linear search over all rows that returns the first with the id, or null, in which case the
    /// popups show no text or items.
    /// </summary>
    ResPartCsv GetResPart(int resid)
    {
        foreach(ResPartCsv csv in ItemManager.getInstance.ResPartCsvMap.Values )
        {
            if (csv.resPartId == resid)
            {
                return csv;
            }
        }
        return null;
    }

    /// <summary>
    /// Reverse lookup by name; returns the first matching id, or -1 when no row matches.
    /// </summary>
    public int GetResIDByName(string resname)
    {
        foreach (ResPartCsv csv in ItemManager.getInstance.ResPartCsvMap.Values)
        {
            if (csv.resPartName == resname)
            {
                return csv.resPartId;
            }
        }
        return -1;
    }

    /// <summary>
    /// Called from MFUIResReward's claim button; the reply comes back through HandleOnRecvData as
    /// 4423.
    /// </summary>
    public void GetRewardRequest()
    {
        Talnenia.Net.ResGetRewardRequest request = new Talnenia.Net.ResGetRewardRequest();
        Talnenia.Net.NetModule.SendProtocol(request);
    }
}
