/*
 * Keeps the battle minimap up to date. InitMap sets the map sprite and the world-to-map values,
 * and AddMapData and RemoveMapData keep one marker per unit ID. Update moves every marker once a
 * second from its unit's zone position. Markers are cloned from sign templates chosen by unit
 * type, force and whether the unit is the actor. The left and right buttons slide the map button
 * panel by tween between x 225 and 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Talnenia.Net;
using CommonAI.Zone;
using CommonAI.ZoneClient;

public class BattleMiniMap : MonoBehaviour {

    public UISprite m_Palyer;
    public UISprite m_Sign1;
    public UISprite m_Sign2;
    public UISprite m_Sign3;
    public UISprite m_Sign4;
    public UISprite m_Sign5;
    public UISprite m_Obscure;
    public UISprite m_Map;
    public GameObject m_MapFrame;
    public GameObject m_MapBtn;

    public UISprite mLeft;
    public UISprite mRight;
    private float m_time;
    private List<GameObject> m_ObscureList = new List<GameObject>();
    /// <summary>
    /// m_MapData and m_MapObject share keys: AddMapData writes both and RemoveMapData clears both.
    /// UpdateMap looks up m_MapObject with each key taken from m_MapData.
    /// </summary>
    private Dictionary<int, UnitCell> m_MapData = new Dictionary<int, UnitCell>();

    private Dictionary<int, GameObject> m_MapObject = new Dictionary<int, GameObject>();
    private TweenPosition tp; 
    /// <summary>
    /// These hold the map sprite's local scale, read in Start, which is its size in UI units.
    /// </summary>
    private float mMapW;
    private float mMapH;

    /// <summary>
    /// These hold the world width and height, and below them the world origin X and Y, all supplied
    /// by InitMap.
    /// </summary>
    private float m_MapW;
    private float m_MapH;
    private float m_MapM;
    private float m_MapN;  

    private Vector2 pos = new Vector2();
	void Start () {
        // Only mRight starts visible, and each button hides itself and reveals the other.
        mLeft.gameObject.SetActive(false);
        UIEventListener.Get(mLeft.gameObject).onClick = OnClickLeft;
        UIEventListener.Get(mRight.gameObject).onClick = OnClickRight;
        tp = m_MapBtn.GetComponent<TweenPosition>();
        tp.enabled = false;
        mMapW = m_Map.gameObject.transform.localScale.x;
        mMapH = m_Map.gameObject.transform.localScale.y;
	}

    private void OnClickLeft(GameObject obj)
    {
        tp.enabled = true;
        obj.SetActive(false);
        mRight.gameObject.SetActive(true);
        // Slides from 225 back to 0, the reverse of OnClickRight.
        tp.from = new Vector3(225, 0, 0);
        tp.to = new Vector3(0,0,0);      
        tp.Play(true);
        tp.Reset();
    }

    private void OnClickRight(GameObject obj)
    {
        tp.enabled = true;
        obj.SetActive(false);
        mLeft.gameObject.SetActive(true);
        tp.from = new Vector3(0, 0, 0);
        tp.to = new Vector3(225, 0, 0);
        tp.Play(true);
        tp.Reset();
    }
	void Update () 
    {
        m_time += Time.deltaTime;
        // Markers refresh about once per second. m_time is reset to 0, so leftover time is
        // dropped.
        if (m_time > 1)
        {
            UpdateMap();
            m_time = 0;
        }
	}

    private void UpdateMap()
    {  
        foreach (UnitCell data in m_MapData.Values)
        {
                // UnitObj is cast to ZoneNode to read its X and Y. Only units added through
                // AddMapData are visited.
                pos.x = ((ZoneNode)data.UnitObj).X;
                pos.y = ((ZoneNode)data.UnitObj).Y;
                // Until InitMap supplies a positive world width and height, markers stay where
                // they are, since SetPlayerPos divides by both.
                if (m_MapW > 0 && m_MapH > 0 )               
                {
                    SetPlayerPos(m_MapObject[data.ID], pos);
                }                 
        }
    }
	public void SetPlayerPos(GameObject obj,Vector2 pos)
    {
        if (obj != null)
        {
            obj.transform.localEulerAngles = new Vector3(0,0,0);
            //原点坐标位置                        
            Vector3 newpos = new Vector3((pos.x-m_MapM) * (mMapW / m_MapW), (m_MapN - pos.y) * (mMapH / m_MapH) , -1);
            obj.transform.localPosition = newpos;
        }
    }

    public void InitMap(string map , float mapW , float mapH , float mapM , float mapN)
    {
        // An empty map name hides the button and frame, but the conversion values below are still
        // stored.
        if(string.IsNullOrEmpty(map))
        {
            m_MapBtn.SetActive(false);
            m_MapFrame.SetActive(false);
        }
        else
        {
            m_Map.spriteName = map;
        }
        
        m_MapW = mapW;
        m_MapH = mapH;
        m_MapM = mapM;
        m_MapN = mapN;
    }

    public void AddMapData(UnitCell uc)
    {      
        // Units that get no marker from GetMapObj are not tracked at all.
        GameObject go = GetMapObj(uc);        
        if (go != null)
        {
            go.SetActive(true);

            // A repeated ID replaces both entries, and the earlier marker object is not destroyed
            // here.
            m_MapObject[uc.ID] = go;
            m_MapData[uc.ID] = uc;
        }      
    }
    
    private GameObject GetMapObj(UnitCell uc)
    {
        GameObject go = null;

        // Users: the actor gets m_Sign2, others get m_Sign1 for force 0 and m_Sign5 for force 1,
        // and any other force gets nothing. NPCs get m_Sign4 for force 0 and m_Sign3 otherwise.
        // Every other unit type returns null.
        if (uc.Info.UType == UnitInfo.UnitType.User)
        {
            if (uc.netData.IsActor)
            {
                go = Instantiate(m_Sign2.gameObject) as GameObject;
                go.transform.parent = m_Palyer.gameObject.transform.parent;
            }            
            if (uc.netData.UnitForce == 0 && !uc.netData.IsActor)
            {
                go = Instantiate(m_Sign1.gameObject) as GameObject;
                go.transform.parent = m_Palyer.gameObject.transform.parent;                
            }
            else if (uc.netData.UnitForce == 1 && !uc.netData.IsActor)
            {
                go = Instantiate(m_Sign5.gameObject) as GameObject;
                go.transform.parent = m_Palyer.gameObject.transform.parent;                
            }       
            if (go != null)
            {
                // User markers are scaled to 13, while NPC markers below are scaled to 6.
                go.transform.localScale = new Vector3(13, 13, 0);
            }         
        }
        else if (uc.Info.UType == UnitInfo.UnitType.NPC)
        {
            if (uc.netData.UnitForce == 0)
            {
                go = Instantiate(m_Sign4.gameObject) as GameObject;
                go.transform.parent = m_Palyer.gameObject.transform.parent;                
            }
            else
            {
                go = Instantiate(m_Sign3.gameObject) as GameObject;
                go.transform.parent = m_Palyer.gameObject.transform.parent;
                
            }
            if (go != null)
            {
                go.transform.localScale = new Vector3(6, 6, 0);
            }  
        }
        return go;
    }

    public void RemoveMapData(int id)
    {
        // Only m_MapObject is checked, so an unknown ID does nothing.
        if(m_MapObject.ContainsKey(id))
        {
            m_MapData.Remove(id);
            Destroy(m_MapObject[id]);
            m_MapObject.Remove(id);
        }    
    }

    /// <summary>
    /// Picks one template per unit type. User gets m_Sign2 at scale 13, NPC gets m_Sign4 at scale
    /// 6, Monster clones m_Palyer without reparenting, and any other type gives null.
    /// </summary>
    private GameObject GetObj(UnitInfo.UnitType type)
    {
        GameObject tempUI = null;
        switch (type)
        {
            case UnitInfo.UnitType.User:
                tempUI = Instantiate(m_Sign2.gameObject) as GameObject;
                tempUI.transform.parent = m_Palyer.gameObject.transform.parent;
                tempUI.transform.localScale = new Vector3(13, 13, 0);
                break;
            case UnitInfo.UnitType.Monster:
                tempUI = Instantiate(m_Palyer.gameObject) as GameObject;
                break;
            case UnitInfo.UnitType.NPC:
                tempUI = Instantiate(m_Sign4.gameObject) as GameObject;
                tempUI.transform.parent = m_Palyer.gameObject.transform.parent;
                tempUI.transform.localScale = new Vector3(6, 6, 0);
                break;
            default:
                tempUI = null;
                break;
        }
        return tempUI;
    }

    //迷雾遮挡
    private void CreateObscure()
    {
        // Lays out a 21-column by 10-row grid of 10x10 tiles from the template's origin. Columns
        // run right and rows run down, covering 210 by 100 units at z -10.
        for (int i = 0; i < 21; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                GameObject obj = Instantiate(m_Obscure.gameObject) as GameObject;
                obj.transform.parent = m_Obscure.gameObject.transform.parent;
                obj.transform.localPosition = new Vector3(10 * i,10 * -j,-10);
                obj.transform.localScale = new Vector3(10, 10,1);
                m_ObscureList.Add(obj);
            }
        }
    }

    //消除迷雾
    private void DeleteObscure(GameObject obj)
    {
        // Each tile's edges and the marker's position are turned into integers with y flipped to
        // grow downward. A tile is destroyed and dropped from the list when IsContains accepts
        // them.
        for (int i = 0; i < m_ObscureList.Count; i++)
        {
            int left = (int)m_ObscureList[i].transform.localPosition.x;
            int top = -1 * (int)m_ObscureList[i].transform.localPosition.y;
            int right = (int)m_ObscureList[i].transform.localPosition.x + 10;
            int buttom = -1 * (int)m_ObscureList[i].transform.localPosition.y - 10;
            int posX = (int)obj.transform.localPosition.x;
            int posY = -1 * (int)obj.transform.localPosition.y;
            if (IsContains(left, top, right, buttom, posX, posY))
            {
                Destroy(m_ObscureList[i]);
                m_ObscureList.Remove(m_ObscureList[i]);
            }
        }
    }

    private bool IsContains(int left, int top, int right, int buttom, int x, int y)
    {
        if (x > left && x < top && y > right && y < buttom)
        {
            return true;
        }
        return false;
    }
}
