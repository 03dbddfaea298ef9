/*
 * Draws the worn-equipment panel with its stats. The constructor finds fixed child paths, maps six
 * equipment slots to EqItem wrappers and fills everything at once. UpdateEq shows or hides each
 * slot's icon from the wear data. UpdateName sets the title from the role-level config and then
 * refreshes the stats. Clicking a worn slot asks for confirmation before taking the item off. The
 * level button tries a power-level upgrade and reports the outcome through the "ShowDig" event.
 */
using ETModel;
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;


namespace ETHotfix
{
	public class UIWearEqView
	{
		private Text nameTex; //  名字
		private Text attTex; // 攻击力
		private Text sjTex;  // 升级
		private Text bjTex;
		private Text eqAtkTex;
		private Text cdTex;
		private Text lvTex;
		private Text xiaoHaoTex;

		private Button tsBtn;


		private UnityArmatureComponent animation;
		/// <summary>
		/// One entry per slot, six in all; UpdateEq walks them to match the current wear data.
		/// </summary>
		private Dictionary<EqType, EqItem> eqdics;
		public UIWearEqView(GameObject gameObject)
		{
			nameTex = gameObject.transform.Find("NameBg/NameTex").GetComponent<Text>();
			attTex = gameObject.transform.Find("Propertys/AtkTex").GetComponent<Text>();
			bjTex = gameObject.transform.Find("Propertys/BjTex").GetComponent<Text>();
			eqAtkTex = gameObject.transform.Find("Propertys/EqAtkTex").GetComponent<Text>();
			cdTex = gameObject.transform.Find("Propertys/CDTex").GetComponent<Text>();
			lvTex = gameObject.transform.Find("NameBg/LvTex").GetComponent<Text>();
			xiaoHaoTex = gameObject.transform.Find("Propertys/LvTex").GetComponent<Text>();
			tsBtn = gameObject.transform.Find("Propertys/LvBtn").GetComponent<Button>();

			ActionHelper.Add(tsBtn.onClick, TSClick);
			animation = gameObject.transform.Find("战力提升Sprite").GetComponent<UnityArmatureComponent>();

			GameObject tou = gameObject.transform.Find("Eqs/Tou").gameObject;
			GameObject xiangLian = gameObject.transform.Find("Eqs/XiangLian").gameObject;
			GameObject huShou = gameObject.transform.Find("Eqs/HuShou").gameObject;
			GameObject wuQi = gameObject.transform.Find("Eqs/WuQi").gameObject;
			GameObject xiong = gameObject.transform.Find("Eqs/Xiong").gameObject;
			GameObject zuBu = gameObject.transform.Find("Eqs/ZuBu").gameObject;

			eqdics = new Dictionary<EqType, EqItem>();
			eqdics.Add(EqType.TouBu, new EqItem(tou, EqItemClick));
			eqdics.Add(EqType.XiangLian, new EqItem(xiangLian, EqItemClick));
			eqdics.Add(EqType.HuShou, new EqItem(huShou, EqItemClick));
			eqdics.Add(EqType.Wuqi, new EqItem(wuQi, EqItemClick));
			eqdics.Add(EqType.XiongBu, new EqItem(xiong, EqItemClick));
			eqdics.Add(EqType.ZuBu, new EqItem(zuBu, EqItemClick));

			// UpdateName also runs UpdateAttribute, so the stats are filled at construction.
			// Slots and texts are filled right away, so the bag and player data must be ready when
			// the bag UI is built.
			UpdateEq();
			UpdateName();


		}

		#region Eq
		public void UpdateEq()
		{
			Local_WearInfo wearInfo = Game.Scene.GetComponent<LocalUIBagComponent>().GetWears();
			foreach (var item in eqdics)
			{
				// Slots missing from wearEqs are hidden, so removed equipment disappears on the
				// next UpdateEq.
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
		#endregion

		#region Attribute

		public void UpdateAttribute()
        {
			LocalUIBagComponent component = Game.Scene.GetComponent<LocalUIBagComponent>();
			attTex.text = component.Get(AttType.Atk).ToString();
			// Crit and the CD value are shown with a "%" suffix appended to the raw value.
			bjTex.text = component.Get(AttType.BJ).ToString() + "%";
			cdTex.text = component.Get(AttType.CD).ToString() + "%";
			int zlLV = Game.Scene.GetComponent<LocalPlayerComponent>().Get().ZhanLiLV;
			// The shown level is the stored value minus 61000000: for example, 61000005 shows "LV:
			// 5".
			lvTex.text = "LV: " +(zlLV - 61000000);
			// The config is looked up by the full stored value, not by the displayed level.
			ZhanLiCfg zlCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(ZhanLiCfg), zlLV) as ZhanLiCfg;
			xiaoHaoTex.text = "灵石 * " + zlCfg.NxtXiuWei;
		}

		#endregion

		#region Name
		public void UpdateName()
		{
			int lv = Game.Scene.GetComponent<LocalPlayerComponent>().Get().Lv;
			RoleLvCfg roleLvCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleLvCfg), lv) as RoleLvCfg;
			nameTex.text = roleLvCfg.TipName;
			UpdateAttribute();
		}

		#endregion

		#region Item
		public void EqItemClick(Local_Bag local)
        {
			RoleEqCfg roleEqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), local.ID) as RoleEqCfg;

			string str = string.Format("是否卸下 <color=red>{0}</color> ?", roleEqCfg.EqName);

			// The action given after null removes the slot by its eqType and refreshes the stats;
			// the slot icon is redrawn only by a later UpdateEq.
			UITipComponent.Instance.Open(BtnType.Two, str, null, () =>
			{
				Game.Scene.GetComponent<LocalUIBagComponent>().TakeOff(local.eqType);
				UpdateAttribute();
			}, "提示");
		}

		public class EqItem
        {
			private Image icon;
			/// <summary>
			/// Set by Wear and kept after TakeOff; the click can't reach a cleared slot because its
			/// Icon object, which holds the button, is hidden.
			/// </summary>
			private Local_Bag bag;
			private Action<Local_Bag> callback;
			public EqItem(GameObject item, Action<Local_Bag> callback)
			{
				this.callback = callback;
				icon = item.transform.Find("Icon").GetComponent<Image>();
				Button btn = item.transform.Find("Icon").GetComponent<Button>();
				ActionHelper.Add(btn.onClick, OnClick);

			}
			public void Wear(Local_Bag bag)
            {
				this.bag = bag;
				RoleEqCfg roleEqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), bag.ID) as RoleEqCfg;
				icon.sprite = ImageFactory.Create(roleEqCfg.Alats, roleEqCfg.EqImage);
				icon.gameObject.SetActive(true);
			}
			public void TakeOff()
			{
				icon.gameObject.SetActive(false);
			}

			private void OnClick()
            {
				callback(bag);
            }
		}

		#endregion

		#region UnLock
		public void TSClick()
		{
			// FightLv reports whether the level went up; only then are the sound, the animation
			// and the stat refresh run.
			bool leveledUp = Game.Scene.GetComponent<LocalPlayerComponent>().FightLv();
			string str;
			if(leveledUp)
            {
				Game.Scene.GetComponent<AudiosComponent>().PlayZhanLi();
				animation.animation.Play("Sprite", -1);
				str = "战力等级提升 + 1";
				UpdateAttribute();
			}else
            {
				str = "灵石数量不够";
            }
			// Both branches send their message through the same event.
			Game.EventSystem.Run("ShowDig", str);
		}

		#endregion
	}
}
