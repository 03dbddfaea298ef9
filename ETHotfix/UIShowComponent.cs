/*
 * Shows short pop-up messages by cycling through the five fixed text slots of the UIShow panel.
 * Open only queues a message. A loop started in Awake takes one message off the queue every 500 ms
 * and hands it to the next slot in turn. That slot's ShowItem moves its text upward and hides it
 * 1.5 s later. A slot is reused at most once every 2.5 s (five picks, 500 ms apart), so it has
 * finished hiding before its next message arrives.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Sends the component's awake step to UIShowComponent.Awake.
    /// </summary>
    [ObjectSystem]
    public class UIShowComponentAwakeSystem : AwakeSystem<UIShowComponent>
    {
        public override void Awake(UIShowComponent self)
        {
            self.Awake();
        }
    }




    public class UIShowComponent : Component
    {
        ShowItem Item1, Item2, Item3, Item4, Item5;
        Queue<string> strQue;

        public int indexSelect = 0;

        /// <summary>
        /// Expects children named item1 to item5 in the panel's ReferenceCollector. The loop
        /// started here has no exit condition, so it keeps polling every 500 ms even while the
        /// queue is empty.
        /// </summary>
        public void Awake()
        {
            var reference = GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            Item1 = new ShowItem(reference.Get<GameObject>("item1"));
            Item2 = new ShowItem(reference.Get<GameObject>("item2"));
            Item3 = new ShowItem(reference.Get<GameObject>("item3"));
            Item4 = new ShowItem(reference.Get<GameObject>("item4"));
            Item5 = new ShowItem(reference.Get<GameObject>("item5"));
            strQue = new Queue<string>();

            ShowLoop().Coroutine();

        }


        private async ETVoid ShowLoop()
        {
            while (true)
            {
                // At most one message leaves the queue per pass, so a burst of five messages takes
                // about 2 s to reach the screen.
                if (strQue.Count > 0)
                {
                    SelectItem();
                }
                await TimerComponent.Instance.WaitAsync(500);
            }

        }



        public void Open(string str)
        {
            strQue.Enqueue(str);

        }

        private void SelectItem()
        {
            // indexSelect runs from 1 to 5 and is reset to 0 after slot 5, so the sixth message
            // goes back to Item1.
            indexSelect += 1;
            switch (indexSelect)
            {
                case 1:
                    Item1.ChangeItem(strQue.Dequeue()).Coroutine();
                    break;
                case 2:
                    Item2.ChangeItem(strQue.Dequeue()).Coroutine();
                    break;
                case 3:
                    Item3.ChangeItem(strQue.Dequeue()).Coroutine();
                    break;
                case 4:
                    Item4.ChangeItem(strQue.Dequeue()).Coroutine();
                    break;
                case 5:
                    Item5.ChangeItem(strQue.Dequeue()).Coroutine();
                    break;
            }
            if (indexSelect == 5)
            {
                indexSelect = 0;
            }
        }
    }



    public class ShowItem
    {
        RectTransform showRect;
        Text showText;

        public ShowItem(GameObject showGame)
        {
            this.showRect = showGame.GetComponent<RectTransform>();
            showText = showGame.transform.Find("showText").GetComponent<Text>();
        }


        public async ETVoid ChangeItem(string message)
        {

            showRect.gameObject.SetActive(true);
            // Resetting the position first means every reused slot starts its tween from the same
            // place.
            showRect.anchoredPosition = Vector2.zero;
            showRect.gameObject.SetActive(true);
            showText.text = message;
            // DOTween moves the object's world Y to 1000 over one second. The wait of 1500 ms
            // keeps it visible for half a second at the end before hiding it.
            showRect.transform.DOMoveY(1000, 1f, false);
            await TimerComponent.Instance.WaitAsync(1500);
            showRect.transform.gameObject.SetActive(false);
        }
    }
}
