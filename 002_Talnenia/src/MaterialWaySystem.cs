/*
 * Sends the player toward where a material can be obtained and supplies display labels for source
 * types. HandleWayFinding records the chosen GoodPath. For a shop source it navigates to that
 * path's NPC, and for a level source to a fixed portal NPC, passing this object as the navigation
 * handler. Its IRegionCellHandler callbacks do nothing, and those returning bool return false.
 */
using UnityEngine;
using Talnenia.Net;

public class MaterialWaySystem : GameSystemBase, IRegionCellHandler
{
    public const byte SHOP = 1;
    public const byte LEVEL = 2;

    private const int TEST_PORTAL = 10000;
    private const int TEST_LEVEL_TYPE = 1;
    private const int DISTANCE = 2;

    private GoodPath mCurPropWay;

    public MaterialWaySystem()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Maps SHOP and LEVEL to localized text; any other value is logged and gives an empty string.
    /// </summary>
    public string ConvertType(byte type)
    {
        string typeName = string.Empty;
        switch (type)
        {
            case SHOP:
                typeName = TextConstant.GetValue(TextConstantName.MATERIAL_SHOP);
                break;
            case LEVEL:
                typeName = TextConstant.GetValue(TextConstantName.MATERIAL_LEVEL);
                break;
            default:
                DEBUG.GYMLog("error");
                break;
        }
        return typeName;
    }

    /// <summary>
    /// Other source types store the path but start no navigation. A SHOP path is cast to
    /// MiscPathNPC to read its npc id.
    /// </summary>
    public void HandleWayFinding(GoodPath propWay)
    {
        mCurPropWay = propWay;
        switch (propWay.sourcetype)
        {
            case SHOP:
                RNpcCell npc = RegionAPI.NpcGet(((MiscPathNPC)propWay).npcId);
                RegionAPI.Navigate(RegionAPI.GetPlayer(), npc, this);
                break;
            case LEVEL:
                // LEVEL paths always lead to NPC TEST_PORTAL; no field of the path is read here.
                RNpcCell portal = RegionAPI.NpcGet(TEST_PORTAL);
                RegionAPI.Navigate(RegionAPI.GetPlayer(), portal, this);
                break;
        }
    }

    protected override void Dispose()
    {
        // Drops the stored path on dispose.
        mCurPropWay = null;
        base.Dispose();
    }

    public void OnCellIdled(IRegionData data, GameObject target)
    {
    }

    public void OnCellIdled(IRegionData data, Vector3 target)
    {
    }

    public bool OnCellIdled(IRegionData data, IRegionData target)
    {
        return false;
    }

    public bool OnCellSelected(IRegionData data)
    {
        return false;
    }

    public void OnCellCreate(IRegionData data)
    {
    }

    public void OnCellDestroy(IRegionData data)
    {
    }

    public void OnCellEnter(IRegionData data)
    {
    }

    public void OnCellQuit(IRegionData data)
    {
    }

    public void OnNavigateCancel(IRegionData data)
    {
    }
}
