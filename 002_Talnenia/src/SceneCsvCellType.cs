/// <summary>
/// Kind of a scene in scene.csv (sceneType).
/// </summary>
public enum SceneCsvCellType
{
    Null = 0,
}
