/// <summary>
/// Called by a scene listener when it is ready for the scene change, with its progress (1 when
/// done); SceneManager waits for every listener.
/// </summary>
public delegate void PrepareDone(IScene scene, float percent);
