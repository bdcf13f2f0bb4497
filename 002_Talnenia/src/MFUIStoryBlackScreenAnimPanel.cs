/*
 * Plays the story's black-screen transition, in which two black image slots slide between start
 * points and end points. When the slide finishes, the waiting story action is marked complete.
 * FadeIn builds the slots, textures, positions and duration for the chosen BlackScreenAnimType,
 * then starts the inward slide. FadeOut reuses those same fields without rebuilding them, so it
 * depends on an earlier FadeIn. Each frame, Update advances a shared progress value through anim
 * and interpolates both slots with it. On the finishing frame it completes the
 * ShowBlackScreenAnimAction or HideBlackScreenAnimAction held under "BlackScreenAnim", setting the
 * story engine's mMutex first.
 */
using System;
using System.Linq;
using UnityEngine;
using CommonUI.Display;
using CommonUI.Gemo;
using Assets.Scripts.Game.Story.Base;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Sound;
using Obj = System.Object;

public class MFUIStoryBlackScreenAnimPanel : MFUIFormBaseFun
{
    /// <summary>
    /// In the LeftRight and UpDown modes both slots share one black image; in LeanLeftRight each
    /// slot gets its own triangular mask.
    /// </summary>
    UEImageBox leftSlot;
    UEImageBox rightSlot;
    /// <summary>
    /// contentFactor is the seconds elapsed in the current slide and contentDuration is its length,
    /// set by init; contentVal is the eased 0..1 progress.
    /// </summary>
    float contentFactor;
    float contentDuration;

    enum AnimType
    {
        None,
        In,
        Out,
    }

    bool mContentFading = false;
    float contentVal;
    /// <summary>
    /// Positions in stage coordinates with the stage offset already applied; a contentVal of 0
    /// means From and 1 means To.
    /// </summary>
    Vector2 leftFrom;
    Vector2 leftTo;
    Vector2 rightFrom;
    Vector2 rightTo;
    AnimType contentAnimType = AnimType.None;

	public MFUIStoryBlackScreenAnimPanel() 
	{
		TouchPassHere = true;
		
		Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
	}

    protected override void OnPanelOpen(bool[] tabSwitch)
    {
		// 关闭故事剧情面板
		MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StoryPanel);
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_BlackBorderPanel;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override bool IsHideHud()
    {
        return true;
    }

    /// <summary>
    /// Rebuilds the slots and textures for type, then starts from progress 0, so Update moves the
    /// slots from From to To over contentDuration seconds.
    /// </summary>
    public void FadeIn(BlackScreenAnimType type)
    {
        init(type);
        contentFactor = 0;
        contentVal = 0;
        mContentFading = true;
        contentAnimType = AnimType.In;
    }

    /// <summary>
    /// Plays the slide backwards, from To to From, using the slots, positions and duration left by
    /// the last FadeIn; init is not called here.
    /// </summary>
    public void FadeOut()
    {        
        contentFactor = 0;
        contentVal = 0;
        mContentFading = true;
        contentAnimType = AnimType.Out;
    }

