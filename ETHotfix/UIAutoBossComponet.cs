/*
 * Runs the boss-hit screen: each hit, manual or automatic, rolls damage from the bag's attack and
 * crit stats, turns it into gold, plays floating-number animations and raises UpdateBossHP. Hit
 * counters also trigger a pickup animation and a reward drawn from ZhiyuanCfg, sent as
 * UpdateXianData. AutoClickBoss reads four boost end times from DoubleComponent, and AutoWhile
 * polls them every 200 ms, firing auto hits and switching the string multipliers Gold, shanghai
 * and xiuxianxiaohao between "1" and "2". StartValue parses those multipliers on each hit, so a
 * boost applies from the next tick. Floating texts come from three pools of eight reused Text
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Hooks component creation so the framework calls UIAutoBossComponent.Awake.
    /// </summary>
    [ObjectSystem]
    public class UIAutoBossComponentAwakeSystem : AwakeSystem<UIAutoBossComponent>
    {
        public override void Awake(UIAutoBossComponent self)
        {
            self.Awake();
        }
    }



	public class UIAutoBossComponent : Component
    {
 
        /// <summary>
        /// Pool of eight floating gold texts; IndexM is the next slot to reuse and cycles 0 to 7.
        /// </summary>
        private Text[] textMoney = new Text[8];
        private int IndexM = 0;
        /// <summary>
        /// textBlood and ImgBlood are paired by index, both taken from child i of HitBlood and both
        /// advanced by IndexB.
        /// </summary>
        private Text[] textBlood = new Text[8];
        private Image[] ImgBlood = new Image[8];
        private int IndexB = 0;


        /// <summary>
        /// Pool of eight crit texts, cycled by IndexBJ.
        /// </summary>
        private Text[] TextBJ = new Text[8];
        private int IndexBJ = 0;


        private Transform hitMoney;
        private Transform hitBlood;
        private Button btnCanHitBoss;
        public UnityArmatureComponent ArmatureComp;
        private RectTransform IcoGoldPos;

        private UnityArmatureComponent ArmatureBlood;
        private RectTransform IcoBloodPos;

        private UnityArmatureComponent ArmatureQubao;
        private RectTransform Imgzhuangbei;
        private RectTransform Imglincao;
        private Text textwzName;

        /// <summary>
        /// Filled by Initcfg; RangeGetData picks from it at random.
        /// </summary>
        private ZhiyuanCfg[] zycfg;

        public void Awake()
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            hitMoney = rc.Get<GameObject>("HitMoney").GetComponent<Transform>();
            hitBlood = rc.Get<GameObject>("HitBlood").GetComponent<Transform>();

            // HitMoney, HitBlood and Hitbaoji must each have at least eight children, and child i
            // fills slot i of its pool.
            for (int i = 0; i < 8; i++)
            {
                textMoney[i] = hitMoney.transform.GetChild(i).GetComponent<Text>();
                textBlood[i] = hitBlood.transform.GetChild(i).GetComponent<Text>();

                ImgBlood[i] = hitBlood.transform.GetChild(i).Find("bloodbg/bloodIco").GetComponent<Image>();
                TextBJ[i] = rc.Get<GameObject>("Hitbaoji").transform.GetChild(i).GetComponent<Text>();
            }
            btnCanHitBoss = rc.Get<GameObject>("HitBoss").GetComponent<Button>();
            ArmatureComp = rc.Get<GameObject>("普通攻击Sprite").GetComponent<UnityArmatureComponent>();
            IcoGoldPos = rc.Get<GameObject>("IcoGoldPos").GetComponent<RectTransform>();

            ArmatureBlood = rc.Get<GameObject>("shirenhuaSprite").GetComponent<UnityArmatureComponent>();
            IcoBloodPos = rc.Get<GameObject>("IcoBloodPos").GetComponent<RectTransform>();



            ArmatureQubao = rc.Get<GameObject>("shouqubaowu").GetComponent<UnityArmatureComponent>();
            Imgzhuangbei = rc.Get<GameObject>("Imgzhuangbei").GetComponent<RectTransform>();
            Imglincao = rc.Get<GameObject>("Imglincao").GetComponent<RectTransform>();
            textwzName = rc.Get<GameObject>("wuzhiName").GetComponent<Text>();

            // Init registers the click handler before AutoClickBoss(ZiDong) can disable the
            // button.
            Init();


            // Reads the stored end time for each boost; ZiDong also disables the manual button,
            // which AutoWhile re-enables once that time has passed.
            AutoClickBoss(AdsType.ZiDong);
            AutoClickBoss(AdsType.JinBi);
            AutoClickBoss(AdsType.ShangHai);
            AutoClickBoss(AdsType.XiuXian);

            // Not awaited. It loops every 200 ms until the component is disposed. Its first pass
            // runs synchronously, before Initcfg.
            AutoWhile();

            Initcfg();


            // A player without NewGift gets a timed auto-hit grant through AutoClickBossFirst.
            var player = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
            if(!player.NewGift)
                AutoClickBossFirst().Coroutine();
        }

        private void Init()
        {
            btnCanHitBoss.onClick.Add(HitBoss);
            // Integer Random.Range excludes its upper bound, so the first pickup threshold is 1000
            // to 1499 hits.
            RangeNumber = Random.Range(1000, 1500);
        }

        /// <summary>
        /// AtkNumber counts hits since the last pickup and RangeNumber is the current threshold.
        /// </summary>
        private int AtkNumber;
        private int RangeNumber;

        private void HitBoss()
        {
            // Fire-and-forget; the button handler needs a plain void method.
            OnClickHitBoss().Coroutine();
        }

        private long autoClickEndTime, goldEndTime, damageEndTime, xiuxianEndTime;

        //动画
        public void Animation_qubao(int type,string name)
        {
            // Type 1 animates Imgzhuangbei and any other value Imglincao; the icon moves to its
            // parent's origin while shrinking to 0.2 scale over one second, then is hidden and
            // reset to (25,-150,0) at full scale so the next call starts from the same place.
            textwzName.text = name;
            ArmatureQubao.animation.Play("Sprite", -1);
            var obj = type == 1?Imgzhuangbei.gameObject:Imglincao.gameObject;
            obj.SetActive(true);
            obj.transform.DOLocalMove(Vector3.zero, 1.0f);
            obj.transform.DOScale(Vector3.one*0.2f, 1.0f).OnComplete(() =>
            {
                obj.SetActive(false);
                obj.transform.localPosition = new Vector3(25,-150,0);
                obj.transform.localScale= Vector3.one;
                textwzName.text = "";
            });

            Log.Debug("通过技能获取到物资：" + name);
        }

        //是否可以获取物资
        private bool getWZ()
        {
            //物资的概率从1000-1500
            if (AtkNumber >= RangeNumber)
            {
                // Returns true on the call after AtkNumber reaches the threshold: with RangeNumber
                // 1000, calls 1 to 1000 raise AtkNumber from 0 to 1000 and return false, and call
                // 1001 returns true and rolls a new threshold.
                AtkNumber = 0;
                RangeNumber = Random.Range(1000, 1500);
                return true;
            }
            else
            {
                AtkNumber++;
                return false;
            }

        }

        private async ETVoid StartValue()
        {

            // Every hit advances the pickup counter, whether or not it triggers.
            if (getWZ())
                Animation_qubao(1, "随机获取装备");

         

            // Attack is truncated to int before the roll of 90% to 110%.
            var atkValue=Game.Scene.GetComponent<LocalUIBagComponent>().Get(AttType.Atk);
            int IntAtk =(int)atkValue;

            float bjRate =Game.Scene.GetComponent<LocalUIBagComponent>().Get(AttType.BJ);

            //暴击概率
            int rangeBJ = Random.Range(0, 100);
            // Random.Range(0, 100) yields 0 to 99, so bjRate acts as a percent: 25 crits on 25 of
            // 100 outcomes, and 100 or more always crits.
            bool isBJ = rangeBJ < bjRate ? true : false;
            //暴击的倍率
            float bjMultiplier = isBJ? Random.Range(1.80001f, 2.50001f):0;

            //暴击的攻击
            var rangeAtk = Random.Range(IntAtk * 0.90001f, IntAtk * 1.10001f);
            // Damage is the rolled attack times the damage multiplier plus the rolled attack times
            // the crit multiplier, which is 0 without a crit. With rangeAtk 100: no crit and
            // shanghai "1" gives 100; a 2.0 crit with shanghai "2" gives 200 + 200 = 400.
            long atk = (long)(rangeAtk * int.Parse(shanghai) + rangeAtk * bjMultiplier);
            


            //获取到的金币
            float hitGold = Game.Scene.GetComponent<LocalPlayerComponent>().GetHitGold(atk);
            // Gold is the value returned by GetHitGold times the gold multiplier (1 or 2),
            // truncated to long.
            var money=  (long)(  hitGold * int.Parse(Gold));

            // Only the display strings go through GetNumber; gold and boss HP get the raw long
            // values.
            var strAtk = Game.Scene.GetComponent<BinaryComponent>().GetNumber(atk);
            var strMoney = Game.Scene.GetComponent<BinaryComponent>().GetNumber(money);
            TextChange_Blood(strAtk).Coroutine();
            TextChange_Money(strMoney).Coroutine();


            //改变金币
            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Gold(money);
            Game.EventSystem.Run("UpdateBossHP", atk);


            //攻击
            ArmatureComp.gameObject.SetActive(true);
            // Integer range, so the hit sprite lands at x and y from -200 to 199.
            ArmatureComp.transform.localPosition = new Vector3(Random.Range(-200, 200), Random.Range(-200, 200), 0);
            ArmatureComp.animation.Play("Sprite", -1);
            if (isBJ)
            {
                TextChange_BJ().Coroutine();
            }
            // The sprite stays up for 170 ms; hits that overlap move and replay the same
            // ArmatureComp.
            await TimerComponent.Instance.WaitAsync(170);
            ArmatureComp.gameObject.SetActive(false);





            // The reward counter is checked only after the 170 ms wait, so the reward follows the
            // hit animation.
            if (OnCanGet())
            {
                RangeGetData();
            }
        }


        //随机概率
        public int ProbabilityRandomNumber(int[] rate)
        {
            // Returns the 1-based index of the bucket the draw falls in, by walking a running
            // total of the weights. With quality (sum 100) and a draw of 35, the total goes 30
            // then 50, 35 < 50, so it returns 2. It returns 0 only when the draw is not below the
            // full sum.
            int sum = 0;
            for (int i = 0; i < rate.Length; i++)
            {
                sum += rate[i];
            }

            //根据总概率计算出概率的下边界和上边界
            // One shared generator, so draws made back to back are independent.
            int randomRight = RandomHelper.RandomNumber(0, sum);

            int randomLeft = 0;
            for (int i = 0; i < rate.Length; i++)
            {
                randomLeft += rate[i];
                if (randomRight < randomLeft)
                    return i + 1;

            }

            return 0;
        }

        private void Initcfg()
        {
            // Copies every ZhiyuanCfg entry into a typed array so RangeGetData can index it.
            var zycfgs= Game.Scene.GetComponent<ConfigComponent>().GetAll(typeof(ZhiyuanCfg));
            zycfg=new ZhiyuanCfg[zycfgs.Length];
            for (int i = 0; i < zycfgs.Length; i++)
            {
                zycfg[i] = (ZhiyuanCfg)zycfgs[i];
            }

            // First reward countdown: a float in 5 to 10 divided by the xiuxianxiaohao multiplier
            // and truncated, so 5 to 10 with "1" and 2 to 5 with "2".
            hitNumber =(int) (UnityEngine.Random.Range(5f, 10f)/int.Parse(xiuxianxiaohao));
        }
        //吸仙的概率
        private int[] quality = {30, 20, 10, 10, 10, 10, 10};
        /// <summary>
        /// quality weights sum to 100 and number weights to 86; the first picks a tier from 1 to 7
        /// and the second a count from 1 to 5.
        /// </summary>
        private int[] number ={50, 20, 10, 4, 2};
        /// <summary>
        /// hitNow counts hits toward hitNumber; OnCanGet resets both when the reward fires.
        /// </summary>
        private int hitNumber = 0;
        private int hitNow = 0;

        //悬仙随机
        private bool OnCanGet()
        {
            // Returns true once every hitNumber + 1 calls: with hitNumber 6, calls 1 to 6 return
            // false and call 7 returns true, then a new hitNumber is drawn from the current
            // multiplier.
            if (hitNow < hitNumber) {
                hitNow++;
                return false;
            }
                else
            {
                hitNow = 0;
                hitNumber = (int)(UnityEngine.Random.Range(5f, 10f) / float.Parse(xiuxianxiaohao));
                return true;
            }
        }

        public void RangeGetData()
        {
            // Integer range excludes zycfg.Length, so any config can be chosen; zycfg must hold at
            // least one entry.
            int cfgIndex = Random.Range(0, zycfg.Length);
            ZhiyuanCfg cfg = zycfg[cfgIndex];

            int value = ProbabilityRandomNumber(quality);
            int num = ProbabilityRandomNumber(number);


            // These defaults stay in effect if ProbabilityRandomNumber returns 0.
            string colorTag = "<color=white>";
            string ageText = "百年";

            switch (value)
            {
                case 1:
                    colorTag = "<color=white>";
                    ageText = "百年";
                    break;
                case 2:
                    colorTag = "<color=green>";
                    ageText = "三百年";
                    break;
                case 3:
                    colorTag = "<color=cyan>";
                    ageText = "五百年";
                    break;
                case 4:
                    colorTag = "<color=magenta>";
                    ageText = "千年";
                    break;
                case 5:
                    colorTag = "<color=#FF0065>";
                    ageText = "三千年";
                    break;
                case 6:
                    colorTag = "<color=red>";
                    ageText = "五千年";
                    break;
                case 7:
                    colorTag = "<color=#F1920F>";
                    ageText = "万年";
                    break;
            }
            // The rich-text color tag wraps only the config name; the age text stays uncolored.
            var valueStr = ageText + " " + colorTag + cfg.Name + "</color>";
            // Random.Range(8, 12) yields 8 to 11. With 10, tier 3 and count 2 the first term is 10
            // * 3 * 2 = 60, and the player's Lv minus 70000000, times 5, is added to it.
            int xiuWei = Random.Range(8, 12)* value*num+ (Game.Scene.GetComponent<LocalPlayerComponent>().Get().Lv-70000000)*5;
            Game.EventSystem.Run("UpdateXianData", valueStr, num, xiuWei);
        }

        private async ETVoid OnClickHitBoss()
        {
            // The button stays disabled for 500 ms while StartValue runs alongside without being
            // awaited, which limits manual hits to about two a second.
            btnCanHitBoss.interactable = false;
            StartValue().Coroutine();
            await TimerComponent.Instance.WaitAsync(500);
            btnCanHitBoss.interactable = true;
        }

   


            public async ETVoid TextChange_Blood(string value)
            {
                // The slot is taken and IndexB advanced before the first await, so overlapping
                // calls get different slots; a ninth overlapping call reuses the first slot.
                var icoBlood = ImgBlood[IndexB];
                //获取时哪个字体
                var nowText = textBlood[IndexB];


                //下次的索引
                IndexB++;
                if (IndexB > 7)
                {
                    IndexB = 0;
                }

                //开始动画
                icoBlood.transform.localScale = Vector3.one;
                // The text starts at x from 130 to 230 so stacked numbers don't line up exactly.
                float tempX = Random.Range(0f, 100f);
                nowText.transform.localPosition = new Vector3(130 + tempX, 0, 0);
                nowText.text = value;
                nowText.gameObject.SetActive(true);
                nowText.DOFade(1, 0.2f);
                nowText.transform.DOScale(new Vector3(2, 2, 1), 0.5f);
                nowText.transform.DOLocalMoveY(400, 0.6f);
                await TimerComponent.Instance.WaitAsync(600);

                // After a 600 ms rise the text flies toward the blood icon for 200 ms while
                // fading, snaps onto it in 100 ms, the blood sprite pulses to 28 and back to 20,
                // and the text is hidden about 975 ms after the start.
                nowText.transform.DOMove(new Vector3(IcoBloodPos.position.x - 30, IcoBloodPos.position.y, 1), 0.2f);
                nowText.transform.DOScale(Vector3.one, 0.2f);
                icoBlood.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.2f);
                nowText.DOFade(0, 0.2f);

                await TimerComponent.Instance.WaitAsync(200);

                icoBlood.transform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.1f);
                nowText.transform.DOMove(new Vector3(IcoBloodPos.position.x, IcoBloodPos.position.y, IcoBloodPos.position.z),
                    0.1f);
                ArmatureBlood.animation.Play("Sprite", -1);
                ArmatureBlood.transform.DOScale(new Vector3(28, 28, 28), 0.075f);
                await TimerComponent.Instance.WaitAsync(75);


                ArmatureBlood.transform.DOScale(new Vector3(20, 20, 20), 0.075f);
                await TimerComponent.Instance.WaitAsync(100);

                nowText.gameObject.SetActive(false);
            }

            public async ETVoid TextChange_Money(string value)
            {
                //获取时哪个字体
                var nowText = textMoney[IndexM];
                //下次的索引
                IndexM++;
                // Same eight-slot ring as the blood texts, using IndexM.
                if (IndexM > 7)
                {
                    IndexM = 0;
                }

                // Longer strings start further left: for "123" with tempX -50, x = -80 - 50 - 3 *
                // 30 = -220.
                float tempX = Random.Range(-100f, 0f);
                nowText.transform.localPosition = new Vector3(-80 + tempX - value.Length * 30, 0, 0);
                nowText.gameObject.SetActive(true);
                nowText.text = value;
                nowText.DOFade(1, 0.2f);
                nowText.transform.DOScale(new Vector3(2, 2, 1), 0.5f);
                nowText.transform.DOLocalMoveY(400, 0.6f);
                await TimerComponent.Instance.WaitAsync(600);

                nowText.DOFade(0, 0.2f);
                nowText.transform.DOScale(Vector3.one, 0.2f);
                // The text first rises to y 700 above the gold icon, then flies to the icon's
                // world position; it is hidden in the final tween's OnComplete rather than after a
                // wait.
                nowText.transform.DOLocalMove(
                    new Vector3(IcoGoldPos.localPosition.x, 700, IcoGoldPos.localPosition.z), 0.15f);

                await TimerComponent.Instance.WaitAsync(150);

                nowText.transform.DOMove(new Vector3(IcoGoldPos.position.x, IcoGoldPos.position.y, IcoGoldPos.position.z),
                    0.15f).OnComplete(() => { nowText.gameObject.SetActive(false); });
            }

            public async ETVoid TextChange_BJ()
            {
                //获取时哪个字体
                var nowText = TextBJ[IndexBJ];
                //下次的索引
                IndexBJ++;
                // Same eight-slot ring, using IndexBJ; crit texts always start at the origin.
                if (IndexBJ > 7)
                {
                    IndexBJ = 0;
                }

                nowText.transform.localPosition = Vector3.zero;
                nowText.gameObject.SetActive(true);
                nowText.DOFade(1, 0.2f);
                nowText.transform.DOScale(new Vector3(2, 2, 1), 0.5f);
                nowText.transform.DOLocalMoveY(400, 0.6f);
                await TimerComponent.Instance.WaitAsync(600);

                nowText.DOFade(0, 0.3f);
                nowText.transform.DOScale(Vector3.one, 0.2f);
                nowText.transform.DOLocalMoveY(600, 0.2f);
                // Hidden 900 ms after start, once the 300 ms fade has finished.
                await TimerComponent.Instance.WaitAsync(300);

                nowText.gameObject.SetActive(false);
            }



            //加属性
            public void AutoClickBoss(AdsType type)
            {
                // The end times are compared in AutoWhile against Unix seconds.
                switch (type)
                {
                    // ZiDong also sets IsAutoClick and disables manual clicks, and AutoWhile
                    // undoes both once its end time passes; AdsType values not listed here are
                    // ignored.
                    case AdsType.ZiDong:
                        autoClickEndTime =Game.Scene.GetComponent<DoubleComponent>().Get((int) type);
                        IsAutoClick = true;
                        this.btnCanHitBoss.interactable = false;
                        break;
                    case AdsType.JinBi:
                        goldEndTime = Game.Scene.GetComponent<DoubleComponent>().Get((int)type);
                        break;
                    case AdsType.ShangHai:
                        damageEndTime = Game.Scene.GetComponent<DoubleComponent>().Get((int)type);
                        break;
                    case AdsType.XiuXian:
                        xiuxianEndTime = Game.Scene.GetComponent<DoubleComponent>().Get((int)type);
                        break;
                }
            }


            /// <summary>
            /// Guards the re-enable in AutoWhile so the button is switched back only once per auto
            /// period.
            /// </summary>
            private bool IsAutoClick = false;
            /// <summary>
            /// Multipliers are kept as strings and parsed at each use; AutoWhile writes only "1" or
            /// "2".
            /// </summary>
            private string Gold = "1";
            private string shanghai = "1";
            private string xiuxianxiaohao = "1";



            async void AutoWhile()
            {
                // The loop ends only when the component is disposed, checked once per 200 ms pass.
                while (!this.IsDisposed)
                {
                    var time = System.DateTime.Now;
                    time = time.ToUniversalTime();
                    // Ticks are 100 ns units, so dividing the offset by 10,000,000 gives whole
                    // seconds.
                    var ts = (time.Ticks - 621355968000000000) / 10000000L;

                    //自动点击
                    if (ts < autoClickEndTime)
                    {
                        // While auto-hit is active each pass fires one hit, so about five hits a
                        // second.
                        StartValue().Coroutine();
                    }
                    else if (IsAutoClick)
                    {
                        IsAutoClick = false;
                        btnCanHitBoss.interactable = true;
                    }

                    //金币
                    this.Gold = ts < goldEndTime ? "2" : "1";

                    //伤害
                    shanghai = ts < damageEndTime ? "2" : "1";

                    //修仙
                    xiuxianxiaohao = ts < xiuxianEndTime ? "2" : "1";



                await TimerComponent.Instance.WaitAsync(200);
                }
            }


            public async ETVoid AutoClickBossFirst()
            {
                // Awake read the ZiDong end time before this Add, so after one second
                // StartAutoBoss calls AutoClickBoss again to pick up the new time.
                Game.Scene.GetComponent<DoubleComponent>().Add((int)AdsType.ZiDong, 180);
                await TimerComponent.Instance.WaitAsync(1000);
                Game.EventSystem.Run("StartAutoBoss", AdsType.ZiDong);
            }
        }




    }
