using UnityEngine;

/// <summary>
/// The UI root whose scaling UIRootAdjust sets from the screen size.
/// </summary>
public class UIRootModify : MonoBehaviour
{
    /// <summary>Height the UI is laid out for, in pixels.</summary>
    public int manualHeight = 640;
}
