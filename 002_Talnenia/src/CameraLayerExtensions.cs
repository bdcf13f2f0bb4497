using UnityEngine;

/// <summary>
/// Culling-mask helpers on Camera by layer number, as RegionCamera calls them.
/// </summary>
public static class CameraLayerExtensions
{
    /// <summary>
    /// Makes the camera draw the layer, for example layer 8 sets bit 256.
    /// </summary>
    public static void LayerAdd(this Camera camera, int layer)
    {
        camera.cullingMask |= 1 << layer;
    }

    /// <summary>
    /// Stops the camera drawing the layer.
    /// </summary>
    public static void LayerRemove(this Camera camera, int layer)
    {
        camera.cullingMask &= ~(1 << layer);
    }

    /// <summary>
    /// True when the culling mask holds any bit of the mask (a mask, not a layer number).
    /// </summary>
    public static bool LayerCullingIncludes(this Camera camera, int mask)
    {
        return (camera.cullingMask & mask) != 0;
    }
}
