/*
 * Builds the auction tab from a UI layout file and runs two pooled scroll lists: a left list
 * showing the data from GetAuctionBagItem two entries per row, and a right list showing the
 * entries of the auction system's stored show-auction response. Fixed pools of views (8 left, 7
 * right) are cloned from hidden template canvases. The scroll-pan callbacks take a pooled view
 * when a row enters the visible bounds and give it back when the row leaves. refreshLeftListView
 * sends a show-auction request on every call except the first. refreshListView must run only once
 * that response is stored.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.AuctionHouse.Entity;
using Talnenia.Net;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using Game.Guild.Overview;

namespace Assets.Scripts.Game.AuctionHouse
{
	public class UIAuctionHouseAuctionPanel : DisplayNode, IRefreshData
	{
		/// <summary>
		/// FindCompment must run before Init, because Init clones the template canvases that
		/// FindCompment looks up.
		/// </summary>
		public UIAuctionHouseAuctionPanel(MFUIAuctionHousePanel rootPanel) : base("")
		{
			this.rootPanel = rootPanel;
			this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/paimaihang/UI_paimai.gui.xml");
			base.AddChild(this.mRoot);
			this.FindCompment();
			this.Init();
		}

		/// <summary>
		/// Looks up the named controls in the loaded layout and hooks the unit-price toggle's
		/// touch-begin event.
		/// </summary>
		private void FindCompment()
		{
			this.leftItemSingletion = (this.mRoot.GetUI("Cvs_fenlei") as UECanvas);
			this.itemViewSingletion = (this.mRoot.GetUI("Cvs_zhuangbei") as UECanvas);
			this.mToggleBtnShowPrice = (this.mRoot.GetUI("Tbtn_checked") as UEToggleButton);
			this.mToggleBtnShowPrice.OnTouchBegin = new DisplayNode.TouchBeginEventHandler(this.OnSwitchUnitPrice);
			this.mLabPage = (this.mRoot.GetUI("Txt_yema") as UELabel);
		}

		public void Init()
		{
			this.InitLeftView();
			this.InitListView();
			this.refreshLeftListView();
		}

		private void InitLeftView()
		{
			// The pool is built only once, so repeated Init calls reuse the existing clones
			// instead of adding more.
			if (this.leftItemViewList == null)
			{
				this.leftItemViewList = new List<LefAuctiontItemSingletion>();
				for (int i = 0; i < this.LeftItemViewCount; i++)
				{
					LefAuctiontItemSingletion item = new LefAuctiontItemSingletion(this.leftItemSingletion.Clone() as UECanvas, this, i);
					this.leftItemViewList.Add(item);
				}
			}
			// The template stays hidden so that only its pooled clones are shown.
			this.leftItemSingletion.Visible = false;
		}

		public void refreshLeftListView()
		{
			AuctionHouseSystem auctionHouseSystem = GameSystem.GetInstance().GetAuctionHouseSystem();
			this.leftItemListData = auctionHouseSystem.GetAuctionBagItem();
			// Each row holds two entries, so the row count is rounded up; for example, 5 entries
			// give ceil(2.5) = 3 rows, and the last row holds one entry.
			int num = (int)Math.Ceiling((double)((float)this.leftItemListData.Count / 2f));
			// The first call finds the scroll pan, wires it and sizes it; later calls only change
			// its row count.
			if (this.leftItemViewScrollPan == null)
			{
				this.leftItemViewScrollPan = (this.mRoot.GetUI("Srp_1") as UEScrollPan);
				this.leftItemViewScrollPan.OnChildEnterBounds = new UIScrollPan.ScrollPanAddChildHandler(this.OnLeftEnterBounds);
				this.leftItemViewScrollPan.OnChildExitBounds = new UIScrollPan.ScrollPanRemoveChildHandler(this.OnLeftExitBounds);
				this.leftItemViewScrollPan.Initialize(this.leftItemSingletion.Width, this.leftItemSingletion.Height, num, 1);
			}
			else
			{
				this.leftItemViewScrollPan.SetRows(num, true);
			}
			// The first call, made from Init during construction, returns before the request;
			// every later call asks the server for the auction list.
			if (!this.bFirst)
			{
				this.bFirst = true;
				return;
			}
			GameSystem.GetInstance().GetAuctionHouseSystem().requestAuctionHouseShowAuction();
		}

		private DisplayNode OnLeftEnterBounds(int gx, int gy)
		{
			// Row gy shows data entries 2*gy and 2*gy+1; for example, row 2 shows entries 4 and 5.
			int num = 2 * gy;
			// Returns null when the pool is empty or when the row lies past the data, so no view
			// is shown for it.
			if (this.leftItemViewList.Count > 0 && num < this.leftItemListData.Count)
			{
				LefAuctiontItemSingletion lefAuctiontItemSingletion = this.leftItemViewList[0];
				this.leftItemViewList.RemoveAt(0);
				// With an odd count the last row gets null for its second slot; for example, with
				// 5 entries row 2 gets entry 4 and null.
				if (this.leftItemListData.Count > num + 1)
				{
					lefAuctiontItemSingletion.setData(this.leftItemListData[num], this.leftItemListData[num + 1]);
				}
				else
				{
					lefAuctiontItemSingletion.setData(this.leftItemListData[num], null);
				}
				return lefAuctiontItemSingletion;
			}
			return null;
		}

		/// <summary>
		/// Puts the leaving view back at the end of the pool, so it can be reused for the next row
		/// that enters.
		/// </summary>
		private void OnLeftExitBounds(int gx, int gy, DisplayNode obj)
		{
			LefAuctiontItemSingletion item = obj as LefAuctiontItemSingletion;
			this.leftItemViewList.Add(item);
		}

		private void InitListView()
		{
			if (this.itemViewList == null)
			{
				this.itemViewList = new List<AuctionViewItemSingletion>();
				for (int i = 0; i < this.ViewListCount; i++)
				{
					AuctionViewItemSingletion item = new AuctionViewItemSingletion(this.itemViewSingletion.Clone() as UECanvas, this, i);
					this.itemViewList.Add(item);
				}
			}
			this.itemViewSingletion.Visible = false;
		}

		public void refreshListView()
		{
			AuctionHouseSystem auctionHouseSystem = GameSystem.GetInstance().GetAuctionHouseSystem();
			// This reference is the response's own list, not a copy, so changes made here also
			// appear in the response.
			this.itemListData = auctionHouseSystem.auctionHouseShowAuctionResponse.itemList;
			// Turns each entry's network item into an ItemBase stored in itemSnap, before any row
			// binds to the entry.
			for (int i = 0; i < this.itemListData.Count; i++)
			{
				this.itemListData[i].itemSnap = ItemManager.getInstance.getItem(this.itemListData[i].item);
			}
			if (this.itemListViewScrollPan == null)
			{
				this.itemListViewScrollPan = (this.mRoot.GetUI("Srp_2") as UEScrollPan);
				this.itemListViewScrollPan.OnChildEnterBounds = new UIScrollPan.ScrollPanAddChildHandler(this.OnEnterBounds);
				this.itemListViewScrollPan.OnChildExitBounds = new UIScrollPan.ScrollPanRemoveChildHandler(this.OnExitBounds);
				// One entry per row, in a single column.
				this.itemListViewScrollPan.Initialize(this.itemViewSingletion.Width, this.itemViewSingletion.Height, this.itemListData.Count, 1);
			}
			else
			{
				this.itemListViewScrollPan.SetRows(this.itemListData.Count, true);
			}
			// Shows the entry count over the server's maxCount; for example, 3 entries with
			// maxCount 10 show "3/10".
			this.mLabPage.Text = this.itemListData.Count.ToString() + "/" + auctionHouseSystem.auctionHouseShowAuctionResponse.maxCount;
		}

		private DisplayNode OnEnterBounds(int gx, int gy)
		{
			// Row gy maps straight to entry gy, using the same pool rules as the left list.
			if (this.itemViewList.Count > 0 && gy < this.itemListData.Count)
			{
				AuctionViewItemSingletion auctionViewItemSingletion = this.itemViewList[0];
				this.itemViewList.RemoveAt(0);
				auctionViewItemSingletion.setData(this.itemListData[gy]);
				return auctionViewItemSingletion;
			}
			return null;
		}

		private void OnExitBounds(int gx, int gy, DisplayNode obj)
		{
			AuctionViewItemSingletion item = obj as AuctionViewItemSingletion;
			this.itemViewList.Add(item);
		}

		/// <summary>
		/// Child 0 of the scroll pan holds the rows attached at the moment, so only visible pooled
		/// views get CleanState.
		/// </summary>
		public void CleanViewState(bool upgradePrice = false)
		{
			if (this.itemListViewScrollPan != null)
			{
				DisplayNode childAt = this.itemListViewScrollPan.GetChildAt(0);
				AuctionViewItemSingletion auctionViewItemSingletion = null;
				for (int i = 0; i < childAt.NumChildren; i++)
				{
					auctionViewItemSingletion = (childAt.GetChildAt(i) as AuctionViewItemSingletion);
					auctionViewItemSingletion.CleanState(upgradePrice);
				}
			}
		}

		/// <summary>
		/// Switching unit-price display resets each visible row with upgradePrice set to true.
		/// </summary>
		private void OnSwitchUnitPrice(DisplayNode sender)
		{
			this.CleanViewState(true);
		}

		public bool GetUnitPriceSelect()
		{
			return this.mToggleBtnShowPrice.IsSelect;
		}

		/// <summary>
		/// The flag argument is ignored; every call sends the same show-auction request.
		/// </summary>
		public void RequestData(byte flag = 0)
		{
			GameSystem.GetInstance().GetAuctionHouseSystem().requestAuctionHouseShowAuction();
		}

		/// <summary>
		/// Detaches and disposes the scroll pans, templates and pooled views, then calls
		/// base.Dispose last. Clearing itemListData also empties the stored response's itemList,
		/// because both names refer to the same list.
		/// </summary>
		public override void Dispose()
		{
			this.mRoot = null;
			this.rootPanel = null;
			if (this.leftItemViewScrollPan != null)
			{
				this.leftItemViewScrollPan.RemoveFromParent(false);
				this.leftItemViewScrollPan.Dispose();
				this.leftItemViewScrollPan = null;
			}
			if (this.leftItemSingletion != null)
			{
				this.leftItemSingletion.RemoveFromParent(false);
				this.leftItemSingletion.Dispose();
				this.leftItemSingletion = null;
			}
			if (this.leftItemViewList != null)
			{
				for (int i = 0; i < this.leftItemViewList.Count; i++)
				{
					this.leftItemViewList[i].RemoveFromParent(false);
					this.leftItemViewList[i].Dispose();
					this.leftItemViewList[i] = null;
				}
				this.leftItemViewList.Clear();
				this.leftItemViewList = null;
			}
			if (this.leftItemListData != null)
			{
				this.leftItemListData.Clear();
				this.leftItemListData = null;
			}
			if (this.itemListViewScrollPan != null)
			{
				this.itemListViewScrollPan.RemoveFromParent(false);
				this.itemListViewScrollPan.Dispose();
				this.itemListViewScrollPan = null;
			}
			if (this.itemViewSingletion != null)
			{
				this.itemViewSingletion.RemoveFromParent(false);
				this.itemViewSingletion.Dispose();
				this.itemViewSingletion = null;
			}
			if (this.itemViewList != null)
			{
				for (int j = 0; j < this.itemViewList.Count; j++)
				{
					this.itemViewList[j].RemoveFromParent(false);
					this.itemViewList[j].Dispose();
					this.itemViewList[j] = null;
				}
				this.itemViewList.Clear();
				this.itemViewList = null;
			}
			if (this.itemListData != null)
			{
				this.itemListData.Clear();
				this.itemListData = null;
			}
			base.Dispose();
		}

		private UERoot mRoot;

		public MFUIAuctionHousePanel rootPanel;

		private UEToggleButton mToggleBtnShowPrice;

		private UEScrollPan leftItemViewScrollPan;

		private UECanvas leftItemSingletion;

		private List<LefAuctiontItemSingletion> leftItemViewList;

		/// <summary>
		/// Size of the left view pool, which caps how many left rows can be shown at once.
		/// </summary>
		private int LeftItemViewCount = 8;

		private List<PackData> leftItemListData;

		private UEScrollPan itemListViewScrollPan;

		private UECanvas itemViewSingletion;

		private List<AuctionViewItemSingletion> itemViewList;

		/// <summary>
		/// Size of the right view pool, which caps how many right rows can be shown at once.
		/// </summary>
		private int ViewListCount = 7;

		private List<AuctionHouseAuctionEntity> itemListData;

		/// <summary>
		/// Stays false until the first refreshLeftListView call, which uses it to skip the server
		/// request once.
		/// </summary>
		private bool bFirst;

		private UELabel mLabPage;
	}
}
