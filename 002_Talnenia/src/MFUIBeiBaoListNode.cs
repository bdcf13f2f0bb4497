/*
 * Builds one page of a 5 by 5 grid of cell canvases from a loaded layout and hands the cells out
 * by index to the panel that fills them. The constructor loads the layout, clones the first cell
 * across the grid and sizes the node to the layout root. A flag set by InitData and read by
 * HasInit lets the caller fill each page only once.
 */
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.Gemo;

public class MFUIBeiBaoListNode : CommonUI.Node.DisplayNode

{
    private CommonUI.Editor.UI.UERoot mRoot;
    private bool mHasInit;
    /// <summary>
    /// Horizontal and vertical pixel steps between neighbouring cells of the grid.
    /// </summary>
    private int mSpecH = 80;
    private int mSpecV = 90;
    private List<UECanvas> mCvsbeibaoList = new List<UECanvas>();
    private const int INVENTORY_CELL_MAX_INDEX = 5;
    private const int INVENTORY_CELL_MAX_ROW = 5; //每行最多的栏位数 最多5个
    public MFUIBeiBaoListNode() : base(string.Empty)
    {
        mRoot = (UERoot) HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/juese/juese_beibaoye.gui.xml");
        FindCompment();
        Bounds = new Rectangle2D(mRoot.Width, mRoot.Height);
        AddChild(mRoot);
    }

    

    private void FindCompment()
    {
        UECanvas cvs = mRoot.GetUI("Cvsbeibao" + 1) as UECanvas;

        UECanvas beibaoyeCvs= mRoot.GetUI("beibaoye") as UECanvas;

        UECanvas cvCopy=null;
        // Cell 0 is the layout's own canvas and each later cell is a clone offset by its column
        // and row, so list index equals grid index; e.g. i = 7 gives column 2, row 1, an offset of
        // 160 by 90 and the name Cvsbeibao8.
        for (int i = 0; i < 25; i++)
        {
            if (i != 0)
            {
                cvCopy = cvs.Clone() as UECanvas;
                cvCopy.Name = "Cvsbeibao" + (i + 1);
                cvCopy.X = cvCopy.X + (i % INVENTORY_CELL_MAX_ROW) * mSpecH;
                cvCopy.Y = cvCopy.Y + (i / INVENTORY_CELL_MAX_ROW) * mSpecV;
                beibaoyeCvs.AddChild(cvCopy);
                mCvsbeibaoList.Add(cvCopy);
            }
            else
            {
                mCvsbeibaoList.Add(cvs);
            }
        }
       
    }


    public UECanvas GetCanvas(int index)
    {
        // Indexes past the last cell give null, which the panel treats as a signal to stop
        // painting.
        if (index < mCvsbeibaoList.Count)
        {
            return  mCvsbeibaoList[index];
        }
        return null;
    }



    public override void Dispose()
    {
        for (int i = 0; i < 25; i++)
        {
            mCvsbeibaoList[i] = null;
        }
        mCvsbeibaoList.Clear();
        mCvsbeibaoList = null;
        mRoot = null;

        base.Dispose();
    }

    public void InitData()
    {
        mHasInit = true;
    }

    public bool HasInit()
    {
        return mHasInit;
    }
}
