using UnityEngine;

/// <summary>
/// Mini-map settings placed on a scene's "MiniMap" object: the map image name, the map's world
/// width and height, and the world offsets M (x) and N (z) of the image's corner.
/// </summary>
public class MiniMap : MonoBehaviour
{
    public string MapName = string.Empty;
    public float W;
    public float H;
    public float M;
    public float N;
}
