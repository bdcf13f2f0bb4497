using System.Collections.Generic;
using CommonUI.Gemo;
using CommonUI.Node;

/// <summary>
/// A panel that takes dragged items (TALMERADropManager): the stage to drag over, the grids that
/// can take a drop, the area of the panel, and the drop itself.
/// </summary>
public interface MFUIIDrop
{
    DisplayNode GetStage();

    List<DisplayNode> GetGridList();

    Rectangle2D GetBounds();

    /// <summary>Called with the grid the item was dropped on (null: none).</summary>
    void ChildDrop(DisplayNode target);
}
