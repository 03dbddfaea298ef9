/*
 * Instantiates and plays skill effect prefabs loaded from asset bundles. SkillEntityItem is a
 * reusable effect kept hidden between plays. Each play rolls damage from the skill value and
 * player level, pays gold, and raises boss HP and UI events. The item lives until Remove destroys
 * it and unloads its bundle. SkillShowItem is one-shot: its constructor starts the animation, and
 * after one second it destroys itself.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using DG.Tweening;

namespace ETHotfix
{
    public class SkillEntityItem
    {
        private GameObject gameObject;
        private Text skillNameText;
        private string effectName;
        private string skillName;
        private int skillValue;

        /// <summary>
        /// Holds the armature of every direct child except the text child named skillName;
        /// PlayAnimation starts them all together.
        /// </summary>
        private List<UnityArmatureComponent> animation = new List<UnityArmatureComponent>();

        public SkillEntityItem(string effectName, string skillName, int skillValue, Transform parent, Vector3 skillPos)
        {
            this.effectName = effectName;
            this.skillName = skillName;
            // Base attack times the GetJiNeng value truncated to int.
            this.skillValue = skillValue * (int)Game.Scene.GetComponent<LocalPlayerComponent>().GetJiNeng();

            ResourcesComponent rc = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
            // The bundle is loaded before GetAsset so the prefab can be read from it. Remove
            // unloads it again.
            rc.LoadBundle(AssetBundleHelper.StringToAB(effectName));
            GameObject prefab = (GameObject) rc.GetAsset(AssetBundleHelper.StringToAB(effectName), effectName);
            gameObject = UnityEngine.Object.Instantiate(prefab);

            foreach (Transform child in gameObject.transform)
            {
                if (child.name != "skillName")
                {
                    animation.Add(child.GetComponent<UnityArmatureComponent>());
                }
            }
            
            gameObject.transform.SetParent(parent);
            gameObject.transform.localPosition = Vector3.zero;
            skillNameText = gameObject.transform.Find("skillName").GetComponent<Text>();
            skillNameText.transform.position = skillPos;
            // Built hidden; PlayAnimation shows it and hides it again when it is done.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Each play rolls damage. atkRate is 1 + Atk / 100 from the level config, and the base is
        /// a uniform draw between 80% and 120% of skillValue. With skillValue 1000, Atk 50 and a
        /// draw of 1100, atkRate is 1.5 and atk is 1650 after truncation to long. The same atk
        /// feeds the gold calculation, the text events and UpdateBossHP.
        /// </summary>
        public async ETVoid PlayAnimation()
        {
            //随机伤害  
            gameObject.SetActive(true);
            for (int i = 0; i < animation.Count; i++)
            {
                animation[i].animation.Play("Sprite", -1);
            }

            int lv = Game.Scene.GetComponent<LocalPlayerComponent>().Get().Lv;
            RoleLvCfg LvCfg = (RoleLvCfg) Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleLvCfg), lv);

            float atkRate = (LvCfg.Atk / 100f) + 1;

            float RangeAtk = UnityEngine.Random.Range(skillValue*0.8f, skillValue*1.2f);
            long atk = (long)(RangeAtk * atkRate);//目前原始数值
            long money = (long)Game.Scene.GetComponent<LocalPlayerComponent>().GetHitGold(atk);

            string strAtk = Game.Scene.GetComponent<BinaryComponent>().GetNumber(atk);
            string strMoney = Game.Scene.GetComponent<BinaryComponent>().GetNumber(money);
            Game.EventSystem.Run("BossBlood", strAtk);
            Game.EventSystem.Run("Getmoney", strMoney);
            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Gold(money);
            Game.EventSystem.Run("UpdateBossHP", atk);

            skillNameText.text = skillName;
            skillNameText.transform.localScale = Vector3.one;
            // The name grows to three times its size over half a second, then switches to the
            // damage text, such as "-1650".
            skillNameText.transform.DOScale(Vector3.one*3, 0.5f).OnComplete(() =>
            {
                skillNameText.text = "-" + atk;
            });//放大动画
            
            await TimerComponent.Instance.WaitAsync(500);
            // Unity's == treats a destroyed object as null, so if Remove ran during the wait the
            // rest of the sequence stops.
            if(gameObject==null) return;
            skillNameText.transform.DOPunchScale(Vector3.one * 5, 0.5f);
            await TimerComponent.Instance.WaitAsync(500);
            if(gameObject==null) return;
            Game.EventSystem.Run("UpdateSkillBoss");
            // Hidden rather than destroyed, so the same item can play again on the next trigger.
            gameObject.SetActive(false);

        }

        /// <summary>
        /// Destroys the instance and unloads its bundle. effectName is both the bundle name and the asset
        /// name.
        /// </summary>
        public void Remove()
        {
            // With animation set to null, PlayAnimation must not be called on this item again.
            animation = null;
            UnityEngine.Object.DestroyImmediate(gameObject);
            ResourcesComponent rc = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
            rc.UnloadBundle(AssetBundleHelper.StringToAB(effectName));
        }

   }
    public class SkillShowItem
    {
        private GameObject gameObject;
        private string effectName;
        private UnityArmatureComponent animation = new UnityArmatureComponent();
       

        public SkillShowItem(string effectName, Transform parent)
        { 
            this.effectName = effectName;

            ResourcesComponent rc = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
            rc.LoadBundle(AssetBundleHelper.StringToAB(effectName));
            GameObject prefab = (GameObject)rc.GetAsset(AssetBundleHelper.StringToAB(effectName), effectName);
            gameObject = UnityEngine.Object.Instantiate(prefab);

            // Unlike SkillEntityItem, only the child named Sprite is animated.
            animation = gameObject.transform.Find("Sprite").GetComponent<UnityArmatureComponent>();

            gameObject.transform.SetParent(parent);
            gameObject.transform.localPosition = Vector3.zero;
            // Scale is reset to one after reparenting so the effect keeps its prefab size under
            // the new parent.
            gameObject.transform.localScale = Vector3.one;

            gameObject.SetActive(true);
            // Not awaited, so the constructor returns at once while the one-second play continues.
            PlayAnimation().Coroutine();
        }

        async ETVoid PlayAnimation()
        {
            animation.animation.Play("Sprite", -1);

            await TimerComponent.Instance.WaitAsync(1000);

            gameObject.SetActive(false);
            // After one second the object is destroyed and the bundle unloaded. No other call
            // removes a show item.
            Remove();
        }

        void Remove()
        {
            UnityEngine.Object.DestroyImmediate(gameObject);
            ResourcesComponent rc = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
            rc.UnloadBundle(AssetBundleHelper.StringToAB(effectName));
        }

    }
}
