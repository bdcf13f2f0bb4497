/*
 * Runs a guided tutorial through one shared instance. BeginTutoial attaches a UETutoialRenderLayer
 * under a caller's root, but only when GuidePlayer reports the same UI id. InputTutoialOrder then
 * turns each TutoialData into a target (a named node, a given node or a global rectangle), a touch
 * type that completes the step, and a call that shows an arrow or text box on the layer, adding
 * mask and highlight when both the intercept and mask flags are set. OnHandleTouchEvent is
 * consulted for each touch: a matching touch on the target calls NextStep, which clears all step
 * state and tells the communicate interface the step is done, while other matching touches report
 * an abort. EndTutoial detaches the layer and ends the session.
 */
using System;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Events;
using CommonUI.Editor.UI;

/// <summary>
/// 提供教学系统，需要在提供实现了教学接口的类
/// </summary>
public class UETutoialSystem
{
    public const string CLASSTAG = "UETutoialSystem | ";

    //渲染显示层
    private UETutoialRenderLayer mRenderLayer;

    //与UI打开处的通讯接口，每一局教学开始的时候，需要调用一下该方法
    private ITutoialCommunicateInterface mITCI;
    //判断一局教学是否开始
    private bool mBegin;
    //动态显示新手指引组件的父组件
    private UICompment mTutoialRoot;

    private UICompment targetCompment;     // 目标控件
    private Rectangle2D targetRect;        // 目标矩形
    /// <summary>
    /// Touch type that completes the current step. CleanTutoial resets it to eTouch_Motion, and the
    /// node-target Show methods only replace it with a different type, because eTouch_Motion is
    /// their default argument.
    /// </summary>
    private DisplayStage.TouchType targetType;
    
    //是否拦截，和遮罩层
    bool mInterceptTouchEvent;
    /// <summary>
    /// Used together with mInterceptTouchEvent: the mask and highlight appear only when both are
    /// true.
    /// </summary>
    bool mShowMask;



    //上次触发点中事件的原件
    private DisplayNode     mLastDisplayNode;

    //跳过按钮图片的名字
    private string          mSkipName = "_skip";

    public UETutoialSystem()
    {
    }

	 /// <summary>
	 /// Created lazily by GetInstance and reset to null by Dispose, so the next GetInstance after
	 /// Dispose builds a fresh system with no interface set.
	 /// </summary>
	 private static UETutoialSystem instance = null;

     /// <summary>
     /// 获取击件对象
     /// </summary>
    /// <returns></returns>
    public static UETutoialSystem GetInstance()
    {
        if (instance == null)
        {
            instance = new UETutoialSystem();
        }

        return instance;
    }

    /// <summary>
    /// 设置通讯接口
    /// </summary>
    /// <param name="itci"></param>
    public void SetCommunicateInterface(ITutoialCommunicateInterface itci)
    {
        mITCI = itci;
    }

    /// <summary>
    /// Unlike EndTutoial, this disposes the layer and drops the interface without calling
    /// OnTutoialEnd.
    /// </summary>
    public void Dispose()
    {
        if (mRenderLayer != null)
        {
            mRenderLayer.RemoveFromParent(false);
            mRenderLayer.NewDispose();
            mRenderLayer = null;
        }

        mBegin = false;
        mTutoialRoot = null;

        instance = null;
        mLastDisplayNode = null;

        mITCI = null;
    }

    /// <summary>
    /// 指定在什么UI开始教学
    /// 这里可以指定教学从某个面板开始
    /// 当需要指引的UI正在显示时，先执行BeginTutoial方法，和设计指引步骤
    /// 指引步骤结束时，调用EndTutoial方法
    /// </summary>
    public void BeginTutoial(UICompment node, uint UIID)
    {
        // The layer is created even when the id check below fails, and it is reused across
        // sessions until Dispose.
        if (mRenderLayer == null)
            mRenderLayer = new UETutoialRenderLayer();

        Debuger.Log("current open uuid=" + UIID);
        // Nothing starts unless GuidePlayer's current UI id equals UIID. Otherwise mBegin stays
        // false and OnHandleTouchEvent passes every touch through.
        if (GuidePlayer.getInstance().mCurrentUIID == UIID)
        {
            mBegin = true;
            mTutoialRoot = node;
            // The layer must be attached before orders are input, because GetCompmentByName
            // searches mTutoialRoot and the layer converts points using its own position under
            // this root.
            mTutoialRoot.AddChild(mRenderLayer);
            if (mITCI != null)
            {
                // The interface is told only after mTutoialRoot and the layer are in place, so
                // orders issued from OnTutoialBegin can find their targets.
                mITCI.OnTutoialBegin(UIID);
            }
        }
    }
    
