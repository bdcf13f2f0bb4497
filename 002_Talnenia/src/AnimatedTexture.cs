/*
 * Scrolls a renderer's main texture over a grid of colCount by rowCount sprite cells, either
 * jumping from cell to cell or sliding smoothly between them. Awake scales the texture to one cell
 * plus the insets and moves the offset to the start cell. Each Update, while animationEnabled is
 * set, SetSpriteAnimation adds the speeds times elapsed time into lastXOffset and lastYOffset,
 * steps colIndex or rowIndex whenever a full cell has passed, and writes the new offset.
 * StopAnimationAtIndex halts the animation and pins one cell.
 */
using UnityEngine;

public class AnimatedTexture : MonoBehaviour {
	
	
	public bool animationEnabled = false;
	
	public AnimationType animationTypeX = AnimationType.Continuous;
	public AnimationType animationTypeY;
	
	public DirectionOfX directionOfX = DirectionOfX.Left;
	public DirectionOfY directionOfY = DirectionOfY.Up;
	public WorkDirection workDirection = WorkDirection.Both;
	
	public float xSpeed = 0;
	public float ySpeed = 0;
	
	/// <summary>
	/// In X and Y modes, totalCount caps how many frames play, counted from the start cell, before
	/// the animation jumps back to it. The 4 by 4 defaults give 16 frames.
	/// </summary>
	public int colCount = 4; 
	public int rowCount = 4;
	public int totalCount = 16;
	
	public int startRowIndex; 
	public int startColIndex = 0;
	
	Vector2 offset;
	
	Vector2 size;

	private float lastXOffset = 0.0f;
	private float lastYOffset = 0.0f;

	private int rowIndex;
	private int colIndex;

	
	/// <summary>
	/// The UV scale grows by this amount on each side and the offset moves back by the same amount,
	/// so the visible area reaches past the cell edges. A negative value crops instead.
	/// </summary>
	public float visibleInsetX;
	public float visibleInsetY;
	
	// Use this for initialization
	void Awake () {
		offset = new Vector2(0.0f, 0.0f);
		size = new Vector2(0.0f, 0.0f);
		
		// Example: colCount 4 gives size.x 0.25, the width of one cell in UV space.
		size.x = (float)1.0 / colCount;
		size.y = (float)1.0 / rowCount;
		
		((MonoBehaviour)this).renderer.material.SetTextureScale("_MainTex", new Vector2(size.x + visibleInsetX * 2.0f, size.y + visibleInsetY * 2.0f));
		
		rowIndex = startRowIndex;
		colIndex = startColIndex;
		
		offset.x = colIndex * size.x - visibleInsetX;
		offset.y = rowIndex * size.y - visibleInsetY;
		((MonoBehaviour)this).renderer.material.SetTextureOffset ("_MainTex", offset);
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(animationEnabled){
			SetSpriteAnimation();
		}
	}
	
	void SetSpriteAnimation()
	{
		lastXOffset += Time.deltaTime * xSpeed;
		lastYOffset += Time.deltaTime * ySpeed;
		
		// At most one cell step happens per frame even when lastXOffset covers several cells. The
		// remainder carries into later frames.
		if (lastXOffset > size.x)
		{
			lastXOffset -= size.x;
			switch(workDirection)
			{		
				// X mode walks the grid row by row. Stepping past the last column moves to the
				// next row, and stepping past the last row wraps to row 0.
				case WorkDirection.X:
					colIndex++;
					if(colIndex >= colCount)
					{
						colIndex = (colIndex - colCount);
						rowIndex ++;
						if(rowIndex >= rowCount)
						{
							rowIndex = (rowIndex - rowCount);
						}
					}
					// This is the frame number counted from the start cell. Example: start (0,0),
					// colCount 4, totalCount 6. At row 1, column 2 it is 1*4+3 = 7, which is more
					// than 6, so the indices reset to the start cell.
					if( ( ( rowIndex - startRowIndex ) * colCount + ( colIndex - startColIndex + 1 ) ) > totalCount  )
					{
						rowIndex = startRowIndex;
						colIndex = startColIndex;
					 }
					break;
				case WorkDirection.Y:
					break;
				// Both mode steps columns and rows independently, each wrapping modulo its own
				// count.
				case WorkDirection.Both:
					
					colIndex ++;
					colIndex = colIndex % colCount;
					break;
				default:
					break;
			}
		}
		
		if (lastYOffset > size.y)
		{
			lastYOffset -= size.y;
			switch(workDirection)
			{
				case WorkDirection.X:
					break;
				case WorkDirection.Y:
					rowIndex ++;
					if(rowIndex >= rowCount)
					{
						rowIndex = (rowIndex - rowCount);
						colIndex ++;
						if(colIndex >= colCount)
						{
							colIndex = (colIndex - colCount);
						}
						
					}
					if( ( ( rowIndex - startRowIndex ) * colCount + ( colIndex - startColIndex + 1 ) ) > totalCount )
					{
						rowIndex = startRowIndex;
						colIndex = startColIndex;
					}
					
					
					break;
				case WorkDirection.Both:
					rowIndex ++;
					rowIndex = rowIndex %rowCount;
					break;
				default:
					break;
			}
		}
		
		if(animationTypeX == global::AnimationType.Continuous)
		{
			// Continuous mode adds the partial progress lastXOffset so the texture slides between
			// cells. The integer value of directionOfX multiplies the whole position before the
			// inset is subtracted.
			offset.x = (colIndex * size.x + lastXOffset) * (int)directionOfX - visibleInsetX;
		}
		else{
			// Stepped mode lands exactly on the cell edge and ignores the partial progress.
			offset.x = colIndex * size.x * (int)directionOfX - visibleInsetX;
		}
		
		if(animationTypeY == global::AnimationType.Continuous){
			offset.y = (rowIndex * size.y + lastYOffset) * (int)directionOfY - visibleInsetY;
		}
		else{
			offset.y = rowIndex * size.y * (int)directionOfY  - visibleInsetY;
		}
		
		
		((MonoBehaviour)this).renderer.material.SetTextureOffset ("_MainTex", offset);
	}
	
	public void StartAnimation(){
		animationEnabled = true;
	}
	
	
	public void StopAnimation(){
		animationEnabled = false;
	}
	
	public void Show()
	{
		gameObject.renderer.enabled = true;
	}
	
	public void Hide()
	{
		gameObject.renderer.enabled = false;
	}
	
	public void StopAnimationAtIndex(int rowIndexValue, int colIndexValue)
	{
		// Indices that are out of range are only logged; they are still applied below.
		if((rowIndexValue<0)||(rowIndexValue>=rowCount))
		{
			Debuger.Log("Wrong rowIndex");
		}
		if((colIndexValue<0)||(colIndexValue>=colCount))
		{
			Debuger.Log("Wrong colIndex");
		}
		animationEnabled = false;
		rowIndex = rowIndexValue;
		colIndex = colIndexValue;
		
		offset.x = colIndex * size.x - visibleInsetX;
		offset.y = rowIndex * size.y - visibleInsetY;
		((MonoBehaviour)this).renderer.material.SetTextureOffset ("_MainTex", offset);
	}
	
	public int CurrentRowIndex
	{
		get
		{
			return rowIndex;
		}
	}
	
	public int CurrentColIndex
	{
		get
		{
			return colIndex;
		}
	}
	
}
