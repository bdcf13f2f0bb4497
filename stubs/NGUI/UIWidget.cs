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
}

/// <summary>An image out of an atlas, found by its sprite name.</summary>
public partial class UISprite : UIWidget
{
    [SerializeField]
    private UIAtlas mAtlas;
    [SerializeField]
    private string mSpriteName = "";
    [SerializeField]
    private float mFillAmount = 1f;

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

    public override Material material
    {
        get { return mAtlas != null ? mAtlas.spriteMaterial : base.material; }
        set { base.material = value; }
    }
}

/// <summary>A sprite drawn as nine slices.</summary>
public partial class UISlicedSprite : UISprite
{
}

/// <summary>A sprite drawn in part (fillAmount).</summary>
public partial class UIFilledSprite : UISprite
{
}

/// <summary>A text in a bitmap font.</summary>
public partial class UILabel : UIWidget
{
    [SerializeField]
    private string mText = "";
    [SerializeField]
    private UIFont mFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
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
}

/// <summary>A bitmap font (a material and a size here).</summary>
public partial class UIFont : MonoBehaviour
{
    public Material material { get; set; }
}