    /// <summary>
    /// 结束一局教学
    /// 需要及时停止的教学，没调用该方法后强制调用该方法清空数据
    /// </summary>
    public void EndTutoial()
    {
        // A null layer means BeginTutoial hasn't run since the last Dispose; in that case the
        // interface is not told OnTutoialEnd.
        if (mRenderLayer == null)
            return;

        CleanTutoial();

        mLastDisplayNode = null;

        mRenderLayer.RemoveFromParent(false);
        // The layer is detached and emptied but kept for the next BeginTutoial.
        mRenderLayer.RemoveAllChildren(false);

        mTutoialRoot = null;
        mBegin = false;

        if (mITCI != null)
        {
            mITCI.OnTutoialEnd();
        }
    }

    /// <summary>
    /// 清理上局数据
    /// 在一个StepFinish时，可以彻底放心的清理上局数据，准备下一局的设置
    /// </summary>
    public void CleanTutoial()
    {
        mInterceptTouchEvent    =   false;
        mShowMask               =   false;
        targetRect              =   null;
        targetCompment          =   null;
        // eTouch_Motion acts as the no-type value: the node-target Show methods treat it as their
        // default and leave targetType unchanged when they are passed it.
        targetType              =   DisplayStage.TouchType.eTouch_Motion;

        if (mRenderLayer != null)
            mRenderLayer.Clean();

        Debuger.Log("UETutoialSystem CleanTutoial...");
    }

    /// <summary>
    /// 向教学系统提供教学命令
    /// </summary>
    public void InputTutoialOrder(List<TutoialData> list)
    {
        // A null or empty list, a null entry, and any type other than eName, eObject and eRect all
        // throw. Entries before a bad one have already been applied.
        if (list == null || list.Count == 0)
        {
            throw new Exception("TutoialOrderList can not be null");
        }
        int count = list.Count;
        TutoialData tmp = null;
        // Entries run in order and share the target fields, so when there are several entries the
        // last one's target, touch type and intercept flag decide when the step ends, while each
        // entry's part is still added to the layer.
        for (int i = 0; i < count; i++)
        {
            tmp = list[i];
            if (tmp == null)
                throw new Exception("TutoialOrder can not be null");

            switch (tmp.mDataType)
            {
                case TutoialData.DataType.eName:
                    ParserAsNameType(tmp);
                    break;
                case TutoialData.DataType.eObject:
                    ParserAsObjectType(tmp);
                    break;
                case TutoialData.DataType.eRect:
                    ParserAsPosistionType(tmp);
                    break;
                default:
                    throw new Exception("TutoialOrder wrong format");
            }
        }
    }

    private void NextStep()
    {
        // State is cleared before OnStepFinish so the interface can input the next order onto a
        // clean step. Until it does, intercept is off and touches pass through.
        CleanTutoial();
        if (mITCI != null)
            mITCI.OnStepFinish();
    }

    /// <summary>
    /// 思索型 [Object]
    /// 提供对象
    /// 提示的文字是一个特殊的显示控件
    /// </summary>
    /// <param name="data"></param>
    private void ParserAsObjectType(TutoialData data)
    {
        // A null node fails here with a message, instead of later inside a Show method.
        if (data.obj == null)
            throw new Exception("data.obj can not be null");

        mInterceptTouchEvent    =   data.interceptTouchEvent;
        mShowMask               =   data.showMask;

        // Non-empty tipsContent selects the text box path; otherwise only the named part is shown.
        if (!string.IsNullOrEmpty(data.tipsContent))
        {
            ShowTutoialTextBox(data.obj, data.tutoialCompmentName, data.tipsContent, data.direction, data.offsetX, data.offsetY, data.touchType);
        }
        else
        {
            ShowTutoialAnimate(data.obj, data.tutoialCompmentName, data.direction, data.offsetX, data.offsetY, data.touchType);
        }

        // The layer mask is set after the Show call, whose highlight check reads the same two
        // flags set above.
        if (mInterceptTouchEvent && mShowMask)
            mRenderLayer.RenderMask(true);
        else
            mRenderLayer.RenderMask(false);
    }

