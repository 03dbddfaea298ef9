using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Settings panel. Volumes are stored as integers from 0 to 1000 and shown on the sliders as 0
    /// to 1.
    /// </summary>
    public class UISettintComponent : Component
    {
        Slider v1;
        Slider v2;
        InputField input;
        AudiosComponent component;
        private static readonly string AndroidQQKey = "YOUR_QQ_GROUP_KEY";
        public void Awake()
        {
            component = Game.Scene.GetComponent<AudiosComponent>();
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            Button qqBtn = rc.Get<GameObject>("qqBtn").GetComponent<Button>();
            qqBtn.onClick.Add(OnQQGroupClick);
            Button clearBtn = rc.Get<GameObject>("clearBtn").GetComponent<Button>();
            clearBtn.onClick.Add(Close);
            Button ddBtn = rc.Get<GameObject>("ddBtn").GetComponent<Button>();
            ddBtn.onClick.Add(DHClick);
            input = rc.Get<GameObject>("InputField").GetComponent<InputField>();
            Text naTex = rc.Get<GameObject>("NaTex").GetComponent<Text>();
            naTex.text = Game.Scene.GetComponent<LocalPlayerComponent>().Get().PlayerID;
            v1 = rc.Get<GameObject>("Slider").GetComponent<Slider>();
            v2 = rc.Get<GameObject>("Slider2").GetComponent<Slider>();
            // The listeners are attached before the initial values are set. Setting v1.value or
            // v2.value to a new value raises onValueChanged, which writes the stored volume
            // straight back.
            v1.onValueChanged.AddListener(YYClick);
            v2.onValueChanged.AddListener(YXClick);
            v1.value = component.Get().BgVolume/ 1000f;
            v2.value = component.Get().EffectsVolume / 1000f;
        }

        private void YYClick(float f)
        {
            // The cast truncates, so a slider value of 0.4567 stores 456.
            component.SetBgVolume((int)(f * 1000));
        }
        private void YXClick(float f)
        {
            component.SetEffectVolume((int)(f * 1000));
        }
        public void OnQQGroupClick()
        {
            Application.OpenURL(
                   "mqqopensdkapi://bizAgent/qm/qr?url=http%3A%2F%2Fqm.qq.com%2Fcgi-bin%2Fqm%2Fqr%3Ffrom%3Dapp%26p%3Dandroid%26jump_from%3Dwebapi%26k%3D" +
                   AndroidQQKey);
        }
        private void DHClick()
        {
            // Empty input is ignored with no prompt. Any length other than 16 shows a prompt
            // instead.
            if (string.IsNullOrEmpty(input.text))
                return;
            if (input.text.Length!= 16)
            {
                Game.EventSystem.Run<string>("ShowDig", "请先输入16位CDK");
                return;
            }
            // The code is passed to LoginHelper.OnLoginAsync and runs without being awaited here.
            LoginHelper.OnLoginAsync(input.text).Coroutine();
        }
        public void Close()
        {
            PlayerPrefs.DeleteAll();
            UnityEditor.EditorApplication.isPlaying =false;
        }
    }
}
