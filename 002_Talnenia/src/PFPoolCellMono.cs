/*
 * Marker on each pooled riding object, mirroring the pool's Used flag.
 */
using System;

using UnityEngine;

[Serializable]
public class PFPoolCellMono : MonoBehaviour
{
    public bool Used;
}
