/*
 * Installs a single non-directional lightmap for the scene, clearing existing lightmap texture
 * references first; a null texture leaves lighting untouched.
 */
using UnityEngine;

public class SceneEnviron
{
    public static void SetLightMap(Texture lightmap)
    {
        if (lightmap == null)
            return;

        ResetLightMap();
        LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
        LightmapData lightmapData = new LightmapData();
        // The texture must be a Texture2D; any other Texture makes this cast throw.
        lightmapData.lightmapFar = (Texture2D)lightmap;
        LightmapData[] lightmaps = new LightmapData[1];
        lightmaps[0] = lightmapData;
        LightmapSettings.lightmaps = lightmaps;
        Debuger.Log("LightMapMode " + lightmap);
    }

    public static void ResetLightMap()
    {
        if (LightmapSettings.lightmaps != null)
        {
            for (int i = 0; i < LightmapSettings.lightmaps.Length; i++)
            {
                var lightmapData = LightmapSettings.lightmaps[i];
                lightmapData.lightmapFar = null;
                lightmapData.lightmapNear = null;
            }
        }

        // Null removes all lightmap entries after their textures are cleared.
        LightmapSettings.lightmaps = null;
    }
}
