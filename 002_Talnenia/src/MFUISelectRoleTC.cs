/*
 * Builds the top layer of the role-selection screen from its GUI layout and hangs five sub-panels
 * (BR, BL, CC, R, TR) under the loaded root, then starts their entry animations. Once per frame,
 * Update calls ReFreshData. That method refreshes R and BL only while RoleSystem's select cache
 * has bIsUpdateData set, and then clears the flag. SwitchRoleInfo writes the chosen profession
 * into that same cache and maps it to a skin type. It then repaints R and BL through SetId and
 * asks the login animation manager to switch the model, with ShowObject as the usual finish
 * callback. Init must see the controls that FindCompment looks up. UnInit stops animations before
 * detaching sub-panels.
 */
using UnityEngine;
using CommonUI.UI;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public class MFUISelectRoleTC : MFUIFormBase
{
     //选角画面底图
     private UECanvas CanTop;
     private UECanvas CanTop_RongQi;
     private UEImageBox ImgHeiTiao;

     private UERoot mRoot;

     private MFUISelectRoleBR mMFUISelectRoleBR;
     private MFUISelectRoleBL mMFUISelectRoleBL;
     private MFUISelectRoleCC mMFUISelectRoleCC;
     private MFUISelectRoleR mMFUISelectRoleR;
     private MFUISelectRoleTR mMFUISelectRoleTR;
     /// <summary>
     /// Set by FindCompment so that a repeated Init does not look the named controls up again.
     /// </summary>
     private bool mHasFindCompment = false;
     //选角特效动画ccuicontainer
     private MFUILoginSwitchAnim m_TitleLoginSwitchAnim;
     #region UI组件命名（减少GC）
     /// <summary>
     /// Node names looked up in the loaded layout tree; the lookups cast with "as", so a missing or
     /// differently typed node yields null and fails later when used.
     /// </summary>
     private string CANTOP = "Top";
     private string CANTOP_RONGQI = "T_rongqi";
     private string IMGHAITIAO = "heitiao";


     #endregion
     public MFUISelectRoleTC()
     {
         LoadFile();
     }

    public override uint GetID()
     {
         return MFUIConstant.UI_ID_SelectRolePanel;
     }
     /// <summary>
     /// Runs from the constructor: loads the layout, attaches its root to this form, then calls
     /// Init, which needs the root to be present.
     /// </summary>
     private void LoadFile()
     {
         mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_TOP.gui.xml") as UERoot;
         AddChild(mRoot);

         Init();
     }

     //更新
     public void ReFreshData()
     {
         // Returns early when RoleSystem is absent or nothing is pending. After R and BL are
         // refreshed, the flag is cleared so the work runs once per change rather than every
         // frame.
         RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>();
         if (roleSystem==null)
         {
             return;
         }
         if (!roleSystem.m_MFUISelectCacheData.bIsUpdateData)
         {
             return;
         }
         if (mMFUISelectRoleR != null)
          {
              mMFUISelectRoleR.UpdateData();
          }
         if(mMFUISelectRoleBL!=null)
         {
             mMFUISelectRoleBL.InitRole();
         }
         roleSystem.m_MFUISelectCacheData.bIsUpdateData = false;
     }
     protected override void Update(float delatTime)
     {
         base.Update(delatTime);
         // Polls each frame, so any code that sets bIsUpdateData gets the panels refreshed on the
         // next Update.
         ReFreshData();
     }

    public string GetRoleName()
     {
         return mMFUISelectRoleCC.GetName();
     }

    public byte GetRoleProf()
     {
          RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>();
         // Reads the profession that SwitchRoleInfo stored in the shared cache, not a value held
         // by this panel.
         byte prof = roleSystem.m_MFUISelectCacheData.GetSelectProf();
         return prof;        
     }


     protected override void FindCompment()
     {
         // The form, its root and CanTop are all marked TouchPassHere.
         TouchPassHere = true;
         mRoot.TouchPassHere = true;

         CanTop = mRoot.GetUI(CANTOP) as UECanvas;
         CanTop.TouchPassHere = true;

         CanTop_RongQi = mRoot.GetUI(CANTOP_RONGQI) as UECanvas;

         ImgHeiTiao = mRoot.GetUI(IMGHAITIAO) as UEImageBox;
         mHasFindCompment = true;
     }

     public override void Init()
     {
         if (!mHasFindCompment)
         {
             FindCompment();
         }

         // Each sub-panel is created only while its field is null, so calling Init again adds no
         // duplicates; BR and BL receive this form as their owner.
         if (mMFUISelectRoleBR == null)
         {
             mMFUISelectRoleBR = new MFUISelectRoleBR(this);
             mRoot.AddChild(mMFUISelectRoleBR);
         }

         if (mMFUISelectRoleBL == null)
         {
             mMFUISelectRoleBL = new MFUISelectRoleBL(this);
             mRoot.AddChild(mMFUISelectRoleBL);
         }

         if (mMFUISelectRoleCC == null)
         {
             mMFUISelectRoleCC = new MFUISelectRoleCC();
             mRoot.AddChild(mMFUISelectRoleCC);
         }
         if (mMFUISelectRoleR == null)
         {
             mMFUISelectRoleR = new MFUISelectRoleR();
             mRoot.AddChild(mMFUISelectRoleR);
         }
         if (mMFUISelectRoleTR == null)
         {
             mMFUISelectRoleTR = new MFUISelectRoleTR();
             mRoot.AddChild(mMFUISelectRoleTR);
         }

         CanTop.TouchPassHere = true;

         // CanTop moves up by the stage's vertical offset, and the black strip grows by twice the
         // horizontal offset. For example, an offset of 40 turns a 1280-wide strip into 1360.
         // These are relative changes, so each Init call applies them again.
         CanTop.Y -= MFUISystem.UIStage.StageOffsetY;
         ImgHeiTiao.setSize(ImgHeiTiao.Width + MFUISystem.UIStage.StageOffsetX * 2, ImgHeiTiao.Height);

         // Must follow sub-panel creation: InitSwitchAnim calls BL without a null check.
         InitSwitchAnim();
     }

     public override void UnInit()
     {
         // Clears the title animation, stops the sub-panel animations, then removes each sub-panel
         // from the root, passing its own IsDynamicUI flag. Fields are nulled so a later Init
         // rebuilds them.
         m_TitleLoginSwitchAnim = null;
         UnitSwitchAnim();
         CanTop = null; 
         if (mMFUISelectRoleBR != null)
         {
             bool dynamic = mMFUISelectRoleBR.IsDynamicUI();
             mRoot.RemoveChild(mMFUISelectRoleBR, dynamic);

             mMFUISelectRoleBR = null;
         }

         if (mMFUISelectRoleBL != null)
         {
             bool dynamic = mMFUISelectRoleBL.IsDynamicUI();
             mRoot.RemoveChild(mMFUISelectRoleBL, dynamic);

             mMFUISelectRoleBL = null;
         }

         if (mMFUISelectRoleCC != null)
         {
             bool dynamic = mMFUISelectRoleCC.IsDynamicUI();
             mRoot.RemoveChild(mMFUISelectRoleCC, dynamic);

             mMFUISelectRoleCC = null;
         }

         if (mMFUISelectRoleR != null)
         {
             bool dynamic = mMFUISelectRoleR.IsDynamicUI();
             mRoot.RemoveChild(mMFUISelectRoleR, dynamic);
             
             mMFUISelectRoleR = null;
         }
         if (mMFUISelectRoleTR != null)
         {
             bool dynamic = mMFUISelectRoleTR.IsDynamicUI();
             mRoot.RemoveChild(mMFUISelectRoleTR, dynamic);
             mMFUISelectRoleTR = null;
         }
     }

    //动态UI
    public override bool IsDynamicUI()
     {
         return true;
     }
    ///是否全屏
    public override bool IsFullScreen()
     {
         return false;
     }

    protected override void CloseSelf()
     {
        MFUIMgr.CloseUIPanel(GetID());
     }

    public override void Dispose()
    {
        // UnInit runs before the base Dispose, so the sub-panels are detached while the root is
        // still valid.
        UnInit();
        Destory();
        base.Dispose();
    }
    private void Destory()
    {
    }

     #region 开场动画
    /// <summary>
     /// 开场入场动画
     /// </summary>
     private void InitSwitchAnim()
     {
         m_TitleLoginSwitchAnim = new MFUILoginSwitchAnim();
         // Slides the T_rongqi canvas from (0, -50) to (0, 0), passing 0.4 and 6 as the last
         // InitPosition arguments. The four sub-panels then start their own entry animations.
         m_TitleLoginSwitchAnim.InitPosition(new Vector2(0f, -50.0f), new Vector2(0, 0), CanTop_RongQi, (float)(0.4), 6);
         mMFUISelectRoleBL.ShowAnimBL();
         if (mMFUISelectRoleBR!=null)
         {
             mMFUISelectRoleBR.ShowAnimBR();
         }

         if (mMFUISelectRoleCC!=null)
         {
             mMFUISelectRoleCC.ShowAnimCC();
         }
         if (mMFUISelectRoleTR!=null)
         {
             mMFUISelectRoleTR.ShowAnimTR();
         }
     }
     /// <summary>
     /// 开场入场动画
     /// </summary>
     private void ShowSwitchAnim()
     {
         // Only R's animation is played here; this runs from ShowObject once the role-switch slide
         // finishes.
         if (mMFUISelectRoleR != null)
         {
             mMFUISelectRoleR.ShowAnimR();
         }
     }
     private void UnitSwitchAnim()
     {
         if (m_TitleLoginSwitchAnim != null)
         {
             m_TitleLoginSwitchAnim.UnInitPosition();
             m_TitleLoginSwitchAnim = null;
         }
         if (mMFUISelectRoleBL!=null)
         {
             mMFUISelectRoleBL.UnInitPosition();
         }
         if (mMFUISelectRoleR!=null)
         {
             mMFUISelectRoleR.UnInitPosition();
         }
         if (mMFUISelectRoleCC!=null)
         {
             mMFUISelectRoleCC.UnInitPosition();
         }
         if (mMFUISelectRoleBR != null)
         {
             mMFUISelectRoleBR.UnInitPosition();
         }
         if (mMFUISelectRoleBR!=null)
         {
             mMFUISelectRoleBR.UnInitPosition();
         }
         if (mMFUISelectRoleTR!=null)
         {
             mMFUISelectRoleTR.UnInitPosition();
         }
     }
     #endregion

    public void InitSelectRole()
    {
        // Opens on profession 1 with no camera animation.
        SwitchRoleInfo(1, false);
    }

     public void SwitchRoleInfo(byte type,bool isPlayCamAnim)
     {
         RoleSystem mroleroleSystem = GameSystem.GetGameSystem<RoleSystem>();
         // RoleSystem.CurrentLock is cleared before switching. ShowObject is passed as the finish
         // handler so R animates in after the slide.
         mroleroleSystem.CurrentLock = false;
         SwitchRoleInfo(type, new FinishSlideHandler(ShowObject), isPlayCamAnim);
     }

     public void SwitchRoleInfo(byte type, FinishSlideHandler finishSlideHandler, bool isPlayCamAnim = true)
     {
         RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>();
         // The profession is stored first, so SetId and GetRoleProf already see the new value.
         roleSystem.m_MFUISelectCacheData.SetSelectProf(type);
         if (mMFUISelectRoleTR!=null)
         {
             mMFUISelectRoleR.UnInitPosition();
         }
         // Profession to skin: 1 and 2 give skin 0, 3 gives skin 1, and any other value keeps the
         // default 0.
         int skinType = 0;
         switch (type)
         {
             case 1:
                 skinType = 0;
                 break;
             case 2:
                 skinType = 0;
                 break;
             case 3:
                 skinType = 1;
                 break;
             default:
                 break;
         }

         // Repaints R's role info and toggles BL for the stored profession.
         SetId();

         LoginAnimMgr loginAnim = GameSystem.GetGameSystem<RoleSystem>().GetLoginAnim();
         // Without a login animation manager, the profession is still saved and the panels
         // repainted, but CurrentRoleType is not updated and no model switch or finish callback
         // happens.
         if (loginAnim != null)
         {
             GameSystem.GetGameSystem<RoleSystem>().CurrentRoleType = type;

             loginAnim.SwitchRoleAnim(skinType, finishSlideHandler, isPlayCamAnim);
         }
     }



     public void SetId()
     {
         
         if (mMFUISelectRoleR != null)
         {
             mMFUISelectRoleR.PaintRoleInfo();
         }
         if (mMFUISelectRoleBL!=null)
         {
             mMFUISelectRoleBL.ToggleRole();
         }
     }



     public void ShowObject()
     {
         ShowSwitchAnim();
     }
}
