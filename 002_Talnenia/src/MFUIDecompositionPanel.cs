/*
 * Dialog for one-click decomposition with five grade toggles, "Checked1" to "Checked5". Show
 * restores the toggles from the saved option dictionary, or when none is saved, selects only the
 * first. OK saves all five states and sends the selected grade numbers to InventorySystem, or
 * shows a notice when none is selected. Hide scales the dialog out and detaches it without
 * disposing it, so it can be shown again. mVisible mirrors the shown state for outside callers.
 */
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using Game;
using static MFUISystem;
using CommonUI.Editor;

public class MFUIDecompositionPanel : MaskLayerUI
{
	private UERoot mRoot;
	public bool mVisible;

	public MFUIDecompositionPanel()
	{
		LoadFile();
	}

	private void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/juese/UI_yijianfenjie.gui.xml");
		AddChild(mRoot);
		// Centred on the screen; Init offsets the inner box by half its size so scaling pivots at
		// its middle.
		mRoot.X = UIStage.SCREEN_WIDTH * 0.5f;
		mRoot.Y = UIStage.SCREEN_HEIGHT * 0.5f;
		Init();
	}

	public void Init()
	{
		UECanvas uECanvas = mRoot.GetUI("zhuanhuaBox") as UECanvas;
		uECanvas.X = -uECanvas.Width * 0.5f;
		uECanvas.Y = -uECanvas.Height * 0.5f;
		mRoot.GetUI("Btn_quxiao").OnTouchClick = OnClickCancel;
		mRoot.GetUI("Btn_queding").OnTouchClick = OnClickOK;
	}

	public override void Dispose()
	{
		mRoot = null;
		base.Dispose();
	}

	private void SetSelect(int num)
	{
		Dictionary<int, bool> equipDecomposeDict = OptionsSystem.Option.GetEquipDecomposeDict();
		// An empty saved dictionary means no choice has been stored yet, so the first num toggles
		// are switched on; Show passes 1.
		if (equipDecomposeDict.Count == 0)
		{
			for (int i = 1; i <= 5; i++)
			{
				UEToggleButton gradeToggle = mRoot.GetUI("Checked" + i) as UEToggleButton;
				if (i <= num)
				{
					gradeToggle.IsSelect = true;
				}
				else
				{
					gradeToggle.IsSelect = false;
				}
			}
			return;
		}
		for (int j = 1; j <= 5; j++)
		{
			UEToggleButton gradeToggle = mRoot.GetUI("Checked" + j) as UEToggleButton;
			// Reads keys 1 to 5; the dictionary OnClickOK saves always holds all five.
			gradeToggle.IsSelect = equipDecomposeDict[j];
		}
	}

	private void OnClickCancel(DisplayNode sender)
	{
		Hide();
	}

	private void OnClickOK(DisplayNode sender)
	{
		Dictionary<int, bool> dictionary = new Dictionary<int, bool>();
		List<byte> list = new List<byte>();
		// For example, with toggles 1 and 3 on, the list becomes [1, 3] and the saved dictionary
		// maps 1 and 3 to true and 2, 4 and 5 to false.
		for (byte b = 1; b <= 5; b++)
		{
			UEToggleButton uEToggleButton = mRoot.GetUI("Checked" + b) as UEToggleButton;
			if (uEToggleButton.IsSelect)
			{
				list.Add(b);
			}
			dictionary.Add(b, uEToggleButton.IsSelect);
		}
		// The choice is saved even when nothing is selected, so the next Show restores all toggles
		// off.
		OptionsSystem.Option.SaveEquipDecomposeDict(dictionary);
		if (list.Count > 0)
		{
			InventorySystem inventorySystem = GameSystem.GetGameSystem<InventorySystem>();
			inventorySystem.AllDecompositionRequest(list);
		}
		else
		{
			MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.ZBXX_XZFJ), 2f);
		}
	}

	public override void Show()
	{
		SetSelect(1);
		mVisible = true;
		isShow = true;
		Enable = true;
		mRoot.ScaleX = (mRoot.ScaleY = 0.1f);
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 1f;
		scaleAction.ScaleY = 1f;
		scaleAction.Duration = 0.4f;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Bounce;
		mRoot.AddAction(scaleAction);
	}

	public override void Hide()
	{
		mVisible = false;
		isShow = false;
		mRoot.ScaleX = (mRoot.ScaleY = 1f);
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 0.1f;
		scaleAction.ScaleY = 0.1f;
		scaleAction.Duration = 0.3f;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Back;
		scaleAction.ActionFinishCallBack = HideCallBack;
		mRoot.AddAction(scaleAction);
	}

	protected override void HideCallBack(IActionCompment sender)
	{
		// Only detaches the dialog; unlike the compose popup, it is not disposed here, so Show can
		// reuse it.
		RemoveFromParent(false);
	}
}
