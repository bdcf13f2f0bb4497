/*
 * Wraps an existing layout canvas as a panel that holds two item slots, each built from a named
 * child canvas of that node and bound to the same page. setExchangeData pushes a pair of mall item
 * records into the slots and hides the second slot when it has no record. Dispose releases the
 * node and both slots before the base panel.
 */
using CommonUI.Editor.UI;
using CommonUI.Display;
namespace Assets.Scripts.Game.Soul.Entity
{
    public class ExchangePanel : UECanvas
    {
        public UECanvas mRoot;
        private UECanvas CvsExchange;
        private UECanvas exchange1;
        private UECanvas exchange2;
        UIFightingSlot[] slot = new UIFightingSlot[2];

        public ExchangePanel(UECanvas node,UISoulExchangePage uiBase)
        {
            this.mRoot = node;
            this.AddChild(mRoot);
            // Copies the wrapped node's bounds so the panel covers the same area as the layout it
            // shows.
            this.Bounds = mRoot.Bounds;
            #region 背包
            exchange1 = this.mRoot.GetUI("Cvs_exchange1") as UECanvas;
           exchange2 = this.mRoot.GetUI("Cvs_exchange2") as UECanvas;
            slot[0]=new UIFightingSlot(uiBase,exchange1);
            slot[1]=new UIFightingSlot(uiBase,exchange2);
            #endregion
        }

        public void setExchangeData(ExchangeData data)
        {
            // A null info1 leaves the first slot showing its previous item; only the second slot
            // is hidden when its record is missing.
            if (slot[0] != null && data.info1!=null)
                slot[0].ItemInfo=data.info1;
            if (slot[1] != null && data.info2!=null)
            {
                slot[1].SetVisible(true);
                slot[1].ItemInfo = data.info2;
            }
            else
            {
                slot[1].SetVisible(false);
            }
        }
        public override void Dispose()
        {
            if (null != mRoot)
            {
                mRoot.Dispose();
                mRoot = null;
            }
            CvsExchange = null;
            exchange1 = null;
            exchange2 = null;
            for (int i = 0; i < slot.Length; i++)
            {
                slot[i].Dispose();
                slot[i] = null;
            }
            slot = null;
            base.Dispose();
        }
    }

    public class ExchangeData
    {
        public Talnenia.Net.MallItemData info1;
        public Talnenia.Net.MallItemData info2;
    }
}
