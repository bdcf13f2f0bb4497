// Stand-in for NGUI 2.x widgets (UIWidget, UISprite, UISlicedSprite, UIFilledSprite, UILabel, UITexture, UIAtlas, UIFont); global namespace; plain components that keep their values, no drawing.
using UnityEngine;

/// <summary>Base of NGUI's drawn elements: color, alpha, depth and pivot; its size is the transform's local scale (NGUI 2.x).</summary>
public partial class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    [SerializeField]
    protected Color mColor = Color.white;
    [SerializeField]
    protected Pivot mPivot = Pivot.Center;
    [SerializeField]
    protected int mDepth;
    [SerializeField]
    protected Material mMat;
    [SerializeField]
    protected Texture mTex;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public virtual Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    public virtual Texture mainTexture
    {
        get { return mTex != null ? mTex : (mMat != null ? mMat.mainTexture : null); }
        set { mTex = value; }
    }

    public UIPanel panel
    {
        get { return gameObject == null ? null : gameObject.GetComponentInParent<UIPanel>(); }
    }

    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy && mColor.a > 0.001f; }
    }

    /// <summary>The widget's offset in its own unit space given by the pivot (x right, y up).</summary>
    public Vector2 pivotOffset
    {
        get
        {
            float x = mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft ? 0f
                : mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight ? 1f : 0.5f;
            float y = mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight ? 0f
                : mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight ? 1f : 0.5f;
            return new Vector2(x, y);
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.RoundToInt(pos.x);
        pos.y = Mathf.RoundToInt(pos.y);
        pos.z = Mathf.RoundToInt(pos.z);
        transform.localPosition = pos;
    }

    public virtual void MarkAsChanged()
    {
    }
}

/// <summary>An image out of an atlas, found by its sprite name.</summary>
public partial class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360
    }

    [SerializeField]
    private UIAtlas mAtlas;
    [SerializeField]
    private string mSpriteName = "";
    [SerializeField]
    private float mFillAmount = 1f;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public virtual Type type
    {
        get { return Type.Simple; }
    }

    public FillDirection fillDirection { get; set; }

    public bool invert { get; set; }

    public override Material material
    {
        get { return mAtlas != null ? mAtlas.spriteMaterial : base.material; }
        set { base.material = value; }
    }
}

/// <summary>A sprite drawn as nine slices.</summary>
public partial class UISlicedSprite : UISprite
{
    public bool fillCenter { get; set; } = true;

    public override Type type
    {
        get { return Type.Sliced; }
    }
}

/// <summary>A sprite drawn in part (fillAmount).</summary>
public partial class UIFilledSprite : UISprite
{
    public override Type type
    {
        get { return Type.Filled; }
    }
}

/// <summary>A text in a bitmap font.</summary>
public partial class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline
    }

    [SerializeField]
    private string mText = "";
    [SerializeField]
    private UIFont mFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public UIFont font
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public int lineWidth { get; set; }
    public bool multiLine { get; set; } = true;
    public int maxLineCount { get; set; }
    public bool shrinkToFit { get; set; }
    public bool password { get; set; }
    public bool supportEncoding { get; set; } = true;
    public Effect effectStyle { get; set; }
    public Color effectColor { get; set; } = Color.black;
    public Vector2 effectDistance { get; set; } = Vector2.one;

    /// <summary>The text as drawn: without [rrggbb] color codes when supportEncoding is on, '*' for passwords.</summary>
    public string processedText
    {
        get
        {
            string t = mText;
            if (supportEncoding) t = System.Text.RegularExpressions.Regex.Replace(t, @"\[([0-9a-fA-F]{6}|-)\]", "");
            if (password) t = new string('*', t.Length);
            return t;
        }
    }

    public Vector2 relativeSize
    {
        get { return new Vector2(processedText.Length, 1f); }
    }

    public override Material material
    {
        get { return mFont != null ? mFont.material : base.material; }
        set { base.material = value; }
    }
}

/// <summary>A widget drawing a whole texture.</summary>
public partial class UITexture : UIWidget
{
    public Shader shader { get; set; }
    public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

    public override Texture mainTexture
    {
        get { return base.mainTexture; }
        set { base.mainTexture = value; }
    }
}

/// <summary>A set of named sprites on one texture (names only here).</summary>
public partial class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial { get; set; }

    public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

    public System.Collections.Generic.List<string> spriteNames = new System.Collections.Generic.List<string>();

    public System.Collections.Generic.List<string> GetListOfSprites() { return new System.Collections.Generic.List<string>(spriteNames); }
}

/// <summary>A bitmap font (a material and a size here).</summary>
public partial class UIFont : MonoBehaviour
{
    public Material material { get; set; }
    public int size { get; set; } = 16;
    public UIAtlas atlas { get; set; }
}
