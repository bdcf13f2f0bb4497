/*
 * Registers itself as the Elite handler in the feedback registry during Init and removes that
 * entry in Dispose. When the feedback system calls Open, it turns three string parameters into a
 * request to open an instance, marks the request as coming from the strengthen panel, and passes
 * it to the FB system.
 */
using UnityEngine;


using System.Collections.Generic;

using Talnenia.Net;

using System;

//新的系统需要重新实现IFeedBack接口

public class EliteGuide:GameSystemBase, IFeedBack
{
    const int OPENCOMMONFBNEEDNUM = 3;   //打开精英副本需要的命令参数个数

    public EliteGuide()
    {

    }

    public override void Init()
    {

        base.Init();

        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Elite, this);
    }

    protected override void Dispose()
    {

        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Elite);

        base.Dispose();

    }

    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        // With fewer than three parameters it returns false and opens nothing; any parameters
        // after the third are ignored.
        if (parmList.Count < OPENCOMMONFBNEEDNUM) return false;

        FromFBPanel _FromFbPanel = new FromFBPanel();

        // For ["12","3","1"] this gives GateWayId 12, BigId 3 and Fbtype 1; non-numeric text makes
        // Convert throw.
        _FromFbPanel.GateWayId = System.Convert.ToInt16(parmList[0]);  //副本门ID
        _FromFbPanel.BigId = System.Convert.ToInt16(parmList[1]);      //副本大ID
        _FromFbPanel.Fbtype = System.Convert.ToByte(parmList[2]);      //副本类型
        _FromFbPanel.SmallId = 0;                    //本次不会用到副本ID
        _FromFbPanel.FromPanel = FROMFBPANEL_TYPE.E_STRENGTHENPANEL;  //来自强化面板


        GameSystem.GetInstance().GetFBSystem().HandleFromPanelOpenFB(_FromFbPanel);

        return true;
    }

    public FeedBackSystem.FeedBackSysType FBT { get { return FeedBackSystem.FeedBackSysType.Elite; } }
}
