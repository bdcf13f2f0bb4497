/*
 * Holds one scene's configuration row: id, resource, type, names, level range, size, an npc
 * position and rotation, birth and prompt settings, and background music.
 */
using UnityEngine;


public class SceneCsvCell
{
    public int sceneId;
    public string sceneRes;
    public string sceneSeIn;
    public SceneCsvCellType sceneType;
    public string sceneName;
    public string sceneDesc;
    public int sceneLvMin;
    public int sceneLvMax;
    public int sceneWidth;
    public int sceneHeight;
    public Vector3 npcCoodsPos;
    public Vector3 npcCoodsRot;
    public bool sceneBirthOpen;
    public int sceneOpenPrompt;
    public int sceneTelePrompt;
    public string sceneBgm;
}