    protected override void Update(float delatTime)
    {
        base.Update(delatTime);

        if (contentAnimType != AnimType.None)
        {
            // Saved because anim sets contentAnimType to None on the finishing frame, and the
            // direction that finished decides which action type to complete.
            var tmpAnimType = contentAnimType;
            anim(delatTime, ref contentAnimType, ref contentFactor, ref contentDuration, out contentVal);

            // Per-axis blend: position = From*(1-v) + To*v. Example: LeftRight on a 1000-wide
            // stage has left From.x -100 and To.x 100, so v = 0.5 gives 0.
            float tmpVal = 1 - contentVal;
            float tmpx = leftFrom.x * tmpVal + leftTo.x * contentVal;
            float tmpy = leftFrom.y * tmpVal + leftTo.y * contentVal;
            leftSlot.SetLocation(tmpx, tmpy);

            tmpx = rightFrom.x * tmpVal + rightTo.x * contentVal;
            tmpy = rightFrom.y * tmpVal + rightTo.y * contentVal;
            rightSlot.SetLocation(tmpx, tmpy);

            if (contentAnimType == AnimType.None)
            {
                // Reached only on the frame the slide ends, because anim has just reset the type
                // to None.
                IAction action = GameSystem.GetInstance().GetStorySystem()
                    .getAction("BlackScreenAnim");
                if (tmpAnimType == AnimType.In)
                {
                    mContentFading = false;
                    if (action != null)
                    {
                        var ba = action as ShowBlackScreenAnimAction;
                        StoryPlayer.getInstance().engine.mMutex = true;
                        ba.setComplete();
                    }
                }
                else if (tmpAnimType == AnimType.Out)
                {
                    mContentFading = false;
                    if (action != null)
                    {
                        var ba = action as HideBlackScreenAnimAction;
                        StoryPlayer.getInstance().engine.mMutex = true;
                        ba.setComplete();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds deltaTime to factor and eases t = clamp(factor/duration, 0, 1). In gives sin(pi/2*t),
    /// rising from 0 to 1 and slowing near the end. Out gives sin(pi/2*(1-t)), falling from 1 to 0.
    /// When the end is reached, animType becomes None. Example: duration 0.35 and factor 0.175 give
    /// t = 0.5 and a result of about 0.707 in both directions.
    /// </summary>
    void anim(float deltaTime, ref AnimType animType, ref float factor, ref float duration, out float result)
    {
        result = 0;
        if (animType == AnimType.In)
        {
            factor += deltaTime;
            float testVal = Mathf.Clamp(factor / duration, 0, 1);
            result = Mathf.Sin(Mathf.PI * 0.5f * testVal);
            if (testVal == 1)
            {
                animType = AnimType.None;
            }
        }
        else if (animType == AnimType.Out)
        {
            factor += deltaTime;
            float testVal = Mathf.Clamp(factor / duration, 0, 1);
            // At t = 1, sin(0) is 0, so testVal is exactly 1 and the end check below succeeds.
            testVal = 1 - Mathf.Sin((Mathf.PI * 0.5f) * (1 - testVal));
            result = 1 - testVal;
            if (testVal == 1)
            {
                animType = AnimType.None;
            }
        }
    }

    /// <summary>
    /// Creates textures and a new pair of slots added as children, sets contentDuration and the
    /// From/To points, and places both slots at From. A type other than the three handled sets no
    /// image and leaves the duration and positions as they were.
    /// </summary>
    void init(BlackScreenAnimType type)
    {
        Texture2D tmpTxt = null;
        Texture2D tmpTxt1 = null;

        // Determine screen size.
        Point2D screenSize = 
            new Point2D((float)Screen.width / MFUISystem.UIStage.StageScale, (float)Screen.height / MFUISystem.UIStage.StageScale);

        if (type == BlackScreenAnimType.LeanLeftRight)
        {
            // Need to clip by slope.
            float slope = screenSize.y / screenSize.x;
            tmpTxt = new Texture2D(
                Mathf.CeilToInt(screenSize.x * 0.5f),
                Mathf.CeilToInt(screenSize.y * 0.5f), TextureFormat.ARGB32, false);
            for (int i = 0; i < tmpTxt.width; ++i)
            {
                for (int j = 0; j < tmpTxt.height; ++j)
                {
                    if (j > i * slope)
                    {
                        tmpTxt.SetPixel(i, j, Color.black);
                    }
                    else
                    {
                        tmpTxt.SetPixel(i, j, new Color(0, 0, 0, 0));
                    }
                }
            }
            // Apply uploads the SetPixel changes; without it the drawn pixels would not be shown.
            tmpTxt.Apply();
            tmpTxt1 = new Texture2D(tmpTxt.width, tmpTxt.height, TextureFormat.ARGB32, false);
            for (int i = 0; i < tmpTxt1.width; ++i)
            {
                for (int j = 0; j < tmpTxt1.height; ++j)
                {
                    if (j <= i * slope)
                    {
                        tmpTxt1.SetPixel(i, j, Color.black);
                    }
                    else
                    {
                        tmpTxt1.SetPixel(i, j, new Color(0, 0, 0, 0));
                    }
                }
            }
            tmpTxt1.Apply();
        }
        else
        {
            // Full rect draw.
            tmpTxt = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            for (int i = 0; i < tmpTxt.width; ++i)
            {
                for (int j = 0; j < tmpTxt.height; ++j)
                {
                    tmpTxt.SetPixel(i, j, Color.black);
                }
            }
            tmpTxt.Apply();
        }

        leftSlot = new UEImageBox();
        rightSlot = new UEImageBox();
        AddChild(leftSlot);
        AddChild(rightSlot);
        leftSlot.TouchPassHere = true;
        rightSlot.TouchPassHere = true;

        // On Windows and macOS players and editors using Direct3D with shader level below 40, Y is
        // shifted by -1/StageScale, which is one screen pixel in stage units. For example,
        // StageScale 2 gives -0.5.
        bool hack = Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.OSXPlayer;

        if (hack)
        {
            hack = SystemInfo.graphicsShaderLevel < 40 && SystemInfo.graphicsDeviceVersion.Contains("Direct3D");
        }
        
        // The negated stage offsets are added to every From/To point.
        float offsetX = -MFUISystem.UIStage.StageOffsetX;
        float offsetY = -MFUISystem.UIStage.StageOffsetY + (hack ? -1.0f / MFUISystem.UIStage.StageScale : 0);
        if (BlackScreenAnimType.LeftRight == type)
        {
            // Vertical bars, a fifth of the screen wide and full height, at mid-height. Each bar
            // slides inward by one bar width: on a 1000-wide stage, left x goes from -100 to 100
            // and right x from 1100 to 900.
            contentDuration = 0.35f;
            Image img = new CommonUI_Unity3D.Impl.UnityImage(tmpTxt, "black");
            Rectangle2D r = new Rectangle2D(screenSize.x * 0.2f, screenSize.y);
            r.x = -r.width * 0.5f;
            r.y = screenSize.y * 0.5f;

            leftFrom = new Vector2(r.x + offsetX, r.y + offsetY);
            leftTo = new Vector2(-r.x + offsetX, r.y + offsetY);
            leftSlot.Layout.SetImage(img, CommonUI.Layout.UILayoutStyle.Style.MIDDLE_CENTER, 0, r);

            r = new Rectangle2D(screenSize.x * 0.2f, screenSize.y);
            r.x = screenSize.x + r.width * 0.5f;
            r.y = screenSize.y * 0.5f;
            rightFrom = new Vector2(r.x + offsetX, r.y + offsetY);
            rightTo = new Vector2(r.x - r.width + offsetX, r.y + offsetY);
            rightSlot.Layout.SetImage(img, CommonUI.Layout.UILayoutStyle.Style.MIDDLE_CENTER, 0, r);
        }
        else if (BlackScreenAnimType.UpDown == type)
        {
            // Horizontal bars, full width and a fifth of the height, at mid-width. Each bar moves
            // by one bar height: on a 600-high stage, y goes from -60 to 60 and from 660 to 540.
            contentDuration = 0.3f;
            Image img = new CommonUI_Unity3D.Impl.UnityImage(tmpTxt, "black");
            Rectangle2D r = new Rectangle2D(screenSize.x, screenSize.y * 0.2f);
            r.x = r.width * 0.5f;
            r.y = -r.height * 0.5f;

            leftFrom = new Vector2(r.x + offsetX, r.y + offsetY);
            leftTo = new Vector2(r.x + offsetX, -r.y + offsetY);
            leftSlot.Layout.SetImage(img, CommonUI.Layout.UILayoutStyle.Style.MIDDLE_CENTER, 0, r);

            r = new Rectangle2D(screenSize.x, screenSize.y * 0.2f);
            r.x = r.width * 0.5f;
            r.y = screenSize.y + r.height * 0.5f;
            rightFrom = new Vector2(r.x + offsetX, r.y + offsetY);
            rightTo = new Vector2(r.x + offsetX,
                screenSize.y - r.height * 0.5f + offsetY);
            rightSlot.Layout.SetImage(img, CommonUI.Layout.UILayoutStyle.Style.MIDDLE_CENTER, 0, r);
        }
        else if (BlackScreenAnimType.LeanLeftRight == type)
		{
            // Diagonal half-screen masks: the left slot uses tmpTxt and the right uses tmpTxt1. On
            // a 1000x600 stage, left moves from (-250,-150) to (250,150) and right from (1250,750)
            // to (750,450).
            contentDuration = 0.45f;
            Image img = new CommonUI_Unity3D.Impl.UnityImage(tmpTxt, "LeftMask");
            Rectangle2D r = new Rectangle2D(screenSize.x * 0.5f, screenSize.y * 0.5f);
            r.x = -r.width * 0.5f;
            r.y = -r.height * 0.5f;

            leftFrom = new Vector2(r.x + offsetX, r.y + offsetY);
            leftTo = new Vector2(-r.x + offsetX, - r.y + offsetY);
            // The offset is zeroed after From is computed from it, so unlike the bar modes the
            // image rectangle passes only its size.
            r.x = 0;
            r.y = 0;
            leftSlot.Layout.SetImage(img, CommonUI.Layout.UILayoutStyle.Style.MIDDLE_CENTER, 0, r);

            Image img1 = new CommonUI_Unity3D.Impl.UnityImage(tmpTxt1, "RightMask");
            r = new Rectangle2D(screenSize.x * 0.5f, screenSize.y * 0.5f);
            r.x = screenSize.x + r.width * 0.5f;
            r.y = screenSize.y + r.height * 0.5f;
            rightFrom = new Vector2(r.x + offsetX, r.y + offsetY);
            rightTo = new Vector2(r.x - r.width + offsetX, r.y - r.height + offsetY);
            r.x = 0;
            r.y = 0;
            rightSlot.Layout.SetImage(img1, CommonUI.Layout.UILayoutStyle.Style.MIDDLE_CENTER, 0, r);
        }
        // Placing the slots at From now positions them before the first Update runs.
        leftSlot.SetLocation(leftFrom.x, leftFrom.y);
        rightSlot.SetLocation(rightFrom.x, rightFrom.y);
    }
}
