/*
 * Material panel class that holds key names for material data, way lists, map ids, source
 * descriptions and NPC coordinates, a limit of two ways, and fields for a file node and a list of
 * ways.
 */
using System;
using CommonUI.UI;
using CommonUI.Node;

using CommonUI.Editor.UI;
using Talnenia.Net;
using CommonUI.Gemo;

public class MFUIStrengthenMaterial
{
    private const String MATERIAL_DATA = "materialData";
    private const String WAY_LIST = "wayList";
    private const String MAP_ID = "mapID";
    private const String SOURCE_DESC = "sourceDesc";

    private const String NPC_X = "NPCX";
    private const String NPC_Y = "NPCY";
    private const String NPC_Z = "NPCZ";

    //---------------------
    private const Int32 MAX_MATERIAL_WAY = 2;
    //--------------------------------------  
    private UIFileNode mMaterialFileNode;
    /// <summary>
    /// Non-generic ArrayList, so its items come back as object.
    /// </summary>
    private System.Collections.ArrayList mWayList;

    private void Start()
    {

    }

    private void Update()
    {
        ;
    }

    public void Init(UIFileNode materialFileNode)
    {


    }


    private void ShowStrengthenMaterial(StrengthenMaterialResponse response)
    {

    }

    private void CloseMaterialPanel(DisplayNode sender)
    {
        ;
    }
    private void InitMaterialCondition()
    {
    }

}