    /// <summary>
    /// 思索型 [Name]
    /// 提供名称
    /// 提示的文字是一个特殊的显示控件
    /// </summary>
    /// <param name="data"></param>
    private void ParserAsNameType(TutoialData data)
    {
        if (string.IsNullOrEmpty(data.targetName))
            throw new Exception("TutoiaSystem : TutoiaData.targetname can not be null");

        mInterceptTouchEvent    =   data.interceptTouchEvent;
        mShowMask               =   data.showMask;

        if (!string.IsNullOrEmpty(data.tipsContent))
        {
            ShowTutoialTextBox(data.targetName, data.tutoialCompmentName, data.tipsContent, data.direction, data.offsetX, data.offsetY, data.touchType);
        }
        else
        {
            ShowTutoialAnimate(data.targetName, data.tutoialCompmentName, data.direction, data.offsetX, data.offsetY, data.touchType);
        }

        if (mInterceptTouchEvent && mShowMask)
            mRenderLayer.RenderMask(true);
        else
            mRenderLayer.RenderMask(false);
    }

    /// <summary>
    /// 思索型 [Posistion]
    /// 提供位置
    /// 提示的文字是一个特殊的显示控件
    /// </summary>
    /// <param name="data"></param>
    private void ParserAsPosistionType(TutoialData data)
    {
        // Rectangle orders set neither mShowMask nor the layer's mask flag, and they never
        // highlight, so the mask stays as CleanTutoial or an earlier entry in the same list left
        // it.
        mInterceptTouchEvent    =   data.interceptTouchEvent;

        if (!string.IsNullOrEmpty(data.tipsContent))
        {
            ShowTutoialTextBox(data.golbalRect, data.tutoialCompmentName, data.tipsContent, data.direction, data.touchType);
        }
        else
        {
            ShowTutoialAnimate(data.golbalRect, data.tutoialCompmentName, data.direction, data.touchType);
        }
    }

    /// <summary>
    /// 由UIManager时间捕获机制调用
    /// 提供判断指定事件是否需要在教学阶段拦截的方法
    /// </summary>
    /// <returns>是否拦截指定事件</returns>
    public bool OnHandleTouchEvent(DisplayNode node, DisplayStage.TouchType type, MFTouch data)
    {
        // Before BeginTutoial succeeds, or after EndTutoial, touches are never intercepted.
        if (!mBegin)
        {
            return false;
        }

        // The skip button always gets its touch, so the tutorial can be left at any step.
        if (node.Name != null && node.Name == mSkipName)
        {
            return false;
        }

        //只要滚动说明任务成功
        if (node is UEScrollPan)
        {
            return false;
        }

        if (targetCompment != null)
        {
            // A hit on the target, or on any node inside it, is never blocked; only a touch of
            // targetType also completes the step.
            if (targetCompment == node || targetCompment.ContainsChild(node))
            {
                if (type == targetType)
                {
                    // The node is remembered so that a later event from the same node, arriving
                    // after the step has advanced, clears this mark instead of reporting an abort.
                    mLastDisplayNode = node;
                    NextStep();
                }

                //如果教学需要指向的UI就是当前的ui，让其透过触摸处理
                return false;
            }
        }
        else if (targetRect != null)
        {
            // The rectangle is tested against the touch's global coordinates, matching the global
            // rectangle given in the order.
            if (targetRect.contains(data.GlobalX, data.GlobalY) && type == targetType)
            {
                mLastDisplayNode = node;
                NextStep();
                return false;
            }
        }

       //在这里要处理其他事件（）
        if (type == targetType || node.Name == "YZB1")
        {
            //判断是否与触发事件的原型相同
            if (mLastDisplayNode == node)
            {
                mLastDisplayNode = null;
            }
            else
            {
                // Any other touch of targetType away from the target, or any touch on a node named
                // YZB1, is reported as an abort, and the interface decides what follows.
                if (mITCI != null)
                    mITCI.OnTutoialAbort(node);
            }
            //进行中断操作
 
        }

        // Off-target touches are blocked only when the current step asked to intercept. After
        // NextStep this flag is false until a new order arrives.
        return mInterceptTouchEvent;
    }

    private DisplayNode GetCompmentByName(string name)
    {
        if (name == null)
            throw new Exception("name Can not be null");

        // Names are looked up only under mTutoialRoot, so BeginTutoial must have succeeded first.
        if (mTutoialRoot == null)
            throw new Exception("need Use BeginTutoial Method Before");

        DisplayNode node = null;
        node = mTutoialRoot.GetUI(name);
        // A missing name is only logged here; the Show callers turn the null into an exception.
        if (node == null)
            Debuger.Log("UETutoialSystem | can not find compment");

        return node;
    }

