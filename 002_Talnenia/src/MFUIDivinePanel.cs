/*
 * Builds a popup divination screen from a GUI XML layout and centres it on the stage. It keeps the
 * currency labels, per-draw cost icons and free-draw or cooldown indicators in step with the
 * DivineSystem. The constructor loads the layout and runs Init, which finds the widgets once,
 * subscribes to currency and divine events, fills in the cost icons and asks for divine info.
 * HandlerDivineInfo, HandlerDoDivine and HandleOnUpdateCD write free-use counts and cooldown
 * deadlines into shared fields, and Update counts those deadlines down each frame. Button clicks
 * open child panels, Hide plays a shrink animation before closing, and UnInit detaches what Init
 * and FindCompment attached.
 */
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using CommonLang;
using UnityEngine;

public class MFUIDivinePanel : MaskScreenUI
{
  private const string cRoothPathName = "/ui_edit/xml/zhanbu/UI_zhanbu.gui.xml";
  /// <summary>
  /// Root of the loaded layout; every widget lookup, centring step and show/hide scale animation
  /// goes through it.
  /// </summary>
  private UERoot mRoot;
  private UEImageBox mBichuImg;
  private UELabel diamond;
  private UELabel bddiamond;
  private UELabel money;
  private UETextBoxHtml g1FreeTimes;
  private RichTextHtml g1FreeRthText;
  private UETextBoxHtml d1FreeTimes;
  private RichTextHtml d1FreeRthText;
  private UELabel g1FreeText;
  private UEImageBox g1FreeTips;
  private UELabel d1FreeText;
  private UEImageBox d1FreeTips;
  private UEImageBox g1Image;
  private UEImageBox g10Image;
  private UEImageBox d1Image;
  private UEImageBox d10Image;
  private UELabel g1NumText;
  private UELabel g10NumText;
  private UELabel d1NumText;
  private UELabel d10NumText;
  private UECanvas glCanvas;
  private UECanvas d1Canvas;
  private UETextButton mHelpButton;
  private DivineSystem mDivineSystem;
  private bool mHasFindCompment;
  /// <summary>
  /// Time at which the coin single-draw cooldown ends, in whole seconds of
  /// Time.realtimeSinceStartup; Update sets it to -1 once it has expired so the expiry branch runs
  /// only once.
  /// </summary>
  private long g1SurplusTime;
  /// <summary>
  /// Same deadline as g1SurplusTime, but for the diamond single draw, with the same -1 convention
  /// after expiry.
  /// </summary>
  private long d1SurplusTime;
  /// <summary>
  /// Total free coin draws, read from DivineSystem in InitIcon; haveFreeTime is this minus the
  /// count the server reports as used.
  /// </summary>
  private int drawoffFreeTimes;
  private int haveFreeTime;
  /// <summary>
  /// The value 1 means the coin single draw is currently free; ShowTime compares against exactly 1.
  /// </summary>
  private byte g1FreeStatus;
  private long g1CDTime;
  private byte d1FreeStaus;
  private long d1CDTime;
  /// <summary>
  /// Format string with one placeholder, filled with "remaining/total" in ShowFreeCount.
  /// </summary>
  private string freeCountDesc = string.Empty;

  public MFUIDivinePanel()
  {
    this.LoadFile();
  }

  private void LoadFile()
  {
    this.mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanbu/UI_zhanbu.gui.xml") as UERoot;
    this.AddChild((DisplayNode) this.mRoot);
    // Bounds cover the whole stage and the root origin is moved to its centre; the main canvas is
    // then shifted back by half its size so its centre sits on that origin. For example, an
    // 800x480 canvas gets X = -400 and Y = -240.
    this.Bounds = new Rectangle2D(0.0f, 0.0f, (float) MFUISystem.UIStage.SCREEN_WIDTH, (float) MFUISystem.UIStage.SCREEN_HEIGHT);
    this.mRoot.TouchPassHere = true;
    this.mRoot.X = this.Bounds.width * 0.5f;
    this.mRoot.Y = this.Bounds.height * 0.5f;
    UECanvas uiCompment = this.mRoot.GetUI("Cvs_zhanbu") as UECanvas;
    uiCompment.X = (float) (-(double) uiCompment.Width * 0.5);
    uiCompment.Y = (float) (-(double) uiCompment.Height * 0.5);
    // Init runs only after mRoot exists, because FindCompment looks up every widget through it.
    this.Init();
  }

