/*
 * Keeps the function-unlock menu as cells keyed by openFunId, built from ItemManager's openFunMap
 * by LoadDataFormCSV, which has to run before the other methods find anything. Open and Hint set a
 * flag on one cell and roll it up to the parent named by openFunParentId, New clears the new mark
 * on a cell and its parent, and FreshSceneID records which of a cell's NPC ids matches a scene.
 * Unknown ids return false and change nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HUDMenu
{
    //key openFunID
    //key openFunID
    //key openFunID
    Dictionary<int, OpenFunCsvCell> dicMenuCell = new Dictionary<int, OpenFunCsvCell>();

    public HUDMenu()
    {
    }

    public Dictionary<int, OpenFunCsvCell> GetMenuCell()
    {
        return dicMenuCell;
    }

    public int GetCount()
    {
        return dicMenuCell == null ? 0 : dicMenuCell.Count;
    }

    public bool LoadDataFormCSV()
    {
        // Only a null or empty openFunMap returns false. Any exception, such as Add throwing on a
        // duplicate openFunId when loading twice, is logged and ends the loop; cells added before
        // it stay, and the method still returns true.
        try
        {
            if (ItemManager.getInstance.openFunMap == null)
            {
                Debuger.LogError("Csv OpenFunMap is Null");
                return false;
            }
            if (ItemManager.getInstance.openFunMap.Count == 0)
            {
                Debuger.LogError("Csv OpenFunMap is Empty");
                return false;
            }
            foreach(KeyValuePair<int,OpenFunCsv> v in ItemManager.getInstance.openFunMap)
            {
                OpenFunCsvCell cell = new OpenFunCsvCell();
                cell.openFunId = v.Value.openFunId;
                cell.openFunConstant = v.Value.openFunConstant;
                cell.openFunParentId = v.Value.openFunMain;
                cell.openFunIcon = v.Value.openFunIcon;
                cell.openFunName = ItemManager.getInstance.getLanguageText(v.Value.openFunName);
                cell.openFunDesc = ItemManager.getInstance.getLanguageText(v.Value.openFunDesc);
                cell.openFunType = (OpenFunType)v.Value.openFunType;
                // The NPC column is a comma-separated id list; openFunNpcID starts at 0 and is
                // filled only by FreshSceneID.
                cell.openFunNpcIDs = NpcSplit(v.Value.openFunNPC, ',');
                cell.openFunNpcID = 0;
                cell.openFunPlace = (OpenFunPlace)v.Value.openFunPlace;
                cell.openFunBirth = (OpenFunBirth)v.Value.openFunBirth;
                cell.openFunEffect = (OpenFunEffect)v.Value.openFunEffect;
                cell.openFunCloseType = (OpenFunCloseType)v.Value.openFunCloseType;
                cell.openFunPost = v.Value.openFunPost;
                cell.openFunDescOpen = v.Value.openFunDescOpen;
                cell.openFunFollow = v.Value.openFunFollow;
                cell.openFunTarget = v.Value.openFunTarget;
                // The raw type value also chooses the screen anchor, and the raw place value is
                // used unchanged as the position sequence.
                cell.openFunUiPos = ID2UIPos(v.Value.openFunType);
                cell.openFunUiPosSeqeun = ID2UISeques(v.Value.openFunPlace);
                dicMenuCell.Add(cell.openFunId, cell);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return true;
    }


    /// <summary>
    /// Each cell whose NPC list contains sceneid gets openFunNpcID set to it; cells with no match
    /// keep their earlier value. Example: ids [3, 7] with sceneid 7 give 7, and a later call with
    /// sceneid 5 leaves it at 7.
    /// </summary>
    public void FreshSceneID(int sceneid)
    {
        foreach (OpenFunCsvCell v in dicMenuCell.Values)
        {
            if (v.openFunNpcIDs == null)
                continue;
            for(int i=0;i<v.openFunNpcIDs.Length;i++)
            {
                if (v.openFunNpcIDs[i] == sceneid)
                {
                    v.openFunNpcID = sceneid;
                }
            }
        }
    }

    //开启功能 
    public bool Open(bool open, int id, bool update)
    {
        // Returns false for an unknown id, and also when the parent id is not in the table,
        // although by then the child's flags have already been set.
        OpenFunCsvCell cell = null;
        int parentid = 0;
        if (dicMenuCell.TryGetValue(id, out cell))
        {
            cell.IsTurnOn = open;
            cell.IsUpdate = update;
            parentid = cell.openFunParentId;
        }
        else
        {
            return false;
        }
        // Opening a child always turns the parent on. Closing one leaves the parent on only if
        // some child is still turned on, so parent state follows children's IsTurnOn.
        if (parentid != 0)
        {
            if (dicMenuCell.TryGetValue(parentid, out cell))
            {
                if (open)
                {
                    cell.IsTurnOn = open;
                    cell.IsUpdate = update;
                }
                else
                {
                    // The scan includes the cell just closed, which now reads false. Example: with
                    // children A and B on, closing B leaves the parent on; closing A afterwards
                    // turns it off. On close the parent's IsUpdate is cleared in every case.
                    bool hide = false;
                    foreach (OpenFunCsvCell v in dicMenuCell.Values)
                    {
                        if (v.openFunParentId == parentid)
                        {
                            hide |= v.IsTurnOn;
                        }
                    }
                    cell.IsTurnOn = hide;
                    cell.IsUpdate = false;
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    //new 功能
    public bool New(int id)
    {
        // Clears IsNew on the cell and its parent, even when the parent's other children are still
        // new. An unknown id, or a parent id missing from the table, returns false.
        OpenFunCsvCell cell = null;
        int parentid = 0;
        if (dicMenuCell.TryGetValue(id, out cell))
        {
            cell.IsNew = false;
            parentid = cell.openFunParentId;
        }
        else
        {
            return false;
        }
        if (parentid != 0)
        {
            if (dicMenuCell.TryGetValue(parentid, out cell))
            {
                cell.IsNew = false;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    public bool Hint(bool hint, int id)
    {
        // Same roll-up as Open, applied to IsNormalHint, except that a parent id missing from the
        // table is skipped and the call still returns true.
        OpenFunCsvCell cell = null;
        int parentid = 0;
        if (dicMenuCell.TryGetValue(id, out cell))
        {
            cell.IsNormalHint = hint;
            parentid = cell.openFunParentId;
        }
        else
        {
            return false;
        }
        if (parentid != 0)
        {
            if (dicMenuCell.TryGetValue(parentid, out cell))
            {
                if (hint)
                {
                    cell.IsNormalHint = hint;
                }
                else
                {
                    bool hide = false;
                    foreach (OpenFunCsvCell v in dicMenuCell.Values)
                    {
                        if (v.openFunParentId == parentid)
                        {
                            hide |= v.IsNormalHint;
                        }
                    }

                    cell.IsNormalHint = hide;
                }
            }
        }
        return true;
    }

    private OpenFunUIPos ID2UIPos(int openFunType)
    {
        // Types 1 to 4 map to the four anchors, e.g. 3 gives R_B; 0 and any other value give Null.
        switch (openFunType)
        {
            case 0:
                return OpenFunUIPos.Null;
            case 1:
                return OpenFunUIPos.L_T;
            case 2:
                return OpenFunUIPos.R_T;
            case 3:
                return OpenFunUIPos.R_B;
            case 4:
                return OpenFunUIPos.R_C;
            default:
                return OpenFunUIPos.Null;
        }
    }
    private int ID2UISeques(int id)
    {
        return id;
    }
    private int[] NpcSplit(string s, char splt)
    {
        // Null or empty input gives null, which FreshSceneID skips. Each piece that int.TryParse
        // rejects is logged and left as 0, so "12,x,5" gives [12, 0, 5].
        if (string.IsNullOrEmpty(s))
        {
            return null;
        }
        string[] ss = s.Split(splt);
        int[] ret = null;
        if (ss == null)
        {
            int id = 0;
            if (!int.TryParse(s, out id))
            {
                Debuger.LogError("HUDMenuCell.Split " + s);
            }
            ret = new int[] { id };
            return ret;
        }
        ret = new int[ss.Length];
        for (int i = 0; i < ss.Length; i++)
        {
            if (!int.TryParse(ss[i], out ret[i]))
            {
                Debuger.LogError("HUDMenuCell.Split " + s);
            }
        }
        return ret;
    }
}
