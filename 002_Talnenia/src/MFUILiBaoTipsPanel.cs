using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Editor;
using TALMERA;

/// <summary>
/// 通用的礼包使用提示面板
/// </summary>
public class MFUILiBaoTipsPanel : MaskLayerUI
{
    /// <summary>
    /// 根节点
    /// </summary>
    private UERoot mRoot;
    /// <summary>
    /// 类别信息
    /// </summary>
    private UELabel mLblLeiBieXinXi;
    /// <summary>
    /// 条件
    /// </summary>
    private UELabel mLblTiaoJian;
    /// <summary>
    /// 道具名称
    /// </summary>
    private UELabel mLblDaoJuMingCheng;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private UETextButton mBtnGuanBi;
    /// <summary>
    /// 说明信息
    /// </summary>
    private UETextBox mTbShuoMingXinXi;
    /// <summary>
    /// 道具图片
    /// </summary>
    private UECanvas mCanDaoJuTuPian;
    /// <summary>
    /// 道具属性
    /// </summary>
    private UECanvas mCanDaoJuShuXing;
    /// <summary>
    /// 成功获取所有的ui组件
    /// </summary>
    private bool mBFindCompment;
    /// <summary>
    /// 当前道具节点
    /// </summary>
    private MFItemNew mItem;

    /// <summary>
    /// 类别信息
    /// </summary>
    private string LEIBIEXINXINAME = "leibiexinxi";
    /// <summary>
    /// 条件信息
    /// </summary>
    private string LBLTIAOJIANNAME = "tiaojian";
    /// <summary>
    /// 道具名称
    /// </summary>
    private string LBLDAOJUMINGCHENGNAME = "daojumingcheng";
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private string BTNGUANBINAME = "guanbi";
    /// <summary>
    /// 说明信息
    /// </summary>
    private string TBSHUOMINGXINXINAME = "shuomingxinxi";
    /// <summary>
    /// 道具图片
    /// </summary>
    private string CANDAOJUTUPIANNAME = "daojutupian";
    /// <summary>
    /// 道具属性
    /// </summary>
    private string CANDAOJUSHUXINGNAME = "daojushuxing";

    /// <summary>
    /// 构造函数
    /// </summary>
    public MFUILiBaoTipsPanel()
    {
        LoadFile();
    }

    /// <summary>
    /// 加载UI界面
    /// </summary>
    private void LoadFile()
    {
        // The root is centred on screen; InitUI offsets the attribute canvas by half its size so
        // it is centred on this point.
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_libao.gui.xml") as UERoot;
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
        AddChild(mRoot);
    }
    /// <summary>
    /// 获取组件
    /// </summary>
    protected void FindCompment()
    {
        mLblLeiBieXinXi = mRoot.GetUI(LEIBIEXINXINAME) as UELabel;
        mLblTiaoJian = mRoot.GetUI(LBLTIAOJIANNAME) as UELabel;
        mLblDaoJuMingCheng = mRoot.GetUI(LBLDAOJUMINGCHENGNAME) as UELabel;
        mBtnGuanBi = mRoot.GetUI(BTNGUANBINAME) as UETextButton;
        mTbShuoMingXinXi = mRoot.GetUI(TBSHUOMINGXINXINAME) as UETextBox;
        mCanDaoJuTuPian = mRoot.GetUI(CANDAOJUTUPIANNAME) as UECanvas;
        mCanDaoJuShuXing = mRoot.GetUI(CANDAOJUSHUXINGNAME) as UECanvas;
        mBFindCompment = true;
    }
    /// <summary>
    /// desc fills the condition label. The item shown is always the current goods item of the FB
    /// system, not one passed in by the caller.
    /// </summary>
    public void InitUI(string desc)
    {
        // Components are looked up once and cached, so repeated calls reuse the same references.
        if (!mBFindCompment)
        {
            FindCompment();
        }
        mBtnGuanBi.OnTouchClick = OnClick_Close;
        // Runs on every call, but it only recomputes the same centring offset.
        mCanDaoJuShuXing.X = -mCanDaoJuShuXing.Width * 0.5f;
        mCanDaoJuShuXing.Y = -mCanDaoJuShuXing.Height * 0.5f;
        FillData(GameSystem.GetInstance().GetFBSystem().CurrentGoodItemBase, desc);
        Show();
    }

    private void OnClick_Close(DisplayNode sender)
    {
        Hide();
    }
    /// <summary>
    /// 释放资源
    /// </summary>
    public override void Dispose()
    {
        // UnInit must run before the root is released because it reads mBtnGuanBi.
        UnInit();
        base.Dispose();
        mRoot = null;
    }
    /// <summary>
    /// 反初始化
    /// </summary>
    public void UnInit()
    {
        // The click handler is detached before the reference is dropped.
        if (mBtnGuanBi != null)
            mBtnGuanBi.OnTouchClick = null;
        mLblLeiBieXinXi = null;
        mLblTiaoJian = null;
        mLblDaoJuMingCheng = null;
        mBtnGuanBi = null;
        mTbShuoMingXinXi = null;
        mCanDaoJuShuXing = null;
        mCanDaoJuTuPian = null;
    }
    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="delatTime"></param>
    protected override void Update(float delatTime)
    {
    }
    /// <summary>
    /// 填数据
    /// </summary>
    /// <param name="goodItem"></param>
    public void FillData(GoodItemBase goodItem, string desc)
    {
        mLblLeiBieXinXi.Text = TextConstant.ItemPTypeToString(goodItem.ptype);
        mLblDaoJuMingCheng.Text = goodItem.name;
        mTbShuoMingXinXi.Text = goodItem.desc;
        // Each call replaces the item node on the picture canvas.
        if (mItem != null)
            mItem.RemoveFromParent(true);
        MFItemNew item = new MFItemNew(goodItem);
        mItem = item;
        mCanDaoJuTuPian.AddChild(item);
        mLblTiaoJian.Text = desc;
    }
    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = 0.2f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.TT_QuinticEaseIn;
        mRoot.AddAction(action);
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.TT_QuinticEaseIn;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }
    /// <summary>
    /// 隐藏结束回调
    /// </summary>
    /// <param name="sender"></param>
    protected override void HideCallBack(IActionCompment sender)
    {
        // Only detaches the panel from its parent without closing it, so it can be reused.
        RemoveFromParent(false);
    }


}