    public void ShowTutoialAnimate(string targetCompmentName, string animateName, UETutoialRenderLayer.CompmentDirection direction, float offsetX, float offsetY, DisplayStage.TouchType touchType = DisplayStage.TouchType.eTouch_Motion)
    {

        if (touchType != DisplayStage.TouchType.eTouch_Motion)
            targetType = touchType;

        DisplayNode node = GetCompmentByName(targetCompmentName);

        // The as cast leaves targetCompment null for a node that isn't a UICompment, and
        // OnHandleTouchEvent then has no target node for this step.
        targetCompment = node as UICompment;

        if (node == null)
        {
            throw new Exception("Cannot find the  UICompment \"" + targetCompmentName + "\"");
        }

        // Example: a node at (100,40) in its parent with offsets (10,-20) gives (110,20) in the
        // parent's space, which LocalToGlobal turns into a global point for the layer.
        Point2D sp = new Point2D(node.X + offsetX, node.Y + offsetY);

        // node.Parent must be set; a node without a parent fails here.
        Point2D tgp = node.Parent.LocalToGlobal(sp);

        mRenderLayer.RenderTutoialAnimate(tgp, animateName, direction);

        //调用突出控件接口
        if (mInterceptTouchEvent && mShowMask)
        {
            
            // The highlight is the target node itself, redrawn by the layer above the mask.
            mRenderLayer.RenderHightLightObject(node);
        }

    }

    public void ShowTutoialTextBox(string targetCompmentName, string animateName, string content, UETutoialRenderLayer.CompmentDirection direction, float offsetX, float offsetY, DisplayStage.TouchType touchType = DisplayStage.TouchType.eTouch_Motion)
    {

        if (touchType != DisplayStage.TouchType.eTouch_Motion)
            targetType = touchType;

        DisplayNode node = GetCompmentByName(targetCompmentName);

        targetCompment = node as UICompment;

        if (node == null)
        {
            throw new Exception("Cannot find the  UICompment \"" + targetCompmentName + "\"");
        }

        //相对于目标控件的本地坐标加上偏移坐标
        Point2D sp = new Point2D(node.X + offsetX, node.Y + offsetY);
        //转为全局坐标
        Point2D tgp = node.Parent.LocalToGlobal(sp);

        mRenderLayer.RenderTutoialTextBox(tgp, animateName, content, direction);

        if (mInterceptTouchEvent && mShowMask)
        {

            mRenderLayer.RenderHightLightObject(node);
        }
    }

    public void ShowTutoialAnimate(Rectangle2D golbalRect, string name, UETutoialRenderLayer.CompmentDirection direction, DisplayStage.TouchType touchType = DisplayStage.TouchType.eTouch_Motion)
    {
        if (touchType != DisplayStage.TouchType.eTouch_Motion)
            targetType = touchType;

        // targetType takes touchType as given, including eTouch_Motion.
        targetType = touchType;
        // Setting targetRect makes OnHandleTouchEvent match on position, but only while
        // targetCompment is null, which is how CleanTutoial leaves it.
        targetRect = golbalRect;


        // The arrow or text is placed at the rectangle's x and y values.
        Point2D tgp = new Point2D(golbalRect.x, golbalRect.y);
        mRenderLayer.RenderTutoialAnimate(tgp, name, direction);


    }

    public void ShowTutoialTextBox(Rectangle2D golbalRect, string name, string content, UETutoialRenderLayer.CompmentDirection direction, DisplayStage.TouchType touchType = DisplayStage.TouchType.eTouch_Motion)
    {
        if (touchType != DisplayStage.TouchType.eTouch_Motion)
            targetType = touchType;

        targetType = touchType;
        targetRect = golbalRect;


        Point2D tgp = new Point2D(golbalRect.x, golbalRect.y);

        mRenderLayer.RenderTutoialTextBox(tgp, name, content, direction);
    }

