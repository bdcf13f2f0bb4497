/*
 * Registers as the MilitaryRank feedback handler. Open stores the first parameter as the honour
 * system's rank menu id and opens the honour rank panel.
 */
using Talnenia.Net; 

using System.Collections.Generic;


//新的系统需要重新实现IFeedBack接口
public class MilitaryRankSystem : GameSystemBase, IFeedBack
{

	/// <summary>
	/// 军衔系统构造
	/// </summary>
    public MilitaryRankSystem()
	{

	}

    public override void Init()
    {
        base.Init();
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.MilitaryRank, this);
    }

	protected override void Dispose()
	{
		FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.MilitaryRank); 
	}


    public FeedBackSystem.FeedBackSysType FBT { get { return FeedBackSystem.FeedBackSysType.MilitaryRank;} }

    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
		// Needs at least one integer parameter; an empty list or a non-numeric value throws.
		GameSystem.GetInstance().GetHonorSystem().honorRankMenuId = int.Parse(parmList[0]);

        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_HonorRankPanel);
        return true;
    }
}
