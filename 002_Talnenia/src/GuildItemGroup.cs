/*
 * Places two shop item nodes side by side as one row element, so the list can hand out and refill
 * a pair of products at once.
 */
using UnityEngine;


using Talnenia.Net;

using CommonUI;


using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Gemo;

public class GuildItemGroup : DisplayNode
{
    const int SPEC = 24;
    GuildItemNode[] arrItemNode = new GuildItemNode[2];

    public GuildItemGroup(GuildItemNode left, GuildItemNode right) : base(string.Empty)
    {
        arrItemNode[0] = left;
        arrItemNode[1] = right;
        // The right node is offset by its own width plus the SPEC gap, so both nodes are expected
        // to have the same width.
        right.X = right.Bounds.width + SPEC;
        AddChild(left);
        AddChild(right);
        Bounds = new Rectangle2D(left.Bounds.width * 2 + SPEC, left.Bounds.height);
    }

    public void SetInfo(GuildItemData left, GuildItemData right)
    {
        arrItemNode[0].Visible = true;
        arrItemNode[0].SetData(left);
        // An odd-length product list leaves the last row with a null right entry, and that node is
        // hidden instead of filled.
        if (right != null)
        {
            arrItemNode[1].Visible = true;
            arrItemNode[1].SetData(right);
        }
        else
        {
            arrItemNode[1].Visible = false;
        }
    }

    public void UpdateItem(int productId)
    {
        for (int i = 0; i < arrItemNode.Length; i++)
        {
            arrItemNode[i].UpdateItem(productId);
        }
    }

    public override void Dispose()
    {
        base.RemoveAllChildren(true);
        for (int i = 0; i < arrItemNode.Length; i++)
        {
            arrItemNode[i] = null;
        }
        arrItemNode = null;
        base.Dispose();
    }

}
