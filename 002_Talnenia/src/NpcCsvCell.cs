/*
 * Holds one NPC record in public fields: its id, icon, model, title, sound, type, name, dialog,
 * function, scene, position and rotation, and list display settings.
 */
using System;
public class NpcCsvCell
{
    public int npcId; 
    public string npcIcon;  
    public string npcModule;       
    public string npcTitle;        
    public string npcSound;     
    
    public NpcCsvCellType npcType;   
    public string npcName;          
    public bool npcDialogShow;     
    public string npcDialog;                   
    
    public NpcCsvCellFun npcFunType;
    public string npcFun;          
   
    public Int32 npcSceneIn;        
    public UnityEngine.Vector3 npcCoodsPos;
    public UnityEngine.Vector3 npcCoodsRot;
    public bool npcListShow;  
    public string npcListDesc;    
}
