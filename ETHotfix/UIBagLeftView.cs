/*
 * Drives the detail panel on the left of the bag screen, plus event handlers that load, hide and
 * refresh that screen. UpdateLeft stores the chosen item in curBag, fills the text rows from the
 * config for its type (equipment, goods or gift) and turns on only the buttons that type allows.
 * The sell, strengthen, wear and receive clicks all act on that stored item, so UpdateLeft must
 * run before any button is pressed. The event classes look up the "UIBag" UI and, when it exists,
 * forward to UIBagComponent.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
	public class UIBagLeftView
	{
		private Image leftKuan;
		private Image leftIcon;
		private Button leftSellBtn;
		private Button leftStrenBtn;
		private Button wearBtn;
		private Button receiveBtn;
		/// <summary>
		/// The item on display, set only by UpdateLeft; StrenEq and every click handler read it.
		/// </summary>
		private Local_Bag curBag;
		private List<Text> texList;
		/// <summary>
		/// Indexed by RoleEqCfg.AttType; entries 1 to 3 match the three attribute cases in
		/// UpdateLeft.
		/// </summary>
		string[] attNames = {" ", "战力", "暴击", "冷却",};
		
		/// <summary>
		/// Star cap for equipment: at this level the cost row and the strengthen button are hidden,
		/// and StrenClick refuses.
		/// </summary>
		private const int EqMaxLv = 50;
		/// <summary>
		/// The paths below must exist under the given object, or Find returns null and the
		/// GetComponent call fails.
		/// </summary>
		public UIBagLeftView(GameObject gameObject)
		{
			this.leftKuan = gameObject.transform.Find("Cell/Kuan").GetComponent<Image>();
			this.leftIcon = gameObject.transform.Find("Cell/Icon").GetComponent<Image>();
			
			Transform grid = gameObject.transform.Find("Grid").gameObject.transform;
			this.leftSellBtn = gameObject.transform.Find("Btn/SellBtn").GetComponent<Button>();
			this.leftStrenBtn = gameObject.transform.Find("Btn/StrenBtn").GetComponent<Button>();
			this.wearBtn = gameObject.transform.Find("Btn/WearBtn").GetComponent<Button>();
			this.receiveBtn = gameObject.transform.Find("Btn/ReceiveBtn").GetComponent<Button>();

			this.texList = new List<Text>();
			for (int i = 0; i < grid.childCount; i++)
			{
				this.texList.Add(grid.GetChild(i).GetComponent<Text>());
				// Every Grid child must carry a Text. All rows start hidden; UpdateLeft shows only as
				// many rows as it fills.
				grid.GetChild(i).gameObject.SetActive(false);
			}
			
			ActionHelper.Add(this.leftSellBtn.onClick,SellClick);
			ActionHelper.Add(this.leftStrenBtn.onClick,StrenClick);
			ActionHelper.Add(this.wearBtn.onClick,WearClick);
			ActionHelper.Add(this.receiveBtn.onClick,ReceiveClick);
		}

		/// <summary>
		/// Re-reads the displayed item from the bag store by OnlyID and redraws it; if the item is
		/// gone (for example sold), the panel is left as it was.
		/// </summary>
		public void StrenEq()
		{
			Local_BagInfo localBag = Game.Scene.GetComponent<LocalUIBagComponent>().Get();
			if (localBag.bags.ContainsKey(this.curBag.OnlyID))
			{
				this.UpdateLeft(localBag.bags[curBag.OnlyID]);
			}
		}

		public void UpdateLeft(Local_Bag bag)
		{
			curBag = bag;
			// Counts the rows filled. Grid needs a child for each row: six for gear below the star
			// cap, and for gifts two plus one per '-' part of GiftCfg.Dec.
			int idx = 0;
			this.texList.ForEach(v=>{v.gameObject.SetActive(false);});
			switch (bag.Type)
			{
				case Local_BagType.Eq:
					RoleEqCfg eqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), bag.ID) as RoleEqCfg;
					this.leftIcon.sprite = ImageFactory.Create(eqCfg.Alats,eqCfg.EqImage);
					// Key of the per-star row in RoleEqExpCfg: quality 3 at star 12 gives 3012.
					int eqId = eqCfg.Quality * 1000 + bag.Atar;
					RoleEqExpCfg eqExpCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof (RoleEqExpCfg),eqId) as RoleEqExpCfg;
					this.texList[idx++].text = "名字："+eqCfg.EqName;
					this.texList[idx++].text = "品质："+eqCfg.Quality;
					this.texList[idx++].text = "星级："+bag.Atar;
					float att = 0.0f;
					switch (eqCfg.AttType)
					{
						case 1 :
							att = eqExpCfg.Act;
							break;
						case 2 :
							// Crit and cooldown are stored in tenths, so a stored 125 shows as
							// 12.5.
							att = eqExpCfg.Baoji/10.0f;
							break;
						case 3 :
							att = eqExpCfg.CD/10.0f;
							break;
					}
					this.texList[idx++].text = "属性："+this.attNames[eqCfg.AttType]+" + "+att;
					if (bag.Atar<EqMaxLv)
					{
						// The cost of the next star comes from the row one key higher (3012 gives
						// 3013), which is why the line is written only below the cap.
						this.texList[idx++].text = "强化：仙石 * "+(Game.Scene.GetComponent<ConfigComponent>().Get(typeof (RoleEqExpCfg),eqId+1) as RoleEqExpCfg).Count;
					}
					this.leftKuan.sprite = ImageFactory.Create(ImageFactory.Common,"back_pz_"+eqCfg.Quality);
					// The price grows with stars: SellPrice 100 at star 4 sells for 100 * 5 = 500,
					// and at star 0 for 100. SellClick charges the same amount.
					this.texList[idx++].text = "出售：灵石 * "+(eqCfg.SellPrice * (bag.Atar+1));
					this.wearBtn.gameObject.SetActive(true);
					this.receiveBtn.gameObject.SetActive(false);
					this.leftSellBtn.gameObject.SetActive(true);
					this.leftStrenBtn.gameObject.SetActive(bag.Atar<EqMaxLv);
					break;
				case Local_BagType.Goods:
					GoodsCfg goodsCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), bag.ID) as GoodsCfg;
					this.leftIcon.sprite = ImageFactory.Create(goodsCfg.Atlas, goodsCfg.IconImg);
					this.leftKuan.sprite = ImageFactory.Create(ImageFactory.Common, "back_pz_" + goodsCfg.Quality);
					this.texList[idx++].text = "名字：" + goodsCfg.Name;
					this.texList[idx++].text = "品质：" + goodsCfg.Quality + "阶";
					this.texList[idx++].text = "作用：强化装备";
					this.texList[idx++].text = "出售：灵石 * " + goodsCfg.SellPrice;

					this.wearBtn.gameObject.SetActive(false);
					this.receiveBtn.gameObject.SetActive(false);
					this.leftStrenBtn.gameObject.SetActive(false);
					this.leftSellBtn.gameObject.SetActive(true);
					break;
				case Local_BagType.Gift:
					GiftCfg giftCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GiftCfg), bag.ID) as GiftCfg;
					this.leftIcon.sprite = ImageFactory.Create(giftCfg.Atlas, giftCfg.IconImg);
					this.leftKuan.sprite = ImageFactory.Create(ImageFactory.Common, "back_pz_" + giftCfg.Quality);
					this.texList[idx++].text = "名字：" + giftCfg.Name;
					this.texList[idx++].text = "可获得：";
					// Each '-' part gets its own row, so "A-B-C" fills three rows after the two
					// header rows.
					string[] decParts = giftCfg.Dec.Split('-');
					for (int i = 0; i < decParts.Length; i++)
					{
						this.texList[idx++].text = "     " + decParts[i];
					}

					this.wearBtn.gameObject.SetActive(false);
					this.receiveBtn.gameObject.SetActive(true);
					this.leftStrenBtn.gameObject.SetActive(false);
					this.leftSellBtn.gameObject.SetActive(false);
					break;
			}

			// Only the first idx rows are shown, so text left over from a longer item does not
			// stay on screen.
			for (int i = 0; i < this.texList.Count; i++)
			{
				this.texList[i].gameObject.SetActive(i < idx);
			}
		}

		/// <summary>
		/// 穿戴
		/// </summary>
		private void WearClick()
		{
			LocalUIBagComponent component = Game.Scene.GetComponent<LocalUIBagComponent>();
			// A true result means an item of the same eqType is already worn; the player is told
			// so and nothing is equipped.
			if (component.Check(curBag.eqType))
			{
				Game.EventSystem.Run("ShowDig", "同类型装备已穿戴");
				return;
			}
			component.WearEq(curBag.eqType,curBag);
		}

		/// <summary>
		/// 出售装备
		/// </summary>
		private void SellClick()
		{
			long price;
			string tips;
			switch (this.curBag.Type)
			{
				case Local_BagType.Eq:
					RoleEqCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), this.curBag.ID) as RoleEqCfg;
					tips = string.Format("是否出售<color=red>{0} * {1}</color>", cfg.EqName,1);
					price = cfg.SellPrice * (this.curBag.Atar + 1);
					break;
				case Local_BagType.Goods:
					GoodsCfg goods = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), this.curBag.ID) as GoodsCfg;
					tips = string.Format("是否出售<color=red>{0} * {1}</color>", goods.Name,1);
					price = goods.SellPrice;
					break;
				// Gifts and any other type cannot be sold here; the click does nothing.
				default:
					return;
			}
			// The sale runs only if the player confirms the two-button dialog; the price worked
			// out above is captured for that callback.
			UITipComponent.Instance.Open(BtnType.Two, tips,null,()=>
			{
				Game.Scene.GetComponent<LocalUIBagComponent>().Sell(this.curBag, price,1);
			},"出  售");
		}

		/// <summary>
		/// 强化装备
		/// </summary>
		private void StrenClick()
		{
			if (this.curBag.Atar>=EqMaxLv)
			{
				UITipComponent.Instance.Open(BtnType.One, "已强化到最高等级了",null,null,"强  化");
				return;
			}
			RoleEqCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), this.curBag.ID) as RoleEqCfg;
			// Uses the same next-star key as the cost row in UpdateLeft, so the checked cost
			// matches the one shown.
			int id = cfg.Quality * 1000 + this.curBag.Atar+1;
			RoleEqExpCfg expCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof (RoleEqExpCfg),id) 
					as RoleEqExpCfg;
			// The cost is paid from the player's diamond count, and that count is compared with
			// expCfg.Count.
			long hasNum = Game.Scene.GetComponent<LocalPlayerComponent>().GetDiamondsCount();
			if (hasNum < expCfg.Count)
			{
				UITipComponent.Instance.Open(BtnType.One, "强化物品数量不足",null,null,"提示");
				return;
			}
			// The star is raised in the bag store before the cost is taken, then the panel is
			// redrawn from curBag.
			Game.Scene.GetComponent<LocalUIBagComponent>().StrenEq(this.curBag.OnlyID);
			Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(expCfg.Count * (-1));
			Game.EventSystem.Run("ShowDig", "强化成功");
			this.UpdateLeft(this.curBag);
		}
		
		/// <summary>
		/// 领取
		/// </summary>
		private void ReceiveClick()
		{
			Game.Scene.GetComponent<LocalUIBagComponent>().Receive(curBag);
		}
		
	}
	/// <summary>
	/// Shows the bag UI, creating it and registering it with UIComponent only the first time.
	/// </summary>
	[Event("LoadUIBag")]
	public class LoadUIBag : AEvent
	{
		public override void Run()
		{
			UI ui = Game.Scene.GetComponent<UIComponent>().Get("UIBag");
			if (ui == null)
			{
				ui = UIFactory<UIBagComponent>.Create("UIBag");
				Game.Scene.GetComponent<UIComponent>().Add(ui);
			}
			else
			{
				ui.Show();
			}
		}
	}
	
	[Event("UninstallUIBag")]
	public class UninstallUIBag : AEvent
	{
		public override void Run()
		{
			UI ui = Game.Scene.GetComponent<UIComponent>().Get("UIBag");
			// Only hides the UI, so a later LoadUIBag shows the same instance again.
			ui.Hide();
		}
	}

	[Event("UpdateWearEq")]
	public class UpdateWearEq : AEvent
	{
		public override void Run()
		{
			// These refresh events do nothing when the bag UI has never been created.
			if (Game.Scene.GetComponent<UIComponent>().Get("UIBag") != null)
			{
				UIBagComponent bagCom = Game.Scene.GetComponent<UIComponent>().Get("UIBag")
						.GetComponent<UIBagComponent>();
				bagCom.UpdateWearEq();
			}
		}

	}

	[Event("UpdateBagGoods")]
	public class UpdateBagGoods : AEvent
	{
		public override void Run()
		{
			if (Game.Scene.GetComponent<UIComponent>().Get("UIBag") != null)
			{
				UIBagComponent bagUi = Game.Scene.GetComponent<UIComponent>().Get("UIBag")
						.GetComponent<UIBagComponent>();
				bagUi.StrenEq();
			}
		}
	}
	
	[Event("UpdatePlayLV")]
	public class UpdatePlayLV : AEvent
	{
		public override void Run()
		{
			if (Game.Scene.GetComponent<UIComponent>().Get("UIBag") != null)
			{
				UIBagComponent bagUi = Game.Scene.GetComponent<UIComponent>().Get("UIBag")
						.GetComponent<UIBagComponent>();
				bagUi.UpdatePlayLV();
			}
		}
	}
}
