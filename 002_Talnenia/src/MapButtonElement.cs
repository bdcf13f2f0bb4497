/*
 * Serializable record for one map button. Id and parentid default to -1, isNew defaults to true,
 * and the other flags default to false.
 */
using System;

[System.Serializable]
public class MapButtonElement 
{
    public int id = -1;
    public byte seqeun ;
    public int parentid = -1;
    public string imgname = string.Empty;
    public bool isNew = true;
    public bool isUpdate ;
    public bool isHint ;
    public bool IsTurnOn ;
}
