namespace Talnenia
{
    /// <summary>
    /// Called when a dungeon path element has finished its animation.
    /// </summary>
    public delegate void PathElementActionFinishHandler();
}
