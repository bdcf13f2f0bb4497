/*
 * Draws the current BundlePath Lua, XML and URL paths as on-screen labels, in edit mode as well as
 * in play mode, so the values that the editor run's path setup assigned can be checked.
 */
using UnityEngine;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonAI.Zone.Instance;
using CommonUI_Unity3D.Impl;

[ExecuteInEditMode]
public class Construction : MonoBehaviour
{

    private const string helpcontent = @"
[DATAFOLDER]    eg. E:/Heros/GameEditors/GameEditor/data
[RESFOLDER]     eg. E:/Heros/GameEditors/GameEditor
[MAPNAME]       eg. 1
[USERID]        eg. 1
        ";
    [ExecuteInEditMode]
    private void OnGUI()
    {
        GUI.Label(new Rect(10, 500, 800, 20), "[BundlePath.PathLUA] " + BundlePath.PathLUA);
        GUI.Label(new Rect(10, 520, 800, 20), "[BundlePath.PathXML] " + BundlePath.PathXML);
        GUI.Label(new Rect(10, 540, 800, 20), "[BundlePath.PathURL] " + BundlePath.PathURL);
    }
}
