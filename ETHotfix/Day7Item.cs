/*
 * Binds one day slot to a claim button and two plain objects whose visibility depends on the day.
 * Update stores the latest LocalDay7Info and picks what is shown from its DayCount and whether
 * LstTime equals today's date from BinaryComponent. The click handler reads that stored info,
 * claims through LocalDay7Component, and raises UpdateActivity for ActivityType.Day7.
 */
using ETModel;
using UnityEngine.UI;

namespace ETHotfix
{
    public class Day7Item
    {
        private Button btn1;
        private UnityEngine.GameObject btn2;

        private UnityEngine.GameObject btn3;


        private int day;

        private LocalDay7Info info;


        public Day7Item(UnityEngine.GameObject gameObject, int day)
        {
            this.btn1 = gameObject.transform.Find("btn1").GetComponent<Button>();
            this.btn2 = gameObject.transform.Find("btn2").gameObject;
            this.btn3 = gameObject.transform.Find("btn3").gameObject;

            // 1-based day number compared against DayCount; the claim handler reads the info
            // passed to the latest Update call.
            this.day = day;

            ActionHelper.Add(btn1.onClick, () =>{
                // Claims only when GetDate is past the last claim; the buttons are flipped here
                // without rerunning Update.
                if(Game.Scene.GetComponent<BinaryComponent>().GetDate() > this.info.LstTime)
                 {
                     Game.Scene.GetComponent<LocalDay7Component>().Receive();
                    this.btn1.gameObject.SetActive(false);
                    this.btn2.SetActive(true);

                    Game.EventSystem.Run<ActivityType>("UpdateActivity", ActivityType.Day7);
                }

            });
        }

        public void Update( LocalDay7Info info)
        {
            this.info = info;

            //当前刷新的一天 是否已经领取到了
            bool claimedToday = info.LstTime == Game.Scene.GetComponent<BinaryComponent>().GetDate();

            // Example with DayCount 3 and claimed today: days 1 to 3 show btn2, days 4 to 7 show
            // btn3, and no btn1 is visible.
            this.btn3.SetActive(this.day > this.info.DayCount);

            if (claimedToday)
            {
                this.btn1.gameObject.SetActive(false);
                this.btn2.SetActive(this.day <= this.info.DayCount);

            }
            else
            {
                // Example with DayCount 3 and not claimed today: day 4 shows btn1, days 1 to 3
                // show btn2, and the next line narrows btn3 to days 5 to 7, overriding the value
                // set above.
                this.btn1.gameObject.SetActive(this.day == (this.info.DayCount + 1));
                this.btn2.SetActive(this.day <= this.info.DayCount);
                this.btn3.SetActive(this.day > this.info.DayCount+1);
            }
            
        }
    }
}
