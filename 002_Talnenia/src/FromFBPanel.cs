/*
 * Plain settable record of ids, a type byte, a gateway id and a source-panel value, handed to
 * HandleFromPanelOpenFB.
 */
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;

public class FromFBPanel
{
	public int SmallId
	{
		get;
		set;
	}
	public short BigId
	{
		get;
		set;
	}
	public byte Fbtype
	{
		get;
		set;
	}
	public int GateWayId
	{
		get;
		set;
	}
    public FROMFBPANEL_TYPE FromPanel
	{
		get;
		set;
	}
}
