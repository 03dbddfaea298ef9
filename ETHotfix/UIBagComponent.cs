/*
 * Runs the bag screen. Awake pulls child objects from the ReferenceCollector, builds the
 * worn-equipment, left-detail and shop sub-views, wires the shop/bag toggle buttons, and registers
 * CallBack with the circular scroll view. The items shown are a snapshot of the bag component's
 * entries copied into lists; UpdateWearEq and StrenEq refill that snapshot and call ShowList.
 * CallBack fills one cell per 1-based index. A cell click moves the selection held in curIdx,
 * redraws the old and new cells, and shows the clicked item in the left view.
 */
using ETModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	public class UIBagComponent : Component
	{
		private UICircularScrollView view;
		/// <summary>
		/// Copy of the bag values in the order they were enumerated; it must be refilled before
		/// ShowList so CallBack's index lookups stay in range.
		/// </summary>
		private List<Local_Bag> lists;

		private UIWearEqView wearView;
		private UIBagLeftView leftView;
		private UIShopComponent UIShop;
		private GameObject bagPanel;
		public void Awake()
		{
			ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();

			view = rc.Get<GameObject>("ScrollView").GetComponent<UICircularScrollView>();
			wearView = new UIWearEqView(rc.Get<GameObject>("Top"));
			leftView = new UIBagLeftView(rc.Get<GameObject>("Left"));
			UIShop = new UIShopComponent(rc.Get<GameObject>("Shop"));
			bagPanel = rc.Get<GameObject>("Bag");

			Button shopBtn = rc.Get<GameObject>("Shopbtn").GetComponent<Button>();
			Button bagBtn = rc.Get<GameObject>("Bagbtn").GetComponent<Button>();

			ActionHelper.Add(shopBtn.onClick, ShopClick);
			ActionHelper.Add(bagBtn.onClick, BagClick);

			lists = new List<Local_Bag>();

			// Init must come before any ShowList, because UpdateWearEq just below already calls
			// it.
			view.Init(CallBack);

			UpdateWearEq();
		}

		/// <summary>
		/// Selected cell, 1-based like the idx passed to CallBack; only the cell whose idx matches
		/// shows its "Sel" marker.
		/// </summary>
		int curIdx = 1;

		/// <summary>
		/// The shop and bag panels are toggled against each other, so only one of them is visible
		/// after either click.
		/// </summary>
		private void ShopClick()
        {
			UIShop.Open();
		    bagPanel.SetActive(false);
        }

		private void BagClick()
		{
			UIShop.Close();
			bagPanel.SetActive(true);
		}

		#region ScrollView
		private void CallBack(GameObject cell, int idx)
		{
			// Indexes are 1-based, so idx 1 reads lists[0]; an idx above lists.Count throws.
			Local_Bag bag = lists[idx - 1];
			cell.transform.Find("Sel").gameObject.SetActive(idx == curIdx);

			Image icon = cell.transform.Find("Icon").GetComponent<Image>();
			Image kuan = cell.transform.Find("Kuan").GetComponent<Image>();
			Text atar = cell.transform.Find("Atar").GetComponent<Text>();
			Text count = cell.transform.Find("Count").GetComponent<Text>();
			// Each type reads its own config table by bag.ID. A type outside these three cases
			// leaves the cell's previous icon, frame and texts in place.
			switch (bag.Type)
			{
				case Local_BagType.Eq:
					{
						RoleEqCfg roleEqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), bag.ID) as RoleEqCfg;
						icon.sprite = ImageFactory.Create(roleEqCfg.Alats, roleEqCfg.EqImage);
						count.text = "";
						atar.text = bag.Atar.ToString();
						// The frame sprite name is built from quality: for example, quality 3
						// gives "back_pz_3".
						kuan.sprite = ImageFactory.Create(ImageFactory.Common, "back_pz_" + roleEqCfg.Quality);
					}
					break;
				case Local_BagType.Goods:
					{
						GoodsCfg goodsCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), bag.ID) as GoodsCfg;
						icon.sprite = ImageFactory.Create(goodsCfg.Atlas, goodsCfg.IconImg);
						// A stack of 1 shows no number; a count of 5 shows "5".
						count.text = bag.Count > 1 ? bag.Count.ToString() : "";
						atar.text = "";
						kuan.sprite = ImageFactory.Create(ImageFactory.Common, "back_pz_" + goodsCfg.Quality);
					}
					break;
				case Local_BagType.Gift:
					{
						GiftCfg giftCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GiftCfg), bag.ID) as GiftCfg;
						icon.sprite = ImageFactory.Create(giftCfg.Atlas, giftCfg.IconImg);
						atar.text = "";
						count.text = "";
						kuan.sprite = ImageFactory.Create(ImageFactory.Common, "back_pz_" + giftCfg.Quality);
					}
					break;
			}
			Button btn = cell.transform.Find("Kuan").GetComponent<Button>();
			// Cells are refilled for other indexes, so old listeners are cleared first; otherwise
			// one click would fire every handler added by earlier fills.
			btn.onClick.RemoveAllListeners();
			ActionHelper.Add(btn.onClick, () =>
			{
				// The closure captures this fill's idx and OnlyID, so a click always refers to the
				// item currently drawn in the cell.
				CellOnClick(idx, bag.OnlyID);
			});

		}

		private void CellOnClick(int idx, long onlyId)
		{
			// Clicking the selected cell does nothing, so the left view is not rebuilt.
			if (idx == curIdx)
				return;
			int lastIdx = curIdx;
			curIdx = idx;
			// Both the old and the new cell are redrawn, so the "Sel" marker moves from one to the
			// other.
			view.UpdateCell(lastIdx);
			view.UpdateCell(curIdx);

			leftView.UpdateLeft(Game.Scene.GetComponent<LocalUIBagComponent>().Get(onlyId));
		}
		#endregion


		/// <summary>
		/// 更新装备信息
		/// </summary>
		public void UpdateWearEq()
		{
			wearView.UpdateEq();

			Local_BagInfo info = Game.Scene.GetComponent<LocalUIBagComponent>().Get();
			Local_WearInfo wears = Game.Scene.GetComponent<LocalUIBagComponent>().GetWears();
			lists.Clear();
			foreach (var item in info.bags.Values)
			{
				lists.Add(item);
			}
			// The selection resets to the first cell even if the list is empty.
			curIdx = 1;
			view.ShowList(lists.Count);

			// The left view shows the first bag entry, or, if the bag is empty, the first worn
			// item; when both are empty it keeps its old content.
			if (info.bags.Count != 0)
			{
				foreach (var kv in info.bags)
				{
					leftView.UpdateLeft(kv.Value);
					break;
				}

			}
			else
			{
				foreach (var kv in wears.wearEqs)
				{
					leftView.UpdateLeft(kv.Value);
					break;
				}
			}

			wearView.UpdateAttribute();
		}

		/// <summary>
		/// 强化装备
		/// </summary>
		public void StrenEq()
		{
			// Unlike UpdateWearEq, this refresh keeps curIdx and leaves the wear and left views
			// untouched.
			Local_BagInfo info = Game.Scene.GetComponent<LocalUIBagComponent>().Get();
			lists.Clear();
			foreach (var item in info.bags.Values)
			{
				lists.Add(item);
			}
			view.ShowList(lists.Count);
		}

		/// <summary>
		/// 名字改变
		/// </summary>
		public void UpdatePlayLV()
		{
			wearView.UpdateName();
		}


	}
}
