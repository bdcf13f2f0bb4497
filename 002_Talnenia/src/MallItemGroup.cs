/*
 * A display node that lays out two mall item nodes side by side as one row. SetItem must be called
 * before SetInfo or UpdateInfo, and a null data slot hides that node.
 */
using CommonUI.Node;

public class MallItemGroup:DisplayNode
{
	private const int SPEC = 24;
	
	private MallItemNode mItemLeft;
	private MallItemNode mItemRight;
	public MallItemGroup():base(string.Empty)
	{
	}
	
	public void SetItem(MallItemNode left, MallItemNode right)
	{
		mItemLeft = left;
		mItemRight = right;
		// Only the right node is positioned: for a 200-wide node it goes to x = 224, one width
		// plus the 24 gap.
		mItemRight.X = mItemRight.Bounds.width + SPEC;
		AddChild(left);
		AddChild(right);
	}
	
	public void SetInfo(Talnenia.Net.MallItemData left, Talnenia.Net.MallItemData right)
	{
		// A null entry, such as the missing partner in a row with an odd item count, hides that
		// side rather than clearing it.
		if(left != null)
		{
			mItemLeft.Visible = true;
			mItemLeft.SetInfo(left);
		}
		else
		{
			mItemLeft.Visible = false;
		}
		if(right != null)
		{
			mItemRight.Visible = true;
			mItemRight.SetInfo(right);
		}
		else 
		{
			mItemRight.Visible = false;
		}
	}
	
	//更新物品数据
	public void UpdateInfo()
	{
		if(mItemLeft != null)
		{
			mItemLeft.updateInfo();
		}
		if(mItemRight != null)
		{
			mItemRight.updateInfo();
		}
	}
	
	public MallItemNode GetLeftNode()
	{
		return mItemLeft;
	}
	
	public MallItemNode GetRightNode()
	{
		return mItemRight;
	}
	
	/// <summary>
	/// Both nodes are owned by the group and are detached and disposed with it.
	/// </summary>
	public override void Dispose()
	{
		if(mItemLeft != null)
		{
			mItemLeft.RemoveFromParent(false);
			mItemLeft.Dispose();
			mItemLeft = null;
		}
		if(mItemRight != null)
		{
			mItemRight.RemoveFromParent(false);
			mItemRight.Dispose();
			mItemRight = null;
		}
		base.Dispose();
	}
}
