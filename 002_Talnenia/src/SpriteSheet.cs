/*
 * Steps the renderer's main texture through a grid of _uvTieX by _uvTieY frames at _fps, taking
 * the frame from time since level load, so the animation loops with no stored position.
 */
using UnityEngine;

public class SpriteSheet : MonoBehaviour
{
    //每条边上Sprite的数量
    public int _uvTieX = 1;
    public int _uvTieY = 1;

    // Sprite的帧率
    public int _fps = 10;
    private Vector2 _size;
    private Renderer _myRenderer;
    private int _lastIndex = -1;

    // Use this for initialization
    void Start()
    {
        _size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
        _myRenderer = renderer;
        if (null == _myRenderer)
        {
            enabled = false;
        }

        Update();

    }


    void Update()
    {
        int index = (int)(Time.timeSinceLevelLoad * _fps) % (_uvTieX * _uvTieY);
        if (index != _lastIndex)
        {
            int uIndex = index % _uvTieX;
            int vIndex = (index / _uvTieX) % _uvTieY;

            // Rows count from the top, so with a 4 by 2 grid, frame 5 gives u 1, v 1 and an offset
            // of (0.25, 0).
            Vector2 offset = new Vector2(uIndex * _size.x, 1 - _size.y - vIndex * _size.y);
            _myRenderer.material.SetTextureOffset("_MainTex", offset);
            _myRenderer.material.SetTextureScale("_MainTex", _size);

            _lastIndex = index;
        }
    }
}