    public void ShowTutoialAnimate(DisplayNode node, string animateName, UETutoialRenderLayer.CompmentDirection direction, float offsetX, float offsetY, DisplayStage.TouchType touchType = DisplayStage.TouchType.eTouch_Motion)
    {
        if (touchType != DisplayStage.TouchType.eTouch_Motion)
            targetType = touchType;

        // Callers must pass a non-null node; ParserAsObjectType checks this before calling.
        targetCompment = node as UICompment;

        Point2D sp = new Point2D(node.X + offsetX, node.Y + offsetY);

        Point2D tgp = node.Parent.LocalToGlobal(sp);

        mRenderLayer.RenderTutoialAnimate(tgp, animateName, direction);

        //调用突出控件接口
        if (mInterceptTouchEvent && mShowMask)
        {
            
            mRenderLayer.RenderHightLightObject(node);
        }
    }

    /// <summary>
    /// This overload sets targetCompment, so a step with text and an object target has a node for
    /// touches to hit.
    /// </summary>
    public void ShowTutoialTextBox(DisplayNode node, string animateName, string content, UETutoialRenderLayer.CompmentDirection direction, float offsetX, float offsetY, DisplayStage.TouchType touchType = DisplayStage.TouchType.eTouch_Motion)
    {
        if (touchType != DisplayStage.TouchType.eTouch_Motion)
            targetType = touchType;

        targetCompment = node as UICompment;

        Point2D sp = new Point2D(node.X + offsetX, node.Y + offsetY);

        Point2D tgp = node.Parent.LocalToGlobal(sp);

        mRenderLayer.RenderTutoialTextBox(tgp, animateName, content, direction);

        if (mInterceptTouchEvent && mShowMask)
        {
           
            mRenderLayer.RenderHightLightObject(node);
        }
    }



    /// <summary>
    /// 教学数据
    /// 这里可以通过三中方式提供指引
    /// 1. targetName  将指引的对象名
    /// 2. touchType  指定触摸类型
    /// 3. tutorialCompmentName  指引动画名
    /// 4. direction  动画方向
    /// 5. offsetX    指引的偏移坐标
    /// 6. offsetY
    /// 7. 教学是否拦截触摸事件
    /// 8. 是否渲染背景
    /// 
    /// 或者
    /// 
    /// 1. golbal 全局矩形坐标
    /// 2. 动画
    /// </summary>
    public class TutoialData
    {

        //string类型的名字的目标，适用于编辑好的ui组件
        public string targetName;
        //指引的动画的名字
        public string tutoialCompmentName;
        //指引动画的方向
        public UETutoialRenderLayer.CompmentDirection direction;
        //x偏移属性
        public float offsetX;
        //y偏移属性
        public float offsetY;

        //指引的文本
        public string tipsContent;
        //教学监测的触摸类型
        public DisplayStage.TouchType touchType;

        //矩形来表示目标位置
        public Rectangle2D golbalRect;
        //object类型目标，比如list中的cell
        public DisplayNode obj;
        /// <summary>
        /// Both default to true, so an order that leaves them unset blocks off-target touches and,
        /// for name and object targets, shows the mask and highlight.
        /// </summary>
        public bool interceptTouchEvent = true;
        public bool showMask = true;

        /// <summary>
        /// Picks which target field InputTutoialOrder reads: targetName for eName, obj for eObject,
        /// and golbalRect for eRect.
        /// </summary>
        public DataType mDataType;

        /// <summary>
        /// Only the object references are dropped; the strings and flags keep their values.
        /// </summary>
        public void Dispose()
        {
            golbalRect = null;
            obj = null;
        }

        public enum DataType
        {
            eName,
            eRect,
            eObject,
            /// <summary>
            /// eText has no case in InputTutoialOrder and makes it throw.
            /// </summary>
            eText
        }
    }

    /// <summary>
    /// 与教学系统通讯的接口
    /// 需要进行教学的UI来实现
    /// </summary>
    public interface ITutoialCommunicateInterface
    {
        /// <summary>
        /// 教学系统开启时，UI来实现
        /// 来构造他的教学脚本
        /// </summary>
        void OnTutoialBegin(uint UIID);

        /// <summary>
        /// 教学系统结束时，调用
        /// 如果教学协议没有走完，强制调用
        /// </summary>
        void OnTutoialEnd();

        /// <summary>
        /// 一个教学步骤结束时，被调用
        /// 如果是最后一步，请（调用EndTutoial方法，让教学系统释放教学资源）
        /// </summary>
        void OnStepFinish();

        /// <summary>
        /// 上次的指引取消时，触发的事件
        /// </summary>
        void OnTutoialAbort(DisplayNode node);

    }
}
