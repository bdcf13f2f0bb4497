/*
 * Shows story narration on a full-screen colour layer. The layer fades in, the text is typed out
 * one character at a time, and a tap or a configured delay fades it out. The fade-out ends by
 * completing the story's "BlackScreenTalk" action. Update drives every phase from animType and
 * mTypeing. A tap during typing shows the whole text at once, and taps during either fade only
 * play the button sound. The text is decoded once into abt, and tmpAbt grows toward it character
 * by character.
 */
using System;
using UnityEngine;
using CommonUI.Display;
using CommonUI.Display.Text;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonUI.Sound;

using Obj = System.Object;

public class MFUIStoryBlackScreenTalkPanel : MFUIFormBase
{
	private UILayout mMaskLayout;
	private UETextBoxHtml story_text;

	enum AnimType
	{
		None,
		FadeIn,
		FadeOut
	}

	/// <summary>
	/// Counts Update calls, not seconds, left before the next character appears.
	/// </summary>
	private int typeTimer;
	private float wordspan = 0.01f;
	private bool mTypeing;
	private AttributedString abt;
	private AttributedString tmpAbt;
	private int index;

	private float factor;
	private float duration;
	private float alpha;
	AnimType animType = AnimType.None;

	/// <summary>
	/// Starts the fade-in state before the layout exists. Content goes through the shared
	/// RichTextHtml instance, is wrapped in a size-25 font tag and is decoded into abt; null
	/// content becomes empty.
	/// </summary>
	public MFUIStoryBlackScreenTalkPanel(string content)
	{
		show ();

		OnTouchBegin = onMaskTouchBegin;

		TouchStopHere = true;
		Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
		wordspan = StoryConfiguration.GetDefaultConfiguration.TyperSpeed;
		init ();

		story_text.TouchPassHere = true;

		RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml (story_text);
		RichTextHtml.RichTextHtmlInstents.SetHtmlRichText ("<font></font>", string.Empty, string.Empty, string.Empty, false);
		string tmpStr = RichTextHtml.RichTextHtmlInstents.transString (content == null ? string.Empty : content, false);
		tmpStr = "<font size='25'>" + tmpStr + "</font>";
		abt = CommonUI.Display.Text.DecodeAttributedString.Instance.DecodeString (tmpStr);
	}

	/// <summary>
	/// Sizes the colour layer to the screen in stage units and offsets it by the negated stage
	/// offset. On the same desktop Direct3D setups as the black-screen anim panel, Y is shifted up
	/// by one screen pixel.
	/// </summary>
	private void init()
	{

		float width = Screen.width / MFUISystem.UIStage.StageScale;
		float height = Screen.height / MFUISystem.UIStage.StageScale;
		
		float offsetX = -MFUISystem.UIStage.StageOffsetX;
		float offsetY = -MFUISystem.UIStage.StageOffsetY;
		
		bool hack = Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.OSXPlayer;

		if (hack)
		{
			hack = SystemInfo.graphicsShaderLevel < 40 && SystemInfo.graphicsDeviceVersion.Contains("Direct3D");
		}

		if (hack)
		{
			offsetY -= 1.0f / MFUISystem.UIStage.StageScale;
		}

		Layout = new UILayout(CommonUI.Layout.UILayoutStyle.Style.COLOR);
		Layout.Color = 255u;
		setSize(width, height);
		SetLocation(offsetX, offsetY);

		story_text = new UETextBoxHtml();
		AddChild (story_text);

		story_text.setSize (width, height);
		story_text.RichTextLayer.SetWidth(width * 0.95f);
		story_text.RichTextLayer.SetAnchor(CommonUI.Display.Text.RichTextAnchor.Middle);
	}

	protected override void Update(float delatTime)
	{
		base.Update(delatTime);

		// Eases the value written to Layout.Color from 0 to 255 over duration; near 255 it
		// switches to typing.
		if (animType == AnimType.FadeIn)
		{
			if(factor < duration)
			{
				factor += delatTime;
				float testVal = Mathf.Clamp(factor / duration, 0, 1);

				testVal = Mathf.Sin(Mathf.PI * 0.5f * testVal);

				// Example: duration 0.6 and factor 0.3 give sin(pi/4), about 0.707, so
				// Layout.Color becomes 180.
				Layout.Color = (uint)Mathf.FloorToInt (testVal * 255f);
				if (Mathf.Approximately(testVal, 1f))
				{
					animType = AnimType.None;
					beginTypeing();
				}
			}
		}
		else if (animType == AnimType.FadeOut)
		{
			if(factor < duration)
			{
				factor += delatTime;
				float testVal = Mathf.Clamp(factor / duration, 0, 1);
				
				// Reverse curve: starts at 255 and is exactly 0 when t reaches 1. At that point
				// the story action is completed and the panel is removed.
				testVal = Mathf.Sin((Mathf.PI * 0.5f) * (1 - testVal));

				Layout.Color = (uint)Mathf.FloorToInt (testVal * 255f);
				if (Mathf.Approximately(testVal, 0f))
				{
					closeCallback();
					base.RemoveFromParent(true);
				}
			}
		}
		else if (animType == AnimType.None)
		{
			if (mTypeing)
			{
				// Example: wordspan 0.05 gives typeTimer (int)1.65 = 1, which adds a character
				// every second frame. A wordspan below about 0.0304 gives 0, which adds one per
				// frame.
				if (typeTimer == 0)
				{
					typingUpdate();
				}
				else
				{
					typeTimer--;
				}
			}
		}
	}

