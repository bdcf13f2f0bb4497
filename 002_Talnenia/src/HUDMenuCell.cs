/*
 * One function-unlock entry copied from an OpenFunCsv row by HUDMenu.LoadDataFormCSV. IsTurnOn,
 * IsNormalHint, IsUpdate and IsNew are runtime state that HUDMenu's Open, Hint and New change,
 * with IsNew starting true, and openFunNpcID stays 0 until FreshSceneID matches a scene.
 */
using UnityEngine;

//开启功能ID
public class OPenFunID
{
}

public class OpenFunCsvCell
{
    public bool IsTurnOn = false;
    public bool IsNormalHint = false;
    public bool IsUpdate = false;
    public int openFunId;
    public string openFunConstant;
    public string openFunIcon;
    public int openFunParentId;
    public string openFunName;
    public string openFunDesc;
    public int openFunTarget;
    public int openFunNpcID = 0;
    public int[] openFunNpcIDs = null;
    public bool IsNew = true;
    public OpenFunType openFunType = OpenFunType.Null;
    public OpenFunPlace openFunPlace;
    public OpenFunBirth openFunBirth;
    public OpenFunEffect openFunEffect = OpenFunEffect.Null;
    public OpenFunCloseType openFunCloseType = OpenFunCloseType.Null;
    public int openFunPost = 0;
    public int openFunFollow = 0;
    public int openFunDescOpen = 0;
    public OpenFunUIPos openFunUiPos;
    public int openFunUiPosSeqeun = 0;
}
