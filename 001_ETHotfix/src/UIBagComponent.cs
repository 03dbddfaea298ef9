using System.Collections.Generic;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
	/// <summary>
	/// Bag screen: a scroll list of stored items, a detail panel for the selected one, the
	/// worn-gear panel and a shop that swaps places with the bag.
	/// </summary>
	public class UIBagComponent : Component
	{
		private UICircularScrollView view;
		private List<Local_Bag> lists;
		private UIWearEqView wearView;
		private UIBagLeftView leftView;
		private UIShopComponent UIShop;
		private GameObject bag;

		/// <summary>
		/// Selection is 1-based, matching the cell index the scroll view passes to CallBack; 1 is
		/// the first item.
		/// </summary>
		private int curIdx = 1;
		
		public void Awake()
		{
			ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
			this.view = rc.Get<GameObject>("ScrollView").GetComponent<UICircularScrollView>();
			this.wearView = new UIWearEqView(rc.Get<GameObject>("Top"));
			this.leftView = new UIBagLeftView(rc.Get<GameObject>("Left"));
			this.UIShop = new UIShopComponent(rc.Get<GameObject>("Shop"));
			this.bag = rc.Get<GameObject>("Bag");

			Button btn1 = rc.Get<GameObject>("Shopbtn").GetComponent<Button>();
			Button btn2 = rc.Get<GameObject>("Bagbtn").GetComponent<Button>();
			ActionHelper.Add(btn1.onClick,ShopClick);
			ActionHelper.Add(btn2.onClick,BagClick);
			
			this.lists = new List<Local_Bag>();
			// The cell callback is registered before UpdateWearEq fills the list and calls
			// ShowList.
			view.Init(CallBack);
			this.UpdateWearEq();
		}
		

		private void ShopClick()
		{
			this.UIShop.Open();
			this.bag.SetActive(false);
		}

		private void BagClick()
		{
			this.UIShop.Close();
			this.bag.SetActive(true);
		}
		
		private void CallBack(GameObject cell, int idx)
		{
			// Cell indices start at 1, so cell 1 reads lists[0].
			Local_Bag bag = this.lists[idx - 1];
			
			GameObject sel = cell.transform.Find("Sel").gameObject;
			sel.SetActive(idx == curIdx);
			
			Image icon = cell.transform.Find("Icon").GetComponent<Image>();
			Image kuan = cell.transform.Find("Kuan").GetComponent<Image>();
			Text atar = cell.transform.Find("Atar").GetComponent<Text>();
			Text count = cell.transform.Find("Count").GetComponent<Text>();
			switch (bag.Type)
			{
				case Local_BagType.Eq:
					RoleEqCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof (RoleEqCfg),bag.ID) as RoleEqCfg;
					icon.sprite = ImageFactory.Create(cfg.Alats,cfg.EqImage);
					count.text = "";
					atar.text = bag.Atar.ToString();
					kuan.sprite = ImageFactory.Create(ImageFactory.Common,"back_pz_"+cfg.Quality);
					break;
				case Local_BagType.Goods:
					GoodsCfg goods = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), bag.ID) as GoodsCfg;
					icon.sprite = ImageFactory.Create(goods.Atlas,goods.IconImg);
					// A stack of one shows no number.
					count.text = bag.Count > 1 ? bag.Count.ToString() : "";
					atar.text = "";
					kuan.sprite = ImageFactory.Create(ImageFactory.Common,"back_pz_"+goods.Quality);
					break;
				case Local_BagType.Gift:
					GiftCfg gift = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GiftCfg), bag.ID) as GiftCfg;
					icon.sprite = ImageFactory.Create(gift.Atlas,gift.IconImg);
					atar.text = "";
					count.text = "";
					kuan.sprite = ImageFactory.Create(ImageFactory.Common,"back_pz_"+gift.Quality);
					break;
			}
			Button btn = cell.transform.Find("Kuan").GetComponent<Button>();
			// Cells are reused while scrolling, so earlier listeners are cleared first; otherwise
			// one click would also fire for every item the cell showed before.
			btn.onClick.RemoveAllListeners();
			ActionHelper.Add(btn.onClick,()=>
			{
				CellOnClock(idx,bag.OnlyID);
			});
		}

		private void CellOnClock(int idx,long onlyId)
		{
			// Clicking the already selected cell does nothing.
			if (idx == this.curIdx)
			{
				return;
			}
			int old = this.curIdx;
			this.curIdx = idx;
			// Both the old and new cells are redrawn so only one shows its Sel marker.
			this.view.UpdateCell(old);
			this.view.UpdateCell(this.curIdx);
			this.leftView.UpdateLeft(Game.Scene.GetComponent<LocalUIBagComponent>().Get(onlyId));
		}

		public void UpdateWearEq()
		{
			this.wearView.UpdateEq();
			Local_BagInfo localBag = Game.Scene.GetComponent<LocalUIBagComponent>().Get();
			Local_WearInfo wear = Game.Scene.GetComponent<LocalUIBagComponent>().GetWears();
			this.lists.Clear();
			foreach (Local_Bag bag in localBag.bags.Values)
			{
				this.lists.Add(bag);
			}
			// A full rebuild resets selection to the first cell. The left panel shows the first
			// bag item, or the first worn item when the bag is empty, and keeps its old content
			// when both are empty.
			this.curIdx = 1;
			view.ShowList(this.lists.Count);
			if (localBag.bags.Count != 0)
			{
				foreach (var bag in localBag.bags)
				{
					this.leftView.UpdateLeft(bag.Value);
					break;
				}
			}
			else
			{
				foreach (var variable in wear.wearEqs)
				{
					this.leftView.UpdateLeft(variable.Value);
					break;
				}
			}
			this.wearView.UpdateAttribute();
		}

		/// <summary>
		/// Rebuilds the list but keeps curIdx and the left panel as they are.
		/// </summary>
		public void StrenEq()
		{
			Local_BagInfo localBag = Game.Scene.GetComponent<LocalUIBagComponent>().Get();
			this.lists.Clear();
			foreach (Local_Bag bag in localBag.bags.Values)
			{
				this.lists.Add(bag);
			}
			view.ShowList(this.lists.Count);
		}

		public void UpdatePlayLV()
		{
			this.wearView.UpdateName();
		}
	}
}