	/// <summary>
	/// Completes the current "BlackScreenTalk" story action, if one is held, after setting the
	/// engine's mMutex.
	/// </summary>
	private void closeCallback()
	{
		if (GameSystem.GetInstance().GetStorySystem().getAction("BlackScreenTalk") != null)
		{
			StoryPlayer.getInstance().engine.mMutex = true;
			(GameSystem.GetInstance().GetStorySystem().getAction("BlackScreenTalk") as BlackScreenTalkAction).setComplete();
		}
	}

	private void show()
	{
		factor = 0;
		alpha = 0;
		duration = 0.6f;
		animType = AnimType.FadeIn;
	}
	private void hide()
	{
		factor = 0;
		alpha = 0;
		duration = 0.6f;
		animType = AnimType.FadeOut;
	}

	void delayAct(float time)
	{
		// A time of zero or less schedules nothing, leaving the panel open until a tap.
		if (time>0)
		{
			DelayAction delayAction = new DelayAction();
			delayAction.Duration = time;
			delayAction.ActionFinishCallBack = new CommonUI.Action.ActionBase.ActionFinishHandler(delayEndCallBack);
			
			AddAction(delayAction);
		}
	}

	void delayEndCallBack(IActionCompment node)
	{
		// Acts as a tap; typing has already ended, so if no fade is running this starts the
		// fade-out.
		onMaskTouchBegin(null);
	}
	
	void onMaskTouchBegin(CommonUI.Node.DisplayNode sender)
	{
		 SoundManager.GetInstance().PlaySound(SoundManager.GetInstance().GetDefaultBtnSound());
		// Taps act only between fades: while typing, a tap shows the full text; after typing, a
		// tap starts the fade-out.
		if (animType == AnimType.None)
		{
			if (mTypeing)
			{
				endTypeing();
			} else {
				hide();
			}
		}
	}

	void beginTypeing() {
		// Lays out the full text once to measure it and centres the box in Bounds, clamping at 0
		// when the content is larger. It then clears the box to the empty tmpAbt.
		typeTimer = (int)(33f * wordspan);
		RichTextHtml.RichTextHtmlInstents.SetHtmlRichText ("not empty", string.Empty, string.Empty, string.Empty, false);

		story_text.RichTextLayer.SetString(abt);
		float width = story_text.RichTextLayer.ContentWidth;
		float height = story_text.RichTextLayer.ContentHeight;
		float x = (Bounds.width - width) * 0.5f;
		float y = (Bounds.height - height) * 0.5f;
		x = x < 0 ? 0 : x;
		y = y < 0 ? 0 : y;
		story_text.SetLocation(x, y);

		tmpAbt = new AttributedString ();
		story_text.RichTextLayer.SetString(tmpAbt);
		mTypeing = true;
	}

	void endTypeing() {
		story_text.RichTextLayer.SetString(abt);
		mTypeing = false;
		delayAct(StoryConfiguration.GetDefaultConfiguration.DelayClosed);
	}

	/// <summary>
	/// Clones the shown text, appends abt's next character with its attribute when it has one, and
	/// shows the clone. Example: a 2-character text takes two steps; the third call finds index
	/// equal to Length and ends typing.
	/// </summary>
	void typingUpdate() {
		if(index < abt.Length)
		{
			CommonUI.Display.Text.TextAttribute attr = abt.GetAttribute (index);

			AttributedString src = tmpAbt.Clone() as AttributedString;

			if (attr != null) {
				src.Append (abt.GetChar (index).ToString (), attr);
			} else {
				src.Append (abt.GetChar (index).ToString ());
			}

			story_text.RichTextLayer.SetString(src);

			tmpAbt = src;

			typeTimer = (int)(33f * wordspan);
			index ++;
		}
		else
			endTypeing();
	}
}
