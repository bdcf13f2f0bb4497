/*
 * Writes the player's counts of three currency items, looked up by fixed item id, into the three
 * given labels, formatted by TextConstant.NumberToString.
 */
using CommonUI.Editor.UI;
using CommonUI.UI;

public class MFUITreasure
{
	private const int GOLD_ID = 20100003;

	private const int BINDING_DIAMOND_ID = 20100002;

	private const int DIAMOND_ID = 20100001;

	public MFUITreasure()
	{
	}

	/// <summary>
	/// Labels are passed in gold, diamond, binding-diamond order, and each count is read from
	/// RoleDataManager at call time.
	/// </summary>
	public void ShowTreasure(UELabel goldLabel, UELabel diamondLabel, UELabel bindingDiamondLabel)
	{
		((CommonUI.UI.UILabel)goldLabel).Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount(GOLD_ID));
		((CommonUI.UI.UILabel)bindingDiamondLabel).Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount(BINDING_DIAMOND_ID));
		((CommonUI.UI.UILabel)diamondLabel).Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount(DIAMOND_ID));
	}
}
