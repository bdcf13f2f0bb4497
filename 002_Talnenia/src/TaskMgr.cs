/*
 * Empty class with only a parameterless constructor and no state.
 */
using Talnenia;
using MuGame;
using UnityEngine;

public class TaskMgr
{
    public TaskMgr() 
    {
    }
}
