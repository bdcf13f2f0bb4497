/// <summary>
/// Base panel gated by open functions. Open reads on/off flags for the panel's child menu entries
/// from the region UI system, sorts them by id, hands them to OnPanelOpen and may start a tutorial.
/// OpenTab uses those flags, indexed by tab id minus one, to allow or refuse a tab switch and
/// reports each switch to OnTabOpen. TestOpen checks the panel's own entry, showing a tip and
/// returning false when that entry is switched off. BeforeClose drops the flags before
/// OnPanelClose, and subclasses fill in the empty hooks.
/// </summary>
public class MFUIFormBase : MFActionUI
{
    private bool[] turnOnOff;
    private uint currentTabId;

    public MFUIFormBase()
    {
        TouchStopHere = true;
        currentTabId = 0;
        // This virtual call runs in the constructor, so an override runs before the derived
        // constructor's body and must not rely on fields set there.
        OpenLoading();
    }

    public virtual void Init() { }

    public virtual void UnInit() { }

    public virtual bool IsDynamicUI()
    {
        return true;
    }

    public virtual bool IsFullScreen()
    {
        return true;
    }

    public virtual uint GetID()
    {
        return 0;
    }

    protected virtual void CloseSelf()
    {
        MFUIMgr.CloseUIPanel(GetID());
    }

    protected virtual void OpenLoading()
    {

    }

    protected virtual void CloseLoading()
    {

    }

    protected virtual void FindCompment()
    {

    }

	public bool TestOpen()
	{
		RegionUISystem uisystem = GameSystem.GetGameSystem<RegionUISystem>();
		if (uisystem != null)
		{
			OpenFunCsvCell rootcell = uisystem.GetCellByOpenFunTarget((int)GetID());

			if (rootcell != null)
			{
				if (rootcell.IsTurnOn == false)
				{
					// not open
					ADictionary<int, string> strGameDictionary = ItemManager.getInstance.gameDictMap.getValue("globalDesc", "gameDictMap1");
					string msg = strGameDictionary != null ?  strGameDictionary.getValue(1, "gameDictMap2") : "Can't open the target";
					MFUIAlertManager.Instance.ShowFloatingTips(msg);
					return false;
				}
			}
		}
		return true;
	}
    public void Open()
    {
        currentTabId = 0;
        turnOnOff = null;
        RegionUISystem system = GameSystem.GetGameSystem<RegionUISystem>();
        if (system != null)
        {
            OpenFunCsvCell rootCell = system.GetCellByOpenFunTarget((int)GetID());
			if (rootCell != null)
			{
				var list = system.GetChildMenuCell(rootCell.openFunId);
				list.Sort(openFunCellCompare);
				turnOnOff = new bool[list.Count];
				for (int i = 0; i < turnOnOff.Length; i++)
				{
					turnOnOff[i] = list[i].IsTurnOn;
				}
			}
        }

        if (turnOnOff == null)
        {
            // With no region system or no entry for this panel the array is left empty, so OpenTab
            // treats every tab as allowed.
            turnOnOff = new bool[0];
        }
        OnPanelOpen(turnOnOff);

		BeginTutoial ();

    }

    public void BeforeClose()
    {
        turnOnOff = null;
        OnPanelClose();
    }

    private int openFunCellCompare(OpenFunCsvCell x, OpenFunCsvCell y)
    {
        return x.openFunId.CompareTo(y.openFunId);
    }

    protected virtual void OnPanelOpen(bool[] tabSwitch)
    {

    }

	protected virtual void BeginTutoial () {
		if (GuidePlayer.getInstance ()._is_running) {
			UETutoialSystem.GetInstance ().BeginTutoial (this, GetID());
		}
	}

    protected virtual void OnPanelClose()
    {

    }

    public void OpenTab(uint tabId)
    {
        if (tabId == 0)
        {
            return;
        }
        if (tabId == currentTabId)
        {
            Debuger.Log(string.Format("Tab[id:{0}] is already opened", tabId));
            return;
        }
        bool isTabOn = true;
        int tabIndex = (int)tabId - 1;
        // Missing or out-of-range flags allow the tab; e.g. flags [true, false] refuse tab 2
        // (index 1) and allow tab 3.
        if (turnOnOff != null && tabIndex < turnOnOff.Length && tabIndex >= 0)
        {
            isTabOn = turnOnOff[tabIndex];
        }
        if (isTabOn)
        {
            UIData tabdata = MFUIMgr.GetUIData(GetID());
            tabdata.TabId = tabId;

			GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Remove(tabdata);

            // OnTabOpen receives the previous tab before currentTabId is updated, so overrides can
            // tear down the old tab.
            OnTabOpen(tabId, currentTabId);
            currentTabId = tabId;
        }
        else
        {
            ADictionary<int, string> strGameDictionary = ItemManager.getInstance.gameDictMap.getValue("globalDesc", "gameDictMap1");
            string msg = strGameDictionary != null ? strGameDictionary.getValue(1, "gameDictMap2") : "Can't open the target";
            MFUIAlertManager.Instance.ShowFloatingTips(msg);
        }


    }

    protected virtual void OnTabOpen(uint tabId, uint lastTabId)
    {

    }

    public override void Show()
    {

    }

    public override void Hide()
    {

    }
}
