using ETModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	/// <summary>
	/// Detail panel for one bag item: a column of text rows taken from Grid, plus the sell,
	/// upgrade, wear and open buttons, shown per item type.
	/// </summary>
	public class UIBagLeftView
	{
		private Image leftKuan;
		private Image leftIcon;

		private Button leftSellBtn;
		private Button leftStrenBtn;
        private Button wearBtn;
        private Button receiveBtn;

        private Local_Bag curBag;

		private List<Text> texList;

		/// <summary>
		/// Indexed by RoleEqCfg.AttType; index 0 is a blank, so attribute types start at 1.
		/// </summary>
		private string[] strs = new string[] { " ", "攻击力", "暴击", "冷却"};
		public UIBagLeftView(GameObject gameObject)
		{
			leftKuan = gameObject.transform.Find("Cell/Kuan").GetComponent<Image>();
			leftIcon = gameObject.transform.Find("Cell/Icon").GetComponent<Image>();
			Transform grid = gameObject.transform.Find("Grid").gameObject.transform;
			leftSellBtn = gameObject.transform.Find("Btn/SellBtn").GetComponent<Button>();
			leftStrenBtn = gameObject.transform.Find("Btn/StrenBtn").GetComponent<Button>();
			wearBtn = gameObject.transform.Find("Btn/WearBtn").GetComponent<Button>();
			receiveBtn = gameObject.transform.Find("Btn/ReceiveBtn").GetComponent<Button>();

			texList = new List<Text>();

			// Every Grid child must carry a Text. Rows start hidden; UpdateLeft shows only the
			// ones it fills.
			for (int i = 0; i < grid.childCount; i++)
			{
				texList.Add(grid.GetChild(i).GetComponent<Text>());
				grid.GetChild(i).gameObject.SetActive(false);
			}

			ActionHelper.Add(leftSellBtn.onClick, SellClick);
			ActionHelper.Add(leftStrenBtn.onClick, StrenClick);
			ActionHelper.Add(wearBtn.onClick, WearClick);
			ActionHelper.Add(receiveBtn.onClick, ReceiveClick);
		}

		public void StrenEq()
        {
			Local_BagInfo bagInfo = Game.Scene.GetComponent<LocalUIBagComponent>().Get();
			// Refreshes only while the shown item is still in the bag, looked up by OnlyID.
			if(bagInfo.bags.ContainsKey(curBag.OnlyID))
            {
				UpdateLeft(bagInfo.bags[curBag.OnlyID]);
			}
		}

		public void UpdateLeft(Local_Bag bag)
		{
			curBag = bag;
			// Counts the rows filled. Grid needs a child for each row: six for gear below five
			// stars, and for gifts two plus one per '-' part of GiftCfg.Dec.
			int index = 0;
			texList.ForEach(v => v.gameObject.SetActive(false));

			switch (bag.Type)
			{
				case Local_BagType.Eq:
					{
						RoleEqCfg roleEqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), bag.ID) as RoleEqCfg;

						leftIcon.sprite = ImageFactory.Create(roleEqCfg.Alats, roleEqCfg.EqImage);

						// Att holds one value per star, split on '-', so it needs at least Atar +
						// 1 parts; e.g. "10-20-30-40-50-60" shows 40 at star 3.
						string[] atts = roleEqCfg.Att.Split('-');
						texList[index++].text = "名字：" + roleEqCfg.EqName;
						texList[index++].text = "品质：" + roleEqCfg.Quality;
						texList[index++].text = "星级：" + bag.Atar;
						texList[index++].text = "属性：" + strs[roleEqCfg.AttType] +" + " + atts[bag.Atar];

						// Five stars is the cap, so there is no next-star cost row and no upgrade
						// button at star 5. The cost row's key is EqGrade * 1000 + next star, e.g.
						// grade 2 at star 3 reads 2004.
						if (bag.Atar < 5)
						{
							RoleEqExpCfg roleEqExpCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqExpCfg), roleEqCfg.EqGrade * 1000 + curBag.Atar + 1) as RoleEqExpCfg;
							GoodsCfg goodsCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), roleEqExpCfg.NeedID) as GoodsCfg;
							texList[index++].text = "强化：" + goodsCfg.Name + " * " + roleEqExpCfg.Count;
						}

						leftKuan.sprite = ImageFactory.Create(ImageFactory.Common, "back_pz_" + roleEqCfg.Quality);
						// Same formula as SellClick, e.g. SellPrice 50 at star 2 sells for 150.
						texList[index++].text = "出售：灵石 * " + roleEqCfg.SellPrice * (bag.Atar + 1);

						wearBtn.gameObject.SetActive(true);
						receiveBtn.gameObject.SetActive(false);
						leftSellBtn.gameObject.SetActive(true);
						leftStrenBtn.gameObject.SetActive(bag.Atar < 5);
					}
					break;
				case Local_BagType.Goods:
					{
						GoodsCfg goodsCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), bag.ID) as GoodsCfg;
						leftIcon.sprite = ImageFactory.Create(goodsCfg.Atlas, goodsCfg.IconImg);
						leftKuan.sprite = ImageFactory.Create(ImageFactory.Common, "back_pz_" + goodsCfg.Quality);
						texList[index++].text = "名字：" + goodsCfg.Name;
						texList[index++].text = "品质：" + goodsCfg.Quality + "阶";
						texList[index++].text = "作用：强化装备";
						texList[index++].text = "出售：灵石 * " + goodsCfg.SellPrice;

						wearBtn.gameObject.SetActive(false);
						receiveBtn.gameObject.SetActive(false);
						leftStrenBtn.gameObject.SetActive(false);
						leftSellBtn.gameObject.SetActive(true);
					}
					break;
				case Local_BagType.Gift:
					{
						GiftCfg giftCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GiftCfg), bag.ID) as GiftCfg;
						leftIcon.sprite = ImageFactory.Create(giftCfg.Atlas, giftCfg.IconImg);
						leftKuan.sprite = ImageFactory.Create(ImageFactory.Common, "back_pz_" + giftCfg.Quality);
						texList[index++].text = "名字：" + giftCfg.Name;
						texList[index++].text = "可获得：";
						string[] sts = giftCfg.Dec.Split('-');
						for (int i = 0; i < sts.Length; i++)
						{
							texList[index++].text = "     " + sts[i];
						}

						wearBtn.gameObject.SetActive(false);
						receiveBtn.gameObject.SetActive(true);
						leftStrenBtn.gameObject.SetActive(false);
						leftSellBtn.gameObject.SetActive(false);
					}
					break;
			}
			// Only the first index rows are shown, so text left over from a longer item does not
			// stay on screen.
			for (int i = 0; i < texList.Count; i++)
			{
				texList[i].gameObject.SetActive(i < index);
			}

		}
		/// <summary>
		/// 穿戴
		/// </summary>
		private void WearClick()
        {
			LocalUIBagComponent component = Game.Scene.GetComponent<LocalUIBagComponent>();
			// One item per eqType slot; an occupied slot has to be emptied before another item can
			// be worn there.
			if (component.Check(curBag.eqType))
			{
				Game.EventSystem.Run("ShowDig", "同类型装备已穿戴");
			}
			else
				component.WearEq(curBag.eqType, curBag);
		}

        /// <summary>
        /// 出售装备
        /// </summary>
        private void SellClick()
        {
			long price;
			string str;
			// Gifts cannot be sold and return without a dialog. The quantity sold is always 1.
			switch (curBag.Type)
			{
				case Local_BagType.Eq:
					RoleEqCfg roleEqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), curBag.ID) as RoleEqCfg;
					str = string.Format("是否出售<color=red>{0} * {1}</color>", roleEqCfg.EqName, 1);
					price = roleEqCfg.SellPrice * (curBag.Atar + 1);
					break;
				case Local_BagType.Goods:
					GoodsCfg goodsCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), curBag.ID) as GoodsCfg;
					str = string.Format("是否出售<color=red>{0} * {1}</color>", goodsCfg.Name, 1);
					price = goodsCfg.SellPrice;
					break;
				default:
					return;
			}
			UITipComponent.Instance.Open(BtnType.Two, str, null, () =>
			{
				// Runs only on confirm, with the price computed before the dialog opened.
				Game.Scene.GetComponent<LocalUIBagComponent>().Sell(curBag, price, 1);
			}, "出  售");
		}
		/// <summary>
		/// 强化装备
		/// </summary>
		private void StrenClick()
        {
			// Star 5 is the cap, matching UpdateLeft.
			if(curBag.Atar > 4)
            {
				UITipComponent.Instance.Open(BtnType.One, "已强化到最高等级了", null, null, "强  化");
				return;
            }
			RoleEqCfg roleEqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), curBag.ID) as RoleEqCfg;
			RoleEqExpCfg roleEqExpCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqExpCfg), roleEqCfg.EqGrade * 1000 + curBag.Atar + 1) as RoleEqExpCfg;
			Local_BagInfo info = Game.Scene.GetComponent<LocalUIBagComponent>().Get();
			// Nothing is spent unless the bag holds at least Count of NeedID.
			if(!info.bags.ContainsKey(roleEqExpCfg.NeedID) || info.bags[roleEqExpCfg.NeedID].Count < roleEqExpCfg.Count)
            {
				UITipComponent.Instance.Open(BtnType.One, "强化物品数量不足",null, null, "提示");
			}
			else
            {
				Game.Scene.GetComponent<LocalUIBagComponent>().StrenEq(curBag.OnlyID, roleEqExpCfg.NeedID, roleEqExpCfg.Count);
				Game.EventSystem.Run("ShowDig", "强化成功");
			}
		}
		/// <summary>
		/// 领取
		/// </summary>
		private void ReceiveClick()
        {
			Game.Scene.GetComponent<LocalUIBagComponent>().Receive(curBag);
		}
	}
}
