/*
 * Serializable record tying a bone object to a named effect and its object.
 */
using UnityEngine;
using System;

[Serializable]
public class BoneCell
{
    public GameObject bone;
    public String effectname;
    public GameObject effectobj;
}
