/*
 * Shows a small popup that lists entries from BookPowerSystem's gameHelpId_List, each with an icon
 * and a name looked up through ItemManager's maps, and sends a tap on an entry to level
 * pathfinding or to opening a game system. The constructor must run LoadFile, FindCompment and
 * Init in that order: LoadFile creates and attaches mRoot, FindCompment reads widgets out of mRoot
 * and binds the close and main buttons, and Init fills the entry canvas from those widgets. Show
 * scales mRoot up, and Hide scales it down and closes the panel through MFUIMgr once the animation
 * finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MFUIBookPowerMiniPanel:MaskScreenUI
{
    private CommonUI.Editor.UI.UERoot mRoot;
    private CommonUI.Editor.UI.UETextButton mBtnClose;
    private CommonUI.Editor.UI.UETextButton mBtnBianQiang;
    private CommonUI.Editor.UI.UECanvas _cvs_xitongwaikang;
    public MFUIBookPowerMiniPanel()
    {
        LoadFile();
        FindCompment();
        Init();
    }

    private void LoadFile()
    {
       mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/bianqiangbaodian/woyaobianqiang.gui.xml") as CommonUI.Editor.UI.UERoot;
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.TouchPassHere = true;
        TouchStopHere = true;
        Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        AddChild(mRoot);
        var root = mRoot.GetUI("cvs_bianjiang") as  CommonUI.Editor.UI.UECanvas;
        
        // Shifts the inner canvas left and up by half its size so that its centre sits on mRoot's
        // origin, which LoadFile places at the panel's centre.
        root.X = -root.Width * 0.5f;
        root.Y = -root.Height * 0.5f;

    }

    private void OnBtn_Close(CommonUI.Node.DisplayNode sender)
    {
        Hide();
    }

    private void OnBtn_BookPower(CommonUI.Node.DisplayNode sender)
    {
        // Opens the full book-power panel, then plays this panel's closing animation.
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_BookPowerPanel);
        Hide();
    }



	protected override void CloseSelf()
	{
        // Closes right away through MFUIMgr under this panel's ID, with no animation.
        MFUIMgr.CloseUIPanel(GetID());
	}

    private void OnChoice_item(CommonUI.Node.DisplayNode sender)
    {
        // The sender is either the button or the icon of an entry canvas, and Init stored that
        // canvas's open-function ID in its UserData.
        int openFunID =(int)((sender.Parent as CommonUI.Editor.UI.UECanvas).UserData);
        RegionUISystem gameSys = GameSystem.GetGameSystem<RegionUISystem>();
        int comId =gameSys.GetCell("tab_commonLevel").openFunId;
        int eliId = gameSys.GetCell("tab_eliteLevel").openFunId;
        // The common-level and elite-level tabs get pathfinding with arguments 1 and 2. Any other
        // ID is looked up as an open-function cell and opened directly.
        if (openFunID == comId)
        {
            TaskSystem task = GameSystem.GetGameSystem<TaskSystem> ();
            task.wayFinding2gateWay (1);
        
        
        }
        else if (openFunID == eliId)
        {
            TaskSystem task = GameSystem.GetGameSystem<TaskSystem>();
            task.wayFinding2gateWay(2);

        }
        else
        {


            OpenFunCsvCell cell = gameSys.GetCell(openFunID);
            gameSys.OpenSys(cell);
        }
        // Closes without the Hide animation.
        CloseSelf();
   
    }

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_BookPowerMiniPanel;
	}

	protected override void FindCompment()
	{
        // Every widget is looked up by name in mRoot, so LoadFile must have run before this
        // method.
        mBtnBianQiang=this.mRoot.GetUI("button_bianqiang") as CommonUI.Editor.UI.UETextButton;
        _cvs_xitongwaikang = mRoot.GetUI("cvs_xitongwaikang") as CommonUI.Editor.UI.UECanvas;
        mBtnClose=this.mRoot.GetUI("btn_close") as CommonUI.Editor.UI.UETextButton;
        mBtnClose.OnTouchClick = OnBtn_Close;
 
       mBtnBianQiang.OnTouchClick = OnBtn_BookPower;

	}

    public override void Init()
    {
        List<BookPowerMiniResponse.BookPowerMiniData> gameHelpId_List = GameSystem.GetGameSystem<BookPowerSystem>().gameHelpId_List;

        int offsetNumb = 0;
        // With more than one entry, the template canvas is cloned once per entry and then hidden.
        // With one entry, the template itself is filled. An empty list reaches the else branch,
        // where index 0 throws.
        if (gameHelpId_List.Count > 1)
        {
  
            foreach(BookPowerMiniResponse.BookPowerMiniData  temp  in gameHelpId_List)
            {

                int id = temp.gameHelpId;
                // Each clone is filled separately, so the template keeps its original position and
                // its unbound widgets.
                CommonUI.Editor.UI.UECanvas cvsNode = _cvs_xitongwaikang.Clone() as CommonUI.Editor.UI.UECanvas;
             
                ((cvsNode.GetUI("butt_liji") as CommonUI.Editor.UI.UETextButton)).Enable = true;
                (cvsNode.GetUI("butt_liji") as CommonUI.Editor.UI.UETextButton).OnTouchClick = OnChoice_item;
                (cvsNode.GetUI("imagebox_icon") as CommonUI.Editor.UI.UEImageBox).Enable = true;
                (cvsNode.GetUI("imagebox_icon") as CommonUI.Editor.UI.UEImageBox).OnTouchClick = OnChoice_item;
                // Resolves the label text in steps: the game-help entry gives an open-function ID,
                // that ID gives an open-function name, and the name is the key into languageMap.
                var languageKey =  ItemManager.getInstance.languageMap[ItemManager.getInstance.openFunMap[ItemManager.getInstance.gameHelpMap[id].gameHelpOpenFun].openFunName];
                CommonUI.Display.Image img =null;
                // If creating the image throws, an alert names the missing icon and img stays
                // null, so SetImage below gets null.
                try{
                 img = MFUICommon.CreateImage(ItemManager.getInstance.openFunMap[ItemManager.getInstance.gameHelpMap[id].gameHelpOpenFun].openFunIcon, @"/static/zhuUI/icon/", ".png");
                }catch(Exception){
                    MFUIAlertManager.Instance.ShowAlert (string.Empty, "image:"+ ItemManager.getInstance.openFunMap [ItemManager.getInstance.gameHelpMap [id].gameHelpOpenFun].openFunIcon + " no fund", "ok", null);
                }
                
                // Lays the clones out in a row. For example, the third entry (offsetNumb 2) on a
                // canvas 200 wide moves 400 units to the right of the template.
                cvsNode.X += offsetNumb*cvsNode.Width;
                 (cvsNode.GetUI ("imagebox_icon") as CommonUI.Editor.UI.UEImageBox).SetImage(img);
                 (cvsNode.GetUI("label_mincheng") as CommonUI.Editor.UI.UELabel).Text =languageKey;
                // OnChoice_item reads this value back to decide which action to run.
                cvsNode.UserData = ItemManager.getInstance.gameHelpMap [id].gameHelpOpenFun;
                // Adds each clone to the template's parent, so clones share the template's
                // coordinate space.
                _cvs_xitongwaikang.Parent.AddChild(cvsNode);
                offsetNumb++;
           }

            (_cvs_xitongwaikang).Visible = false;

        }
        else
        {
            ((_cvs_xitongwaikang.GetUI("butt_liji") as CommonUI.Editor.UI.UETextButton)).Enable = true;
            (_cvs_xitongwaikang.GetUI("butt_liji") as CommonUI.Editor.UI.UETextButton).OnTouchClick = OnChoice_item;
            (_cvs_xitongwaikang.GetUI("imagebox_icon") as CommonUI.Editor.UI.UEImageBox).Enable = true;
            (_cvs_xitongwaikang.GetUI("imagebox_icon") as CommonUI.Editor.UI.UEImageBox).OnTouchClick = OnChoice_item;
            // This branch shows only the first entry.
            int id = gameHelpId_List[0].gameHelpId;
            var languageKey = ItemManager.getInstance.languageMap[ItemManager.getInstance.openFunMap[ItemManager.getInstance.gameHelpMap[id].gameHelpOpenFun].openFunName];
            CommonUI.Display.Image img = null;
            try{
                img = MFUICommon.CreateImage(ItemManager.getInstance.openFunMap[ItemManager.getInstance.gameHelpMap[id].gameHelpOpenFun].openFunIcon, @"/static/zhuUI/icon/", ".png");
            }catch(Exception){

                MFUIAlertManager.Instance.ShowAlert (string.Empty, "image:"+ ItemManager.getInstance.openFunMap [ItemManager.getInstance.gameHelpMap [id].gameHelpOpenFun].openFunIcon + " no fund", "ok", null);



            }
            (_cvs_xitongwaikang.GetUI ("imagebox_icon") as CommonUI.Editor.UI.UEImageBox).SetImage (img);
            (_cvs_xitongwaikang.GetUI("label_mincheng") as CommonUI.Editor.UI.UELabel).Text =languageKey;
            // Same handoff to OnChoice_item as in the multi-entry branch.
            _cvs_xitongwaikang.UserData = ItemManager.getInstance.gameHelpMap [id].gameHelpOpenFun;

        }
    }

	public override bool IsDynamicUI()
	{
		return true;
	}

	public override bool IsFullScreen()
	{
		return false;
	}

	public override void Dispose()
	{
        // Clears the widget references before the base class disposes the panel.
        mRoot = null;
        mBtnClose = null; 
        mBtnBianQiang = null;
        _cvs_xitongwaikang = null;
		base.Dispose();
	}

    public override void Show()
    {
        isShow = true;
        Enable = true;
        // Starts mRoot at a tenth of its size and grows it to full size over 0.4 seconds with an
        // elastic ease.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        var opAni = new CommonUI.Action.ScaleAction();
        opAni.ScaleX = 1.0f;
        opAni.ScaleY = 1.0f;
        opAni.Duration = 0.4f;
        opAni.TransitionsType = (int)CommonUI.Action.TransitionsType.kActionTransitionElasticOut;
        mRoot.AddAction(opAni); 
    }

    public override void Hide()
    {
        isShow = false;
        // Resets the panel's own scale, while the shrink runs on mRoot: down to 0.1 over 0.3
        // seconds.
        this.ScaleX = this.ScaleY = 1f;
        var opAni = new CommonUI.Action.ScaleAction();
        opAni.ScaleX = 0.1f;
        opAni.ScaleY = 0.1f;
        opAni.Duration = 0.3f;
        opAni.TransitionsType = (int)CommonUI.Action.TransitionsType.kActionTransitionBackIn;
        // Closing waits for the animation to end, since HideCallBack calls CloseSelf.
        opAni.ActionFinishCallBack = A =>
        {
            HideCallBack(A);
        };
        mRoot.AddAction(opAni); 
    }

    protected override void HideCallBack(CommonUI.Action.IActionCompment sender)
    {
        CloseSelf();
    }
}
