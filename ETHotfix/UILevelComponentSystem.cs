/*
 * Builds an offline-earnings view in Awake. It measures the time since LocalOnLineComponent's end
 * time and caps it by the allowance that DoubleComponent holds under 18001005. It then rolls
 * random rates per 60 time units, shows the gold, XiuWei and remaining allowance, and deducts the
 * capped time at once. The button pays the shown amounts, posts two ShowDig messages and raises
 * UninstallUILevel.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	[ObjectSystem]
	public class UILevelComponentAwakeSystem : AwakeSystem<UILevelComponent>
	{
		public override void Awake(UILevelComponent self)
		{
			self.Awake();
		}
	}
	public class UILevelComponent:Component
	{
        private Button btn;
        public void Awake()
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            this.btn = rc.Get<GameObject>("Button").GetComponent<Button>();

            Text lingshiTxt = rc.Get<GameObject>("lingshi").GetComponent<Text>();
            Text xiuWeiTxt = rc.Get<GameObject>("xiuwei").GetComponent<Text>();
            Text timeTxt =rc.Get<GameObject>("time").GetComponent<Text>();
            

            //退出游戏时间
            long exitTime = Game.Scene.GetComponent<LocalOnLineComponent>().GetEndTime();

            //当前时间
            long nowTime = Game.Scene.GetComponent<BinaryComponent>().GetTime();

            long awayTime = nowTime - exitTime;
            Debug.Log(exitTime + " -"+ nowTime + " - " + awayTime);

            DoubleComponent doubleComponent = Game.Scene.GetComponent<DoubleComponent>();
            //剩余时长
            long leftTime = doubleComponent.Get(18001005);

            //最小时间
            long min = leftTime > awayTime ? awayTime : leftTime;
     
            // Example: away 7200, allowance 3600 gives min 3600; with lingshiRate 6000 and
            // xiuWeiRate 250, the view pays 360000 gold and 15000 XiuWei.
            int lingshiRate = ETModel.RandomHelper.RandomNumber(5000,8000);
            int xiuWeiRate = ETModel.RandomHelper.RandomNumber(200, 300);

            // Uses the allowance read before the deduction below, e.g. allowance 3600 and min 3600
            // shows 0.
            timeTxt.text = "剩余离线时间："+ (leftTime - min) +" 秒" ;

            // Multiplication comes before the division by 60 in long math, and the result is
            // truncated, e.g. min 10 at rate 250 gives 2500 / 60 = 41.
            var lingshi = min*lingshiRate / 60;
            var xiuWei  = min * xiuWeiRate / 60;

            lingshiTxt.text = "灵石 ： *  " + lingshi;
            xiuWeiTxt.text = "修为 ： *  " + xiuWei;

            // The time is deducted when the view is built, not when the button pays out.
            doubleComponent.RemoveLiXian(18001005, min);

            // The handler captures lingshi and xiuWei, so it pays exactly the shown values without
            // rolling again.
            ActionHelper.Add(btn.onClick, () =>
            {
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Gold(lingshi);
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_XiuWei(xiuWei);

                Game.EventSystem.Run<string>("ShowDig", "获得灵石 * " + lingshi);
                Game.EventSystem.Run<string>("ShowDig", "获得修为 * " + xiuWei);

                Game.EventSystem.Run("UninstallUILevel");
               
            });
        }

    }
}
