/*
 * Static path settings: the asset URL and root folder come from ProjectSystem's streaming-asset
 * values, plus fixed relative folders for data and scripts.
 */
using UnityEngine;

public class BundlePath
{
    /*服务器资源URL路径*/
	public static string PathURL = ProjectSystem.StreamingAssets;
    /*资源上层路径*/
    public static string PathRoot = ProjectSystem.StreamingAssetsFolder + "/";
    /*数据资源管理路径*/
    public static string PathXML = "/GameEditor/data";
    /// <summary>
    /// 脚本资源管理路径
    /// </summary>
    public static string PathLUA = "/GameEditor/data/scenes_script";
}
