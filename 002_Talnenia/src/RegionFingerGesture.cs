/*
 * Turns taps and press-holds on the region map into calls on the region's IInputHandler. Awake
 * builds the RegionUIForm and registers with RegionAPI; OnRegionLoaded then supplies the handler
 * and camera, installs the form as HUD filter and enables input, and OnRegionUnloaded undoes all
 * of it. A tap raycasts every collider under the pointer and offers them to the handler first,
 * falling back for a layer-13 hit to a raycast against mask 8192 whose point is sent as a position
 * click; a press-hold sends that point directly.
 */
using UnityEngine;

public class RegionFingerGesture : FingerControlBase, IRegionHandler
{

    public int mFingetID = -1;
    [SerializeField]
    public bool isClicked = false;
    public Vector2 mBeginFingerPos;
    public GameObject[] mSelObjs;

    RaycastHit navHit;
    Ray ray;

    RegionUIForm mRegionUIForm;


    /// <summary>
    /// Assigned from RegionAPI.GetRegionInput in OnRegionLoaded and nulled in OnRegionUnloaded; the
    /// callbacks reach it only after passing the m_bEnable check.
    /// </summary>
    public IInputHandler m_BattleRun;
    float delaytime = 1f;

    bool m_bEnable = false;

    void Awake()
    {
        InitRegionForm();
        RegionAPI.AddHandler(this);
    }
    void OnDestroy()
    {
        RegionAPI.RemoveHandler(this);
    }

    public override bool IsUILayer()
    {
        if (base.IsUILayer())
            return true;
        if (MFUIMgr.GetInstance().IsFullScreenUIActive())
            return true;
        if (MFUIMgr.GetInstance().IsUIPressed())
            return true;
        return false;
    }

    public override void Update()
    {
        base.Update();
    }


    private GameObject[] PickObjects(Vector2 screenPos)
    {
        if (currentCamera == null)
            return null;

        // Returns null, not an empty array, when there is no camera or nothing is hit; RaycastAll
        // does not sort its hits by distance.
        Ray objRay = currentCamera.ScreenPointToRay((Vector3)screenPos);
        RaycastHit[] objHit = Physics.RaycastAll(objRay);
        if (objHit.Length == 0)
            return null;

        GameObject[] objs = new GameObject[objHit.Length];
        for (int i = 0; i < objHit.Length; i++)
        {
            RaycastHit hit = objHit[i];
            objs[i] = hit.collider.gameObject;
        }
        return objs;
    }


    private void SelectPick(GameObject[] objs)
    {
        if (objs == null)
            return;

        if (m_BattleRun.OnFSClick(objs))
            return;

        // Walks the hits from last to first and stops at the first object TapNavObject accepts, so
        // a tap sends at most one navigation click.
        for (int i = objs.Length - 1; i >= 0; --i)
        {
            GameObject e = objs[i];
            if (TapNavObject(e) == true)
                return;
        }
    }

    bool TapNavObject(GameObject e)
    {
        if (e == null)
            return false;

        if (e.layer == 13)
        {
            Ray ray = currentCamera.ScreenPointToRay((Vector3)Input.mousePosition);
            if (Physics.Raycast(ray, out navHit, float.MaxValue, 8192))
            {
                m_BattleRun.OnFSClick(navHit.point);
            }
            // True whenever the object is on layer 13, even if the masked raycast missed, so
            // SelectPick tries no further objects.
            return true;
        }
        return false;
    }


    private void DetectNav()
    {
        if (currentCamera == null)
            return;

        ray = currentCamera.ScreenPointToRay((Vector3)Input.mousePosition);
        if (Physics.Raycast(ray, out navHit, float.MaxValue, 8192))
        {
            m_BattleRun.OnFSClick(navHit.point);
        }
    }

    void InitRegionForm()
    {
        mRegionUIForm = new RegionUIForm(this);
    }


    public override void OnClickCallBack()
    {
        if (!m_bEnable)
            return;

        if (!IsInScreen((Vector2)Input.mousePosition))
            return;
        SelectPick(PickObjects((Vector2)Input.mousePosition));
    }

    public override void OnStationaryCallBack()
    {
        if (!m_bEnable)
            return;

        if (!IsInScreen((Vector2)Input.mousePosition))
            return;
        // The press-hold path skips object picking and writes the shared ray and navHit fields.
        DetectNav();
        return;
    }

    public void Enable(bool flag)
    {
        m_bEnable = flag;
    }
    #region IRegionHandler

    public void OnRegionLoaded(int mapid)
    {
        m_BattleRun = RegionAPI.GetRegionInput();
        currentCamera = RegionAPI.GetRegionCamera().GetCamera();

        MFUISystem.SetHUDFilter(mRegionUIForm);

        m_bEnable = true;
    }

    public void OnRegionUnloaded()
    {
        m_BattleRun = null;
        currentCamera = null;

        MFUISystem.SetHUDFilter(null);
        m_bEnable = false;
    }
    #endregion
}
