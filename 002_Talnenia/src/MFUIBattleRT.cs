/*
 * Drives the real-time battle overlay: it loads a layout, keeps a minimap with one cloned marker
 * image per tracked unit, and offers attack, defense and muster toggles that arm a map-tag mode.
 * Units enter through AddMiniMapData and leave through RemoveMiniMapData, and each Update moves
 * every marker from world X/Y to canvas coordinates using the extents stored by InitMiniMap. A
 * toggle stores the armed tag type in the map canvas's UserTag. A later click on that canvas
 * converts the touch back to world coordinates and sends it to mInput. SetOnClickMapTag then shows
 * the tag animation, resets UserTag to 0 and clears the toggles.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonAI.ZoneClient;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonAI.Zone;
using Talnenia;

/// <summary>
/// 战斗- 实时
/// </summary>
public class MFUIBattleRT : MFUIFormBase
{
    /// <summary>
    /// Every widget in this form is looked up by name under this root.
    /// </summary>
    private UERoot mRoot;
    /// <summary>
    /// Receiver of map tag commands; while it is null, toggles and map clicks change only local UI
    /// state.
    /// </summary>
    public IInputHandler mInput;

    private UECanvas mCvsMap;
    private UEImageBox mAttackImg;  // 进攻        
    private UEImageBox mDefenseImg; // 防御
    private UEImageBox mMusterImg;  // 集合
    private UEToggleButton mAttackBtn;//进攻
    private UEToggleButton mDefenseBtn;//防御
    private UEToggleButton mMusterBtn;//集合

    /// <summary>
    /// World extents used by both conversions: canvasX = (worldX + m_MapM) * (canvasWidth / m_MapW)
    /// and canvasY = (worldY - m_MapN) * (canvasHeight / m_MapH); they stay 0 until InitMiniMap
    /// runs.
    /// </summary>
    private float m_MapW = 0f;		// actual map size
    private float m_MapH = 0f;		// actual map size
    private float m_MapM = 0f;		// map left bottom vertex coordinate
    private float m_MapN = 0f;		// map left bottom vertex coordinate

    /// <summary>
    /// Both dictionaries are keyed by unit ID and are added to and removed from together;
    /// UpdateTagPos looks up each key of mMapUC in mMapData.
    /// </summary>
    Dictionary<int, UEImageBox> mMapData = new Dictionary<int, UEImageBox>();
    Dictionary<int, UnitCell> mMapUC = new Dictionary<int, UnitCell>();

    public MFUIBattleRT(int index)
    {
        // The index is appended after a literal "0", so index 1 loads "UI_RtType01.gui.xml".
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanzhong/UI_RtType0" + index + ".gui.xml") as UERoot;
        AddChild(mRoot);
        mRoot.TouchPassHere = true;
        TouchPassHere = true;
        // The stage offset is added to X but subtracted from Y.
        mRoot.X += MFUISystem.UIStage.StageOffsetX;
        mRoot.Y -= MFUISystem.UIStage.StageOffsetY;
        Init();
    }

    public override void Init()
    {
        mCvsMap = mRoot.GetUI("Cvs_map") as UECanvas;
        mCvsMap.OnTouchClick = OnClickMapCvs;
        // UserTag 0 means no tag mode is armed, and OnClickMapCvs ignores clicks in that state.
        mCvsMap.UserTag = 0;
        mAttackImg = mRoot.GetUI("Eff_jingong") as UEImageBox;
        mDefenseImg = mRoot.GetUI("Eff_fangyu") as UEImageBox;
        mMusterImg = mRoot.GetUI("Eff_jihe") as UEImageBox;

        mAttackBtn = mRoot.GetUI("Btn_gongji") as UEToggleButton;
        mAttackBtn.IsSelect = false;
        mAttackBtn.OnTouchBegin = OnClickAttack;

        mDefenseBtn = mRoot.GetUI("Btn_fangyu") as UEToggleButton;
        mDefenseBtn.IsSelect = false;
        mDefenseBtn.OnTouchBegin = OnClickDefense;

        mMusterBtn = mRoot.GetUI("Btn_jihe") as UEToggleButton;
        mMusterBtn.IsSelect = false;
        mMusterBtn.OnTouchBegin = OnClickMuster;

        mRoot.GetUI("Btn_suoqi").OnTouchBegin = OnClickStretch;

        // In the YiVSYi battle type the Cvs_xinhao canvas is hidden.
        if (BattleAPI.CsvType == BattleEnum.BattleType.YiVSYi)
        {
            mRoot.GetUI("Cvs_xinhao").Visible = false;
        }
    }
    public override void Dispose()
    {
        mInput = null;
        // Both maps are cleared in the same step so they stay in step.
        mMapData.Clear();
        mMapUC.Clear();
        mCvsMap = null;
        mAttackImg = null;
        mDefenseImg = null;
        mMusterImg = null;
        base.Dispose();
    }

    private void SetPVPMap(string mapName)
    {
        mRoot.GetUI("Cvs_minimap").Visible = true;
        UEImageBox img = mRoot.GetUI("Img_minimap") as UEImageBox;
        // If no image is created, the minimap keeps whatever image it already had, although
        // Cvs_minimap has already been made visible.
        Image map = MFUICommon.CreateImage(mapName, "/dynamic/zhandou/minimap/", ".png");
		if (map != null)
		{
        	img.SetImage(map);
		}
    }

    /// <summary>
    /// 小地图的伸缩
    /// </summary>
    private void OnClickStretch(DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;
        UECanvas cvs = mRoot.GetUI("Cvs_xiaoditu") as UECanvas;

        float x = 0f;
        // The target is computed from the canvas's current X. A click made while an earlier slide
        // is still running therefore offsets from the partly moved position.
        if (btn.IsSelect)
        {
            x = cvs.X - 218;
        }
        else
        {
            x = cvs.X + 218;
        }
        MiniMapMove(cvs, x);
    }

    protected override void Update(float delatTime)
    {
        TimeTick();
    }

    private void TimeTick()
    {
        // Markers are only recomputed while at least one unit is tracked.
        if (mMapData.Count > 0)
        {
            UpdateTagPos();
        }
    }

    /// <summary>
    /// 根据地图数据更新小地图
    /// </summary>
    private void UpdateTagPos()
    {
        // This guard prevents division by zero before InitMiniMap has supplied positive extents.
        // Example: m_MapW 100, canvas width 200, m_MapM 50, world X -10 gives (40) * 2 = 80, minus
        // half the marker width, which centres the marker.
        if (m_MapW > 0 && m_MapH > 0)
        {
            UECanvas cvs = mRoot.GetUI("Cvs_map") as UECanvas;
            foreach (UnitCell uc in mMapUC.Values)
            {
                mMapData[uc.ID].X = (uc.UnitObj.X + m_MapM) * (cvs.Width / m_MapW) - mMapData[uc.ID].Width / 2f;
                // The Y axis subtracts m_MapN, whereas X adds m_MapM.
                mMapData[uc.ID].Y = (uc.UnitObj.Y - m_MapN) * (cvs.Height / m_MapH) - mMapData[uc.ID].Height / 2f;
            }
        }
    }

    private void MiniMapMove(UECanvas cvs, float x)
    {
        // Slides the canvas horizontally to x over 0.75 s with ease-in and keeps its current Y.
        MoveAction ma = new MoveAction();
        ma.TargetX = x;
        ma.TargetY = cvs.Y;
        ma.Duration = 0.75f;
        ma.TransitionsType = (int)CommonUI.Action.TransitionsType.easeIn;
        cvs.AddAction(ma);
    }

    /// <summary>
    /// 初始化小地图
    /// </summary>
    public void InitMiniMap(string mapName, float mapW, float mapH, float mapM, float mapN)
    {
        m_MapW = mapW;
        m_MapH = mapH;
        m_MapM = mapM;
        m_MapN = mapN;
        // An empty or null name updates only the extents and leaves the minimap image unchanged.
        if (!string.IsNullOrEmpty(mapName))
        {
            SetPVPMap(mapName);
        }
    }

    public void AddMiniMapData(UnitCell uc)
    {
        // A duplicate ID is ignored, so each unit has at most one marker.
        if (!mMapData.ContainsKey(uc.ID))
        {
            UEImageBox img = GetMiniMapTag(uc);
            UECanvas cvs = mRoot.GetUI("Cvs_map") as UECanvas;
            // A unit with no matching template is not tracked at all, and calling this again for
            // it retries the lookup.
            if (img != null)
            {
                img.Visible = true;
                mMapData.Add(uc.ID, img);
                mMapUC.Add(uc.ID, uc);
                cvs.AddChild(img);
            }
        }
    }

    public void RemoveMiniMapData(int id)
    {
        // Unknown IDs are ignored.
        if (mMapData.ContainsKey(id))
        {
            mMapData[id].RemoveFromParent(true);
            mMapData[id] = null;	//其实只要remove不释放,后面的mMapData.Remove这句话有没有也无所谓
            mMapData.Remove(id);
            mMapUC.Remove(id);
        }
    }

    /// <summary>
    /// Picks a template widget by unit kind and clones it, so each unit gets its own marker. The
    /// branch order matters: ActorUnit is checked first, then SOLDIER_CAR, then MonsterUnit and
    /// BuilderUnit. The result is null for monsters of type BUILDING or TOUCHER, for low-level
    /// monsters whose force is neither 0 nor 1, for builders of force 0 or 1 whose level is not 2
    /// or 3, and for any other unit class. Example: a MonsterUnit with MonsterLv 3 gets BOSS
    /// whatever its force.
    /// </summary>
    private UEImageBox GetMiniMapTag(UnitCell uc)
    {
        UEImageBox img = null;
        if (uc is ActorUnit) //主角
        {
            img = mRoot.GetUI("wanjiabenshen").Clone() as UEImageBox;
        }
        else if (uc.Info.UType == UnitInfo.UnitType.SOLDIER_CAR) //小地图的战车
        {
            img = mRoot.GetUI("zhonglichejian").Clone() as UEImageBox;
        }
        else if (uc is MonsterUnit)
        {
            if (uc.Info.UType != UnitInfo.UnitType.BUILDING && uc.Info.UType != UnitInfo.UnitType.TOUCHER)
            {
                if (uc.MonsterLv >= 3)  //英雄
                {
                    img = mRoot.GetUI("BOSS").Clone() as UEImageBox;
                }
                else //小兵
                {
                    if (uc.netData.UnitForce == 0) //红色小兵
                    {
                        if (uc.Info.UType == UnitInfo.UnitType.PLAYER) //玩家
                        {
                            img = mRoot.GetUI("Redplayer").Clone() as UEImageBox;
                        }
                        else
                        {
                            img = mRoot.GetUI("RedNPC").Clone() as UEImageBox;
                        }
                    }
                    else if (uc.netData.UnitForce == 1) //蓝色小兵
                    {
                        if (uc.Info.UType == UnitInfo.UnitType.PLAYER) //玩家
                        {
                            img = mRoot.GetUI("Blueplayer").Clone() as UEImageBox;
                        }
                        else
                        {
                            img = mRoot.GetUI("BlueNPC").Clone() as UEImageBox;
                        }
                    }
                }
            }
        }
        else if (uc is BuilderUnit) //1级水晶  2级炮塔  3级主基地 
        {
            if (uc.netData.UnitForce == 0) //红色
            {
                if ((uc as BuilderUnit).BuildingLv == 2)
                {
                    img = mRoot.GetUI("Redpaota").Clone() as UEImageBox;
                }
                else if ((uc as BuilderUnit).BuildingLv == 3)
                {
                    img = mRoot.GetUI("Redhome").Clone() as UEImageBox;
                }
            }
            else if (uc.netData.UnitForce == 1) //蓝色
            {
                if ((uc as BuilderUnit).BuildingLv == 2)
                {
                    img = mRoot.GetUI("Bluepaota").Clone() as UEImageBox;
                }
                else if ((uc as BuilderUnit).BuildingLv == 3)
                {
                    img = mRoot.GetUI("Bluehome").Clone() as UEImageBox;
                }
            }
            else//占领点
            {
                // A builder whose force is neither 0 nor 1 uses the same template as the soldier
                // car.
                img = mRoot.GetUI("zhonglichejian").Clone() as UEImageBox;
            }
        }
        return img;
    }

    private void OnClickMapCvs(DisplayNode sender)
    {
        UECanvas cvs = sender as UECanvas;
        // The type comes from the toggle handlers, which store a MapTag value here.
        int type = cvs.UserTag;

        if (type == 0)
            return;

        // The stage's last touch point is converted into this canvas's local space.
        Point2D p = MFUISystem.UIStage.GetGlobalPoint();
        p = cvs.GlobalToLocal(p);

        // 个人命令直接使用
        if (mInput != null)
        {
            // This reverses the UpdateTagPos formula without the half-width centring. Example:
            // canvas width 200, m_MapW 100, m_MapM 50, touch x 80 gives 80 / 2 - 50 = -10.
            float x = p.x / (mCvsMap.Width / m_MapW) - m_MapM;
            float y = p.y / (mCvsMap.Height / m_MapH) + m_MapN;

            // UserTag is not reset here; the mode stays armed until SetOnClickMapTag runs.
            mInput.MapTagCommand(type, x, y);
        }
    }

    /// <summary>
    /// When isCalculation is true, x and y are placed as canvas coordinates unchanged. Otherwise
    /// they are treated as world coordinates and converted with the minimap formula.
    /// </summary>
    public void SetOnClickMapTag(int type, float x, float y, bool isCalculation = false)
    {
        //type=0直接不标记
        if (type == 0)
        {
            return;
        }

        UEImageBox mapTag = null;
        // Types 1, 2 and 3 select the attack, defense and muster images. Each image is a single
        // shared instance that is moved and re-shown for every tag of its type.
        switch (type)
        {
            case 1:
                mapTag = mAttackImg;
                break;
            case 2:
                mapTag = mDefenseImg;
                break;
            case 3:
                mapTag = mMusterImg;
                break;
        }

        mapTag.Visible = true;
        // PlayCallback hides the image once this animation finishes.
        mapTag.PlayAnimate(0, 3, PlayCallback);
        if (!isCalculation)
        {
            float tagX = (x + m_MapM) * (mCvsMap.Width / m_MapW) - mapTag.Width / 2f;
            float tagY = (y - m_MapN) * (mCvsMap.Height / m_MapH) - mapTag.Height / 2f;
            mapTag.X = tagX;
            mapTag.Y = tagY;
        }
        else
        {
            mapTag.X = x;
            mapTag.Y = y;
        }
        mCvsMap.AddChild(mapTag);
        // Disarms the map-click mode and clears all three toggles.
        mCvsMap.UserTag = 0;
        SetMapCommandState(MapTag.NONE);
    }

    void PlayCallback(IActionCompment callback)
    {
        // The finished component is the tag image that was animated, so it can be cast back and
        // hidden.
        UEImageBox img = callback as UEImageBox;
        img.Visible = false;
    }

    private void OnClickAttack(DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;

        // The handler acts only when the toggle reports selected. On arming it stores the mode and
        // sends the type with -1, -1 as coordinates before any map click.
        if (btn.IsSelect)
        {
            mCvsMap.UserTag = (int)MapTag.ATTACK;
            if (mInput != null)
            {
                mInput.MapTagCommand((int)MapTag.ATTACK, -1, -1);
            }
            SetMapCommandState(MapTag.ATTACK);
        }
    }

    private void OnClickDefense(DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;
        if (btn.IsSelect)
        {
            mCvsMap.UserTag = (int)MapTag.DEFENSE;
            if (mInput != null)
            {
                mInput.MapTagCommand((int)MapTag.DEFENSE, -1, -1);
            }
            SetMapCommandState(MapTag.DEFENSE);
        }
    }

    private void OnClickMuster(DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;
        if (btn.IsSelect)
        {
            mCvsMap.UserTag = (int)MapTag.MUSTER;
            if (mInput != null)
            {
                mInput.MapTagCommand((int)MapTag.MUSTER, -1, -1);
            }
            SetMapCommandState(MapTag.MUSTER);
        }
    }

    /// <summary>
    /// 实时模式的集合,进攻,防御点击状态--加检查状态,防止多个被选取
    /// 应该说:同时只有一种鼠标状态
    /// </summary>
    private void SetMapCommandState(MapTag type)
    {
        // All three are cleared first, so at most one stays selected; MapTag.NONE leaves all off.
        mAttackBtn.IsSelect = false;
        mDefenseBtn.IsSelect = false;
        mMusterBtn.IsSelect = false;

        switch (type)
        {
            case MapTag.ATTACK:
                mAttackBtn.IsSelect = true;
                break;
            case MapTag.DEFENSE:
                mDefenseBtn.IsSelect = true;
                break;
            case MapTag.MUSTER:
                mMusterBtn.IsSelect = true;
                break;
        }
    }
}
