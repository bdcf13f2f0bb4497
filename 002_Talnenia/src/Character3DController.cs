/*
 * Keeps one preview model per profession for the character screens, built through the Assembler,
 * and shows the requested one under m_Model while hiding the rest. MFStart subscribes to the
 * Assembler's OnFinishLoading event and requests professions 1 and 3. HandleModelProf then parents
 * each finished object to m_Model, copies its layer and marks its cell done. The static Update3D
 * is the entry point. Pack mode focuses the feature camera on the model, while other modes toggle
 * the camera and model and render once. When opening, Update3D records the type, canvas and
 * profession and asks the Assembler to update the cell's appearance. In view mode, each finished
 * load rebuilds a render texture and a Texture2D, and OnPostRender copies the camera output into
 * the texture shown on the canvas. The dictionary and m_Instance are static, so MFAwake must have
 * run before any static method is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Talnenia.Net;
using System;

public class Character3DController : MFMonoBehaviour, IScene
{
    private const string TAG = "Character3DController";
    public Material ShowMat;
    private OpenType mType;
    private byte mProf;
    private CommonUI.Editor.UI.UECanvas mUECanvas;
    private Texture2D mTex;
    private RenderTexture targetTexture;
    private CommonUI_Unity3D.Impl.UnityImage image;
    public GameObject m_Model;
    public GameObject m_Camera;
    protected RidingEffect mRidingEffectWeapon;
    public delegate void         PostRenderDelegate();
    public PostRenderDelegate    PostRender;
    /// <summary>
    /// Default appearance for profession 3. LoadProfModel uses it, and Update3D falls back to it
    /// when no info is passed.
    /// </summary>
    public AssemblerInfo m_Data_AvatarInfo_SS = new AssemblerInfo(0, "ss", "ss_head_0000", "ss_body_0000", "weapon2001", string.Empty, string.Empty, string.Empty, string.Empty);

    /// <summary>
    /// Default appearance for profession 1, used in the same two places as the profession 3
    /// default.
    /// </summary>
    public AssemblerInfo m_Data_AvatarInfo_ZS = new AssemblerInfo(0, "zs", "zs_head_0000", "zs_body_0000", "weapon0001", string.Empty, string.Empty, string.Empty, string.Empty);

    /// <summary>
    /// One preview per profession. ID is the Assembler handle returned by Create. GO stays null and
    /// isDone false until HandleModelProf receives that ID.
    /// </summary>
    public class CharactorCell
    {
        public byte prof;
        public uint ID;
        public GameObject GO;       
        public bool isDone;
    }
    /// <summary>
    /// Static and keyed by profession, so at most one cell exists per profession value. It is
    /// emptied on destroy and on leaving a scene.
    /// </summary>
    private static Dictionary<byte, CharactorCell> mCharactorCellList = new Dictionary<byte, CharactorCell>();
    /// <summary>
    /// Update3D dereferences this without a check, so it may only be called while an instance is
    /// awake.
    /// </summary>
    private static Character3DController m_Instance = null;
    protected override void MFAwake()
    {
        base.MFAwake();
        m_Instance = this;
    }

    protected override void MFStart()
    {
        base.MFStart();
        // Subscribing before the two loads below means their completions reach HandleModelProf.
        Assembler.GetInstance().OnFinishLoading += HandleModelProf;
        SceneManager.AddListener(this);
        // Only professions 1 and 3 are requested here. Update3D with open set indexes the
        // dictionary by profession, so an unloaded profession throws KeyNotFoundException there.
        LoadProfModel(1);
        LoadProfModel(3);
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
        SceneManager.RemoveListen(this);
        Assembler.GetInstance().OnFinishLoading -= HandleModelProf;
        mCharactorCellList.Clear();
        m_Instance = null;
    }

    public void HandleOnEnterScene(SceneManager sender)
    {
    }

    /// <summary>
    /// Re-activates every model before emptying the dictionary. After this, Update3D with open set
    /// throws until cells are added again.
    /// </summary>
    public void HandleOnLeaveScene(SceneManager sender)
    {
        if (mCharactorCellList != null)
        {
            foreach (CharactorCell cell in mCharactorCellList.Values)
            {
                if (cell.GO != null)
                {
                    cell.GO.SetActive(true);
                }
            }
            mCharactorCellList.Clear();
        }
    }

    /// <summary>
    /// A duplicate profession only logs a warning. Professions 2 and 255, and unknown values, still
    /// call Create, but with a null AssemblerInfo.
    /// </summary>
    private void LoadProfModel(byte prof)
    {
        if (!mCharactorCellList.ContainsKey(prof))
        {
            CharactorCell cell = new CharactorCell();
            cell.prof = prof;

            AssemblerInfo assemblerInfo = null;
            switch (prof)
            {
                case 1:
                    assemblerInfo = m_Instance.m_Data_AvatarInfo_ZS;
                    break;
                case 2:
                    break;
                case 3:
                    assemblerInfo = m_Instance.m_Data_AvatarInfo_SS;
                    break;
                case 255:
                    assemblerInfo = null;
                    break;
                default:
                    Debuger.LogError("prof error");
                    break;
            }
            // The returned ID is what HandleModelProf later matches against the id it is given.
            cell.ID = Assembler.GetInstance().Create(assemblerInfo, this, 0);
            cell.GO = null;
            mCharactorCellList.Add(prof, cell);
        }
        else
        {
            Debuger.LogWarning("Repeat Add");
        }
    }

    /// <summary>
    /// Non-pack display: shows the matching profession and hides the others. Cells still loading
    /// (GO null) are skipped. The camera is rendered once at the end, even when closing.
    /// </summary>
    private void ShowProModel(bool open, byte prof)
    {
        if (open)
        {
            m_Camera.SetActive(true);
            m_Model.SetActive(true);
        }
        else
        {
            m_Camera.SetActive(false);
            m_Model.SetActive(false);
        }

        foreach (CharactorCell cell in mCharactorCellList.Values)
        {
            if (cell.GO != null)
            {
                if (prof == cell.prof)
                {
                    Transform[] trans = cell.GO.GetComponentsInChildren<Transform>();
                    foreach (Transform child in trans)
                    {
                        if (child.gameObject != null)
                        {
                            // Every descendant takes m_Model's layer so the preview camera, which
                            // draws by layer, includes the whole model.
                            child.gameObject.layer = m_Model.layer;
                        }
                    }
                    cell.GO.SetActive(true);
                    m_Instance.Play(cell.GO);
                }
                else
                {
                    cell.GO.SetActive(false);
                }
            }
        }
        // Manual render. In view mode the camera targets the texture built by CreateTexture, and
        // OnPostRender copies the result out.
        m_Camera.camera.Render();
    }

    /// <summary>
    /// Pack display: instead of rendering, plays idle, rebuilds the weapon effect and focuses the
    /// feature camera on the model and canvas with a fixed 1.48 factor.
    /// </summary>
    private void SetModel(byte prof, CommonUI.Editor.UI.UECanvas canvas)
    {
        foreach (CharactorCell cell in mCharactorCellList.Values)
        {
            if (cell.GO != null)
            {
                if (prof == cell.prof)
                {
                    cell.GO.SetActive(true);
                    m_Instance.Play(cell.GO);
                    m_Instance.RefreshEffect(cell.GO);
                    RegionAPI.FeatureCameraFocus(cell.GO, canvas, 1.48f);
                }
                else
                {
                    cell.GO.SetActive(false);
                }
            }
        }
    }

    public static void Update3D(bool open, byte prof, OpenType type, AssemblerInfo info = null, CommonUI.Editor.UI.UECanvas canvas = null)
    {
        if (info != null)
        {
            var str = JsonFx.Json.JsonWriter.Serialize(info);
            Debuger.Log(open + " " + NetConstant.GetResNameByProf(prof) + " " + str);
        }

        // Resets any rotation left by RotateModel each time the preview is opened or closed.
        m_Instance.m_Model.transform.localEulerAngles = new Vector3(0, 0, 0);

        if (type == OpenType.CHARATOR_PACK)
        {
            if (!open)
            {
                // Closing pack mode drops the texture references without destroying them.
                if (m_Instance.mTex != null)
                {
                    m_Instance.mTex = null;
                }
                if (m_Instance.targetTexture != null)
                {
                    m_Instance.targetTexture = null;
                }
                RegionAPI.FeatureCameraUnFocus();
                m_Instance.m_Model.SetActive(false);
            }
            else
            {
                m_Instance.SetModel(prof, canvas);
                m_Instance.m_Model.SetActive(true);
            }
        }
        else
        {
            m_Instance.ShowProModel(open, prof);
        }

        // State is reset before the early return. A close therefore leaves CLOSE, no canvas and
        // profession 0, which disables CreateTexture and the deferred SetModel in HandleModelProf.
        m_Instance.mType = OpenType.CHARATOR_CLOSE;
        m_Instance.mUECanvas = null;
        m_Instance.mProf = 0;
        // Without explicit info, professions 1 and 3 use their defaults. Professions 2 and 255
        // keep null.
        if (info == null)
        {
            switch (prof)
            {
                case 1:
                    info = m_Instance.m_Data_AvatarInfo_ZS;
                    break;
                case 2:
                    break;
                case 3:
                    info = m_Instance.m_Data_AvatarInfo_SS;
                    break;
                case 255:
                    info = null;
                    break;
                default:
                    Debuger.LogError("prof error");
                    break;
            }
        }

        if (!open)
            return;

        CharactorCell cell = mCharactorCellList[prof];
        m_Instance.mType = type;
        m_Instance.mUECanvas = canvas;
        m_Instance.mProf = prof;

        // The Assembler's OnFinishLoading event, if raised for this ID, reaches HandleModelProf,
        // which reads the type, canvas and profession stored just above.
        Assembler.GetInstance().Update(cell.ID, info);
    }

    /// <summary>
    /// Runs only in view mode with a canvas. It frees the previous textures, then builds both
    /// textures at the canvas size: a 512 by 256 canvas gives 512 by 256 textures, with a 32-bit
    /// depth buffer on the render texture.
    /// </summary>
    private void CreateTexture()
    {
        if (m_Instance.mUECanvas != null && m_Instance.mType == OpenType.CHARATOR_VIEW)
        {
            int w = (int)m_Instance.mUECanvas.Width;
            int h = (int)m_Instance.mUECanvas.Height;
            if (m_Instance.mTex != null)
                Destroy(m_Instance.mTex);
            if (m_Instance.targetTexture != null)
            {
                m_Instance.m_Camera.camera.targetTexture = null;
                m_Instance.targetTexture.Release();
                Destroy(m_Instance.targetTexture);
            }
            m_Instance.mTex = new Texture2D(w, h, TextureFormat.ARGB32, false);
            m_Instance.targetTexture = new RenderTexture(w, h, 32, RenderTextureFormat.ARGB32);
            m_Instance.m_Camera.camera.targetTexture = m_Instance.targetTexture;
            m_Instance.image = new CommonUI_Unity3D.Impl.UnityImage(m_Instance.mTex, w, h, TAG);
            m_Instance.mUECanvas.SetImage(m_Instance.image, null);
        }
    }

    /// <summary>
    /// Disposes only the UI image wrapper. The textures themselves are destroyed in CreateTexture
    /// on the next rebuild.
    /// </summary>
    private void DestoryTexture()
    {
        if (m_Instance.mUECanvas != null && m_Instance.mType == OpenType.CHARATOR_VIEW)
        {
            if (m_Instance.image != null)
                m_Instance.image.Dispose();
            m_Instance.image = null;
        }
    }

    /// <summary>
    /// Runs for every Assembler load completion and rebuilds the view textures each time, before
    /// the ID is even matched. The first completion for a cell fetches its object, parents it at
    /// the origin of m_Model and marks the cell done. Later completions for the same ID only re-run
    /// SetModel when an open pack view was recorded by Update3D.
    /// </summary>
    private void HandleModelProf(uint id)
    {
        if (m_Instance == null)
            return;
        DestoryTexture();
        CreateTexture();
        foreach (CharactorCell cell in mCharactorCellList.Values)
        {
            if (id == cell.ID)
            {
                if (cell.GO == null)
                {
                    cell.GO = Assembler.GetInstance().GetObject(cell.ID);
                    cell.GO.SetActive(true);
                    cell.GO.transform.parent = m_Model.transform;
                    cell.GO.transform.localPosition = Vector3.zero;
                    cell.GO.transform.localEulerAngles = Vector3.zero;

                    Transform[] trans = cell.GO.GetComponentsInChildren<Transform>();
                    foreach (Transform child in trans)
                    {
                        if (child.gameObject != null)
                        {
                            child.gameObject.layer = m_Model.layer;
                        }
                    }
                    cell.isDone = true;
                }
                if (mProf != 0 && mUECanvas != null && mType == OpenType.CHARATOR_PACK)
                {
                    m_Instance.SetModel(mProf, mUECanvas);
                }

                // IDs are unique per cell, so the search stops at the first match.
                return;
            }
        }
    }

    /// <summary>
    /// Replaces any previous RidingEffect with a new one on the given model. Only the fashion entry
    /// with key 1 feeds its chartlet to the effect.
    /// </summary>
    private void RefreshEffect(GameObject go)
    {
        if (mRidingEffectWeapon != null)
        {
            Destroy(mRidingEffectWeapon);
            mRidingEffectWeapon = null;
        }
        mRidingEffectWeapon = go.AddComponent<RidingEffect>();

        foreach(KeyValuePair<byte, GFashionItem> item in GameSystem.GetInstance().GetFashionSystem().fashionItemList)
        {
            GFashionItem fashionItem = item.Value;
            if(item.Key == 1)
            {
                mRidingEffectWeapon.UpdateEffect(fashionItem.chartlet);
            }
            
        }
    }

    /// <summary>
    /// Does nothing once the canvas or render texture has been cleared. Otherwise it reads a
    /// rectangle the size of the render texture into mTex at its origin, and Apply uploads it.
    /// </summary>
    public void OnPostRender()
    {
        if (mUECanvas == null || targetTexture == null)
            return;
        mTex.ReadPixels(new UnityEngine.Rect(0, 0, targetTexture.width, targetTexture.height), 0, 0);
        mTex.Apply();
    }

    /// <summary>
    /// Loops the idle clip when the model has one and culls animation by renderer visibility.
    /// Models without an Animation component get no wing animation either.
    /// </summary>
    void Play(GameObject obj)
    {
        Animation ani = obj.GetComponent<Animation>();
        if (ani != null)
        {
            AnimationState state = ani["n_idle"];
            if (state != null)
            {
                state.wrapMode = WrapMode.Loop;
            }
            ani.Play("n_idle");
            ani.cullingType = AnimationCullingType.BasedOnRenderers;
            PlayAnimation(obj);
        }
    }

    /// <summary>
    /// GetComponentsInChildren includes the root itself. Only the first transform named "wing" gets
    /// the looping run clip.
    /// </summary>
    private void PlayAnimation(GameObject o)
    {
        Transform[] trans = o.GetComponentsInChildren<Transform>();

        for (int j = 0; j < trans.Length; ++j)
        {
            if (trans[j].name.Equals("wing"))
            {
                GameObject childObj = trans[j].gameObject;
                childObj.animation.wrapMode = WrapMode.Loop;
                childObj.animation.Play("n_run");
                break;
            }
        }
    }

    /// <summary>
    /// Waits for at least one cell to finish, since the flags are ORed. The check repeats once per
    /// frame until a cell has loaded.
    /// </summary>
    public void HandlePrepareEnterScene(SceneManager sender, PrepareDone done)
    {
        StartCoroutine(WaitPrepareEnterScene(done));
    }

    /// <summary>
    /// With an empty dictionary, for example after HandleOnLeaveScene, the flag stays false, so
    /// done is not called until a cell is added and finishes loading.
    /// </summary>
    private IEnumerator WaitPrepareEnterScene(PrepareDone done)
    {
        while (true)
        {
            bool flag = false;
            foreach (var cell in mCharactorCellList.Values)
            {
                flag |= cell.isDone;
            }

            if (flag)
            {
                break;
            }
            yield return null;
        }
        done(this, 1.0f);
    }

    /// <summary>
    /// Leaving needs no waiting and reports full progress at once.
    /// </summary>
    public void HandlePrepareLeaveScene(SceneManager sender, PrepareDone done)
    {
        done(this, 1.0f);
    }

    /// <summary>
    /// Rotations accumulate on m_Model until Update3D resets the angles to zero.
    /// </summary>
    public static void RotateModel(float xAngle, float yAngle, float zAngle)
    {
        if (m_Instance != null && m_Instance.m_Model != null)
        {
            m_Instance.m_Model.transform.Rotate(xAngle, yAngle, zAngle);
        }
    }
    public static void SyncFeatureCamera()
    {
        RegionAPI.SyncFeatureCamera();
    }
    /// <summary>
    /// VIEW renders into a canvas texture, PACK uses the feature camera, and CLOSE is stored after
    /// any close.
    /// </summary>
    public enum OpenType
    {
        CHARATOR_VIEW = 0,
        CHARATOR_PACK,
        CHARATOR_CLOSE,
    }
}