  public override bool IsDynamicUI()
  {
    return true;
  }

  public override bool IsFullScreen()
  {
    return false;
  }

  protected override void BeginTutoial()
  {
  }

  private void addMoneyChange()
  {
    // Fills the labels right away so they show current balances before any currency notification
    // arrives.
    this.HandleChangeMoney();
    GameSystem.GetGameSystem<CharacterSystem>().OnCurrencyNotify += new CharacterSystem.HandleCurrencyNotify(this.HandleChangeMoney);
  }

  private void InitIcon()
  {
    // Each cost map is read the same way: entry 0 goes to the item lookup for the mini icon, and
    // entry 1 is shown as the quantity. InitIcon needs mDivineSystem, so it must run after Init
    // assigns it.
    this.drawoffFreeTimes = this.mDivineSystem.GetDrawoffFreeTimes();
    Image g1Icon = MFUICommon.CreateImage(ItemManager.getInstance.getItem(this.mDivineSystem.drawoffCoinCostMap[0]).getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
    // The source rectangle covers the whole icon image, so the full icon is drawn, centred by the
    // layout style.
    Rectangle2D g1Rect = new Rectangle2D(0.0f, 0.0f, (float) g1Icon.Width, (float) g1Icon.Height);
    this.g1Image.Layout.Style = UILayoutStyle.Style.CENTER;
    this.g1Image.SetImage(g1Icon, g1Rect);
    this.g1NumText.Text = this.mDivineSystem.drawoffCoinCostMap[1].ToString();
    Image g10Icon = MFUICommon.CreateImage(ItemManager.getInstance.getItem(this.mDivineSystem.drawoffCoinCostTenMap[0]).getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
    Rectangle2D g10Rect = new Rectangle2D(0.0f, 0.0f, (float) g10Icon.Width, (float) g10Icon.Height);
    this.g10Image.Layout.Style = UILayoutStyle.Style.CENTER;
    this.g10Image.SetImage(g10Icon, g10Rect);
    this.g10NumText.Text = this.mDivineSystem.drawoffCoinCostTenMap[1].ToString();
    Image d1Icon = MFUICommon.CreateImage(ItemManager.getInstance.getItem(this.mDivineSystem.drawoffDiamondCostMap[0]).getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
    Rectangle2D d1Rect = new Rectangle2D(0.0f, 0.0f, (float) d1Icon.Width, (float) d1Icon.Height);
    this.d1Image.Layout.Style = UILayoutStyle.Style.CENTER;
    this.d1Image.SetImage(d1Icon, d1Rect);
    this.d1NumText.Text = this.mDivineSystem.drawoffDiamondCostMap[1].ToString();
    Image d10Icon = MFUICommon.CreateImage(ItemManager.getInstance.getItem(this.mDivineSystem.drawoffDiamondCostTenMap[0]).getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
    Rectangle2D d10Rect = new Rectangle2D(0.0f, 0.0f, (float) d10Icon.Width, (float) d10Icon.Height);
    this.d10Image.Layout.Style = UILayoutStyle.Style.CENTER;
    this.d10Image.SetImage(d10Icon, d10Rect);
    this.d10NumText.Text = this.mDivineSystem.drawoffDiamondCostTenMap[1].ToString();
  }

  public override void Init()
  {
    // The mHasFindCompment flag makes repeated Init calls reuse the widgets found the first time.
    if (!this.mHasFindCompment)
      this.FindCompment();
    this.mDivineSystem = GameSystem.GetGameSystem<DivineSystem>();
    this.addMoneyChange();
    this.InitIcon();
    this.freeCountDesc = this.mDivineSystem.countDesc;
    // OnDivineInfoEnter and OnUpdateCD are assigned, which replaces any earlier handler, while
    // OnDoDivine is added with +=. UnInit mirrors this by setting the first two to null and
    // removing the third.
    this.mDivineSystem.OnDivineInfoEnter = new DivineSystem.DivineEnterEventHandler(this.HandlerDivineInfo);
    this.mDivineSystem.OnUpdateCD = new DivineSystem.DoDivineUpdateCDNotify(this.HandleOnUpdateCD);
    this.mDivineSystem.OnDoDivine += new DivineSystem.DoDivineEventHandler(this.HandlerDoDivine);
    // The request is sent last, so the handlers above are already attached when the response
    // arrives.
    this.mDivineSystem.RequestDivineInfo();
  }

  public void HandlerDivineInfo(DivineInfoResponse response)
  {
    // For example, 5 free draws with 2 used gives haveFreeTime 3, which ShowFreeCount shows as
    // "3/5".
    this.haveFreeTime = this.drawoffFreeTimes - response.g1UseFreeTime;
    this.g1FreeStatus = response.g1FreeStatus;
    this.g1CDTime = response.g1CDTime;
    this.d1FreeStaus = response.d1FreeStaus;
    this.d1CDTime = response.d1CDTime;
    // Turns a relative cooldown into an absolute deadline. At realtimeSinceStartup 120.7 with a
    // 300-second cooldown, 120 + 300 gives 420. A zero or negative cooldown leaves the previous
    // deadline unchanged.
    if (this.g1CDTime > 0L)
    {
      this.g1SurplusTime = (long) Time.realtimeSinceStartup;
      this.g1SurplusTime += this.g1CDTime;
    }
    if (this.d1CDTime > 0L)
    {
      this.d1SurplusTime = (long) Time.realtimeSinceStartup;
      this.d1SurplusTime += this.d1CDTime;
    }
    // The bichu image follows the flag in the response; HandlerDoDivine hides it again after a
    // type-4 draw.
    if (response.isShowFirstDiamon())
      this.mBichuImg.Visible = true;
    else
      this.mBichuImg.Visible = false;
    this.ShowTime();
    // Calls the base tutorial start directly, skipping this class's empty override, once the info
    // has been applied.
    base.BeginTutoial();
  }

  private void ShowFreeCount()
  {
    // With free draws left, the count text and free prompt are shown and the coin price canvas is
    // hidden; with none left, the opposite.
    if (this.haveFreeTime > 0)
    {
      this.g1FreeTimes.Visible = true;
      string txt = this.haveFreeTime.ToString() + "/" + (object) this.drawoffFreeTimes;
      string desc = string.Format(this.freeCountDesc, (object) txt);
      this.g1FreeRthText.SetHtmlRichText(desc, string.Empty, string.Empty, string.Empty, false);
      this.g1FreeText.Visible = true;
      this.g1FreeTips.Visible = true;
      this.glCanvas.Visible = false;
    }
    else
    {
      this.g1FreeTimes.Visible = false;
      this.g1FreeText.Visible = false;
      this.g1FreeTips.Visible = false;
      this.glCanvas.Visible = true;
    }
  }

  private void ShowTime()
  {
    this.ShowFreeCount();
    // SetGlFreeVisible runs after ShowFreeCount and sets the same three coin widgets, so
    // g1FreeStatus wins when it and the remaining count disagree.
    this.SetGlFreeVisible(1 == (int) this.g1FreeStatus);
    this.SetDlFreeVisible(1 == (int) this.d1FreeStaus);
  }

  public override uint GetID()
  {
    return MFUIConstant.UI_ID_DivinePanel;
  }

  private void SetGlFreeVisible(bool visible)
  {
    if (visible)
    {
      this.g1FreeText.Visible = true;
      this.g1FreeTips.Visible = true;
      this.glCanvas.Visible = false;
    }
    else
    {
      this.g1FreeText.Visible = false;
      this.g1FreeTips.Visible = false;
      this.glCanvas.Visible = true;
    }
  }

  public void HandlerDoDivine(DivineResponse response)
  {
    // Type 1 refreshes the remaining coin free count, type 4 hides the bichu image, and any other
    // type is ignored.
    if (response.mDivineType == 1)
    {
      this.haveFreeTime = this.drawoffFreeTimes - response.useFreeTimes;
      this.ShowFreeCount();
    }
    else
    {
      if (response.mDivineType != 4)
        return;
      this.mBichuImg.Visible = false;
    }
  }

  public void HandleOnUpdateCD(DivineCDTimeNotify response)
  {
    // Type 1 restarts the coin countdown and type 2 the diamond one; any other type is ignored.
    // Each shows its price canvas, and Update takes over the countdown display from the next
    // frame.
    if (response.mCDtype == 1)
    {
      this.g1SurplusTime = (int) Time.realtimeSinceStartup;
      this.g1SurplusTime += response.mCDTime;
      this.glCanvas.Visible = true;
    }
    else
    {
      if (response.mCDtype != 2)
        return;
      this.d1SurplusTime = (int) Time.realtimeSinceStartup;
      this.d1SurplusTime += response.mCDTime;
      this.d1Canvas.Visible = true;
    }
  }

  private string FormatTimes(long seconds)
  {
    // Formats the seconds as hh:mm:ss through CUtils and places the result in the DivineSystem's
    // timesDesc template.
    return string.Format(this.mDivineSystem.timesDesc, (object) CUtils.FormatTime((int) seconds, "hh:mm:ss"));
  }

  protected override void Update(float delatTime)
  {
    // The remaining time is truncated to whole seconds. With a deadline of 420 and a time of
    // 419.4, 0.6 becomes 0, so the expiry branch runs. A deadline of -1 or 0 makes neither branch
    // run.
    long g1Remaining = (long) (this.g1SurplusTime - Time.realtimeSinceStartup);
    if (g1Remaining <= 0L && this.g1SurplusTime > 0L)
    {
      this.g1SurplusTime = -1L;
      this.g1FreeTimes.Visible = false;
      // On expiry, control goes back to the free-count display, which decides again between the
      // free prompt and the price canvas.
      this.ShowFreeCount();
    }
    else if (g1Remaining > 0L)
    {
      // Redrawn every frame while the countdown runs; the coin free prompt stays hidden and the
      // price canvas visible.
      string desc = this.FormatTimes(g1Remaining);
      this.g1FreeRthText.SetHtmlRichText(desc, string.Empty, string.Empty, string.Empty, false);
      this.g1FreeTimes.Visible = true;
      this.g1FreeText.Visible = false;
      this.g1FreeTips.Visible = false;
      this.glCanvas.Visible = true;
    }
    long d1Remaining = (long) (this.d1SurplusTime - Time.realtimeSinceStartup);
    // The diamond countdown uses the same three states, but expiry switches straight to the free
    // prompt and hides the help button instead of going through a count.
    if (d1Remaining <= 0L && this.d1SurplusTime > 0L)
    {
      this.d1SurplusTime = -1L;
      this.d1FreeTimes.Visible = false;
      this.mHelpButton.Visible = false;
      this.d1FreeText.Visible = true;
      this.d1FreeTips.Visible = true;
      this.d1Canvas.Visible = false;
    }
    else
    {
      // Returning here ends Update; nothing follows the diamond block.
      if (d1Remaining <= 0L)
        return;
      this.d1FreeTimes.Visible = true;
      string desc = this.FormatTimes(d1Remaining);
      this.d1FreeRthText.SetHtmlRichText(desc, string.Empty, string.Empty, string.Empty, false);
      this.mHelpButton.Visible = true;
      this.d1FreeText.Visible = false;
      this.d1FreeTips.Visible = false;
      this.d1Canvas.Visible = true;
    }
  }

  /// <summary>
  /// Besides the prompt and price canvas, this also toggles the help button, which shows only when
  /// the diamond draw is not free.
  /// </summary>
  private void SetDlFreeVisible(bool visible)
  {
    if (visible)
    {
      this.d1FreeText.Visible = true;
      this.d1FreeTips.Visible = true;
      this.d1Canvas.Visible = false;
      this.mHelpButton.Visible = false;
    }
    else
    {
      this.d1FreeText.Visible = false;
      this.d1FreeTips.Visible = false;
      this.d1Canvas.Visible = true;
      this.mHelpButton.Visible = true;
    }
  }

  protected override void FindCompment()
  {
    // Widgets are found by name and cast; the prompts and price canvases start hidden until divine
    // info arrives.
    this.money = this.mRoot.GetUI("lab_JB") as UELabel;
    this.diamond = this.mRoot.GetUI("lab_ZS") as UELabel;
    this.bddiamond = this.mRoot.GetUI("lab_BZ") as UELabel;
    this.mBichuImg = this.mRoot.GetUI("Img_bichu") as UEImageBox;
    this.mBichuImg.Visible = false;
    this.g1FreeTimes = this.mRoot.GetUI("Txt_freeg1") as UETextBoxHtml;
    this.g1FreeRthText = new RichTextHtml((UITextBoxHtml) this.g1FreeTimes);
    this.g1FreeText = this.mRoot.GetUI("Txt_freeg2") as UELabel;
    this.g1FreeText.Visible = false;
    this.g1FreeTips = this.mRoot.GetUI("Img_tixing1") as UEImageBox;
    this.g1FreeTips.Visible = false;
    this.d1FreeTimes = this.mRoot.GetUI("Txt_freed1") as UETextBoxHtml;
    this.d1FreeRthText = new RichTextHtml((UITextBoxHtml) this.d1FreeTimes);
    this.d1FreeText = this.mRoot.GetUI("Txt_freed2") as UELabel;
    this.d1FreeText.Visible = false;
    this.d1FreeTips = this.mRoot.GetUI("Img_tixing2") as UEImageBox;
    this.d1FreeTips.Visible = false;
    this.glCanvas = this.mRoot.GetUI("Cvs_priceg1") as UECanvas;
    this.glCanvas.Visible = false;
    this.d1Canvas = this.mRoot.GetUI("Cvs_priced1") as UECanvas;
    this.d1Canvas.Visible = false;
    this.g1NumText = this.mRoot.GetUI("Txt_numg1") as UELabel;
    this.g1Image = this.mRoot.GetUI("Img_icong1") as UEImageBox;
    this.g10NumText = this.mRoot.GetUI("Txt_numg10") as UELabel;
    this.g10Image = this.mRoot.GetUI("Img_icong10") as UEImageBox;
    this.d1NumText = this.mRoot.GetUI("Txt_numd1") as UELabel;
    this.d1Image = this.mRoot.GetUI("Img_icond1") as UEImageBox;
    this.d10NumText = this.mRoot.GetUI("Txt_numd10") as UELabel;
    this.d10Image = this.mRoot.GetUI("Img_icond10") as UEImageBox;
    // These are the same buttons whose click handlers UnInit sets back to null.
    this.mRoot.GetUI("Btn_close").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClick_Close);
    this.mRoot.GetUI("Btn_g1").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClick_Coin);
    this.mRoot.GetUI("Btn_g10").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClick_CoinTen);
    this.mRoot.GetUI("Btn_d1").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClick_Diamond);
    this.mRoot.GetUI("Btn_d10").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClick_DiamondTen);
    this.mRoot.GetUI("Btn_greward").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClick_CoinPrizeLibrary);
    this.mRoot.GetUI("Btn_dreward").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClick_DiamondPrizeLibrary);
    this.mHelpButton = this.mRoot.GetUI("Btn_help") as UETextButton;
    this.mHelpButton.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClick_Help);
    this.mHasFindCompment = true;
  }

  private void OnClick_Coin(DisplayNode sender)
  {
    // The coin single draw passes the current visibility of the free prompt as the second
    // argument; the other draw buttons always pass false.
    bool visible = this.g1FreeText.Visible;
    MFUIDivineResult mfuiDivineResult = new MFUIDivineResult(kDivineType.kDivineCoin, visible);
    this.AddChild((DisplayNode) mfuiDivineResult);
  }

  private void OnClick_CoinTen(DisplayNode sender)
  {
    MFUIDivineResult mfuiDivineResult = new MFUIDivineResult(kDivineType.kDivineCoinTen, false);
    this.AddChild((DisplayNode) mfuiDivineResult);
  }

  private void OnClick_Diamond(DisplayNode sender)
  {
    MFUIDivineResult mfuiDivineResult = new MFUIDivineResult(kDivineType.kDivineDiamond, false);
    this.AddChild((DisplayNode) mfuiDivineResult);
  }

  private void OnClick_DiamondTen(DisplayNode sender)
  {
    MFUIDivineResult mfuiDivineResult = new MFUIDivineResult(kDivineType.kDivineDiamondTen, false);
    this.AddChild((DisplayNode) mfuiDivineResult);
  }

  private void OnClick_CoinPrizeLibrary(DisplayNode sender)
  {
    // Opens the reward pool child panel for the coin pool; the diamond button below does the same
    // with kDivineD.
    MFUIDivineRewardPool mfuiDivineRewardPool = new MFUIDivineRewardPool(kDivineType.kDivineG);
    this.AddChild((DisplayNode) mfuiDivineRewardPool);
  }

  private void OnClick_DiamondPrizeLibrary(DisplayNode sender)
  {
    MFUIDivineRewardPool mfuiDivineRewardPool = new MFUIDivineRewardPool(kDivineType.kDivineD);
    this.AddChild((DisplayNode) mfuiDivineRewardPool);
  }

  private void OnClick_Close(DisplayNode sender)
  {
    // Closing goes through the animated Hide, not straight to CloseSelf.
    this.Hide();
  }

  private void OnClick_Help(DisplayNode sender)
  {
    MFUIDivineInviteFriend divineInviteFriend = new MFUIDivineInviteFriend();
    this.AddChild((DisplayNode) divineInviteFriend);
  }

  private void OnClickRecharge(DisplayNode sender)
  {
    MFUIMgr.OpenUIPanel(671350783U);
  }

  protected override void CloseSelf()
  {
    // Asks the panel manager to close this panel by the ID returned from GetID.
    MFUIMgr.CloseUIPanel(this.GetID());
  }

  private void HandleChangeMoney()
  {
    // Each balance is read from RoleDataManager by currency code and formatted with
    // NumberToString.
    this.diamond.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND));
    this.bddiamond.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND));
    this.money.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));
  }

  public override void Hide()
  {
    // Input is disabled first, so taps during the 0.3-second shrink from scale 1 to 0.1 are not
    // handled. The panel closes only when the action finishes and calls HideCallBack.
    this.Enable = false;
    this.mRoot.ScaleX = this.mRoot.ScaleY = 1f;
    ScaleAction scaleAction = new ScaleAction();
    scaleAction.ScaleX = 0.1f;
    scaleAction.ScaleY = 0.1f;
    scaleAction.Duration = 0.3f;
    scaleAction.TransitionsType = 5;
    scaleAction.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.HideCallBack);
    this.mRoot.AddAction((IAction) scaleAction);
  }

  protected override void HideCallBack(IActionCompment sender)
  {
    this.CloseSelf();
  }

  public override void Show()
  {
    // Starts at scale 0.1 and grows to 1 over showDuration, then calls ShowCallBack.
    this.Enable = true;
    this.mRoot.ScaleX = this.mRoot.ScaleY = 0.1f;
    ScaleAction scaleAction = new ScaleAction();
    scaleAction.ScaleX = 1f;
    scaleAction.ScaleY = 1f;
    scaleAction.Duration = this.showDuration;
    scaleAction.TransitionsType = 6;
    scaleAction.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.ShowCallBack);
    this.mRoot.AddAction((IAction) scaleAction);
  }

  public override void Dispose()
  {
    // Handlers are detached before base.Dispose runs.
    this.UnInit();
    base.Dispose();
  }

  public override void UnInit()
  {
    // Removing a newly built delegate works because C# delegate removal matches on target and
    // method, not on the delegate instance.
    GameSystem.GetGameSystem<CharacterSystem>().OnCurrencyNotify -= new CharacterSystem.HandleCurrencyNotify(this.HandleChangeMoney);
    this.mDivineSystem.OnDivineInfoEnter = (DivineSystem.DivineEnterEventHandler) null;
    this.mDivineSystem.OnUpdateCD = (DivineSystem.DoDivineUpdateCDNotify) null;
    this.mDivineSystem.OnDoDivine -= new DivineSystem.DoDivineEventHandler(this.HandlerDoDivine);
    this.mRoot.GetUI("Btn_close").OnTouchClick = (DisplayNode.TouchClickEventHandler) null;
    this.mRoot.GetUI("Btn_g1").OnTouchClick = (DisplayNode.TouchClickEventHandler) null;
    this.mRoot.GetUI("Btn_g10").OnTouchClick = (DisplayNode.TouchClickEventHandler) null;
    this.mRoot.GetUI("Btn_d1").OnTouchClick = (DisplayNode.TouchClickEventHandler) null;
    this.mRoot.GetUI("Btn_d10").OnTouchClick = (DisplayNode.TouchClickEventHandler) null;
    this.mRoot.GetUI("Btn_greward").OnTouchClick = (DisplayNode.TouchClickEventHandler) null;
    this.mRoot.GetUI("Btn_dreward").OnTouchClick = (DisplayNode.TouchClickEventHandler) null;
    this.mHelpButton.OnTouchClick = (DisplayNode.TouchClickEventHandler) null;
  }
}
