// Stand-in for the battle engine's device plug-in (CommonAI): there is no Android/iOS SDK here; not the engine.
using UnityEngine;

namespace CommonAI
{
    /// <summary>What the game asks of the device's native plug-in.</summary>
    public partial interface IPlatform
    {
    }

    /// <summary>
    /// The Android plug-in's component. No native SDK is present, so it holds no device calls;
    /// the game's own no-SDK paths run.
    /// </summary>
    public partial class AndroidPlugin : MonoBehaviour, IPlatform
    {
    }
}
