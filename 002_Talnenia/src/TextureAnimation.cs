/*
 * Plays a flipbook from a RowCount by ColCount texture on a per-object copy of the material,
 * choosing the frame from the time elapsed since StartTime. Start sets the cell scale and the
 * first cell. Update moves the texture offset only when the frame changes, and a non-looping run
 * sets End on its last frame.
 */
using UnityEngine;

//序列帧动画
[ExecuteInEditMode]
public class TextureAnimation : MonoBehaviour {

	public int RowCount = 6; // 行数
	public int ColCount = 6; // 列数
	public int nTotalFrames=0; // 动画总数
	public float FPS = 10; //播放速度
	public bool Loop = false; //是否循环
	
	
	private float ColRate=0;
	private float RowRate=0;
	private float CurRow = 0;
	private float CurCol = 0;
	
	private int CurFrame; //当前播放到第几帧
	private bool End=false;
	private float fStartTime=0; //动画开始时间
	
	private Renderer mCachedRenderer;
	
	public void SetPlay( bool bPlay )
	{
		// Frames are still timed from StartTime, which SetPlay leaves unchanged.
		End = !bPlay;
		if( bPlay )
		{
			CurFrame = 0;
		}
	}
	
	public float StartTime{
		get{
			return fStartTime;
		}
		set{
			fStartTime=value;
		}
	}
	
	public Renderer CachedRenderer {
		get{
			if( mCachedRenderer==null )
				mCachedRenderer = this.renderer;

			return mCachedRenderer;			
		}
	}
	
	void Start () {
		
		if(CachedRenderer==null || CachedRenderer.material==null)
			return;

		// The copy keeps offset changes off the shared material used by other renderers.
		Material mt = new Material(CachedRenderer.material);
		CachedRenderer.material = mt;		
		
		int nit = RowCount*ColCount;
		// A count of zero, or one larger than the grid, means the whole grid is used.
		if( nTotalFrames == 0 || nTotalFrames > nit )
			nTotalFrames = nit;
		
		ColRate = 1.0f/ColCount;
		RowRate = 1.0f/RowCount;
		CachedRenderer.material.SetTextureScale("_MainTex", new Vector2(ColRate, RowRate));		
		
		SetSpriteAnimation(CurRow,CurCol);
		fStartTime = Time.time;
	}
	
	void Update () {
		
		if( End == true )
			return;

	    // With FPS 10 and 36 frames, 4 s gives 40 % 36 = frame 4 when looping, else the last frame 35.
	    float elapsed = (Time.time-fStartTime) * FPS;
	    int offset = Mathf.FloorToInt( Loop ? elapsed % nTotalFrames : Mathf.Min( elapsed, nTotalFrames-1 ) );

		if( offset == CurFrame )
			return;
		
		CurFrame = offset;
		
		CurCol = CurFrame % ColCount;
		CurRow = (CurFrame/ColCount) % RowCount;

		if( CurFrame >= nTotalFrames-1 && Loop == false )
			End = true;
		
		SetSpriteAnimation(CurRow,CurCol);		
	}
	
	void SetSpriteAnimation(float fRow,float fCol)
	{
		if(CachedRenderer==null)
			return;
		
		if( CachedRenderer.material != null )
			CachedRenderer.material.SetTextureOffset("_MainTex",new Vector2(fCol*ColRate,1-(fRow+1)*RowRate));			
	}
}
