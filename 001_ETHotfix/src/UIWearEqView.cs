using System.Collections.Generic;
using ETModel;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	/// <summary>
	/// Top panel with six worn-equipment slots, the attribute totals, and the combat level with its
	/// level-up button.
	/// </summary>
	public class UIWearEqView
	{
		private Text nameTex;
		private Text attTex;
		private Text sjTex;
		private Text bjTex;
		private Text eqAtkTex;
		private Text cdTex;
		private Text lvTex;
		private Text xiaoHaoTex;
		private Dictionary<EqType, EqItem> eqdics;
		private Button tsBtn;
		private UnityArmatureComponent animation;
		public UIWearEqView(GameObject gameObject)
		{
			this.nameTex = gameObject.transform.Find("NameBg/NameTex").GetComponent<Text>();
			this.attTex = gameObject.transform.Find("Propertys/AtkTex").GetComponent<Text>();
			this.bjTex = gameObject.transform.Find("Propertys/BjTex").GetComponent<Text>();
			this.eqAtkTex = gameObject.transform.Find("Propertys/EqAtkTex").GetComponent<Text>();
			this.cdTex = gameObject.transform.Find("Propertys/CDTex").GetComponent<Text>();
			this.lvTex = gameObject.transform.Find("NameBg/LvTex").GetComponent<Text>();
			this.xiaoHaoTex = gameObject.transform.Find("Propertys/LvTex").GetComponent<Text>();
			this.tsBtn = gameObject.transform.Find("Propertys/LvBtn").GetComponent<Button>();
			this.animation = gameObject.transform.Find("战力提升Sprite").GetComponent<UnityArmatureComponent>();
			
			ActionHelper.Add(this.tsBtn.onClick,this.TSClick);
			
			GameObject tou = gameObject.transform.Find("Eqs/Tou").gameObject;
			GameObject xiangLian = gameObject.transform.Find("Eqs/XiangLian").gameObject;
			GameObject hushou = gameObject.transform.Find("Eqs/HuShou").gameObject;
			GameObject wuqi = gameObject.transform.Find("Eqs/WuQi").gameObject;
			GameObject xiong = gameObject.transform.Find("Eqs/Xiong").gameObject;
			GameObject zubu = gameObject.transform.Find("Eqs/ZuBu").gameObject;
			
			// One slot per equipment type. A worn item of a type not listed here never appears.
			this.eqdics = new Dictionary<EqType, EqItem>();
			this.eqdics.Add(EqType.TouBu,new EqItem(tou,this.EqItemClick));
			this.eqdics.Add(EqType.XiangLian,new EqItem(xiangLian,this.EqItemClick));
			this.eqdics.Add(EqType.HuShou,new EqItem(hushou,this.EqItemClick));
			this.eqdics.Add(EqType.Wuqi,new EqItem(wuqi,this.EqItemClick));
			this.eqdics.Add(EqType.XiongBu,new EqItem(xiong,this.EqItemClick));
			this.eqdics.Add(EqType.ZuBu,new EqItem(zubu,this.EqItemClick));
			
			// Slots and texts are filled right away, so the bag and player data must be ready when
			// the bag UI is built.
			this.UpdateEq();
			UpdateName();
		}
		

		public void UpdateEq()
		{
			Local_WearInfo wearInfo = Game.Scene.GetComponent<LocalUIBagComponent>().GetWears();
			foreach (var item in this.eqdics)
			{
				// A slot with nothing worn hides its icon; the EqItem keeps its last bag
				// reference.
				if (wearInfo.wearEqs.ContainsKey(item.Key))
				{
					item.Value.Wear(wearInfo.wearEqs[item.Key]);
				}
				else
				{
					item.Value.TakeOff();
				}
			}
		}

		public void UpdateAttribute()
		{
			LocalUIBagComponent component = Game.Scene.GetComponent<LocalUIBagComponent>();
			this.attTex.text = component.Get(AttType.Atk).ToString();
			// Crit and cooldown totals are shown as percentages.
			this.bjTex.text = component.Get(AttType.BJ).ToString()+"%";
			this.cdTex.text = component.Get(AttType.CD).ToString()+"%";
			
			int level = Game.Scene.GetComponent<LocalPlayerComponent>().Get().ZhanLiLV;
			// The shown level is ZhanLiLV minus 61000000: 61000005 shows "LV: 5". The config row
			// is read with the full value.
			this.lvTex.text = "LV: "+(level-61000000);
			ZhanLiCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof (ZhanLiCfg),level) as ZhanLiCfg;
			this.xiaoHaoTex.text = "灵石 * "+cfg.NxtXiuWei;
		}

		public void UpdateName()
		{
			int lv = Game.Scene.GetComponent<LocalPlayerComponent>().Get().Lv;
			RoleLvCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof (RoleLvCfg),lv) as RoleLvCfg;
			this.nameTex.text = cfg.TipName;
			// The UpdatePlayLV event only reaches this method, so it also refreshes the
			// attributes.
			this.UpdateAttribute();
		}
		
		/// <summary>
		/// One worn-gear slot. Clicking it hands the worn item to the callback.
		/// </summary>
		public class EqItem
		{
			private Image icon;
			private Local_Bag bag;
			private System.Action<Local_Bag> callback;
			public EqItem(GameObject item,System.Action<Local_Bag> callback)
			{
				this.callback = callback;
				this.icon = item.transform.Find("Icon").GetComponent<Image>();
				Button btn = item.transform.Find("Icon").GetComponent<Button>();
				ActionHelper.Add(btn.onClick,this.OnClick);
			}

			public void Wear(Local_Bag bag)
			{
				this.bag = bag;
				RoleEqCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), bag.ID) as RoleEqCfg;
				this.icon.sprite = ImageFactory.Create(cfg.Alats,cfg.EqImage);
				this.icon.gameObject.SetActive(true);
			}

			public void TakeOff()
			{
				this.icon.gameObject.SetActive(false);
			}

			private void OnClick()
			{
				// The button sits on the icon, which is hidden after TakeOff, so a click only
				// comes after Wear has set the bag.
				this.callback.Invoke(this.bag);
			}
		}

		public void EqItemClick(Local_Bag local)
		{
			RoleEqCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof (RoleEqCfg),local.ID) as RoleEqCfg;
			string tips = string.Format("是否卸下 <color=red>{0}</color> ?", cfg.EqName);
			UITipComponent.Instance.Open(BtnType.Two, tips,null,()=>
			{
				Game.Scene.GetComponent<LocalUIBagComponent>().TakeOff(local.eqType);
				this.UpdateAttribute();
			},"提示");
		}

		public void TSClick()
		{
			// FightLv reports whether the level went up; false is shown as too little 灵石.
			bool isYes = Game.Scene.GetComponent<LocalPlayerComponent>().FightLv();
			string tip;
			if (isYes)
			{
				Game.Scene.GetComponent<AudiosComponent>().PlayZhanLi();
				// A play count of -1 tells DragonBones to use the animation's own play count.
				this.animation.animation.Play("Sprite", -1);
				tip = "战力等级提升 + 1";
				UpdateAttribute();
			}
			else
			{
				tip = "灵石数量不够";
			}
			Game.EventSystem.Run("ShowDig",tip);
		}
	}
}
