using ETModel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ETHotfix
{
    /// <summary>
    /// Settings panel. Awake expects AudiosComponent and LocalPlayerComponent to already be on
    /// Game.Scene, and the ReferenceCollector names used below to be on the UI object.
    /// </summary>
    public class UISettintComponent : Component
    {
        private static readonly string AndroidQQKey = "YOUR_QQ_GROUP_KEY";
        private UnityEngine.UI.Slider bgSlider;
        private UnityEngine.UI.Slider effectSlider;
        private UnityEngine.UI.InputField input;
        private AudiosComponent component;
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

            Text natex = rc.Get<GameObject>("NaTex").GetComponent<Text>();
            natex.text = Game.Scene.GetComponent<LocalPlayerComponent>().Get().PlayerID;

            bgSlider = rc.Get<GameObject>("Slider").GetComponent<UnityEngine.UI.Slider>();
            effectSlider = rc.Get<GameObject>("Slider2").GetComponent<UnityEngine.UI.Slider>();
            // The listeners are attached before the values are set. Setting a value that differs
            // from the slider's current one calls them, which writes the loaded volume straight
            // back.
            this.bgSlider.onValueChanged.AddListener(YYClick);
            this.effectSlider.onValueChanged.AddListener(YXClick);

            // Volumes are stored as 0..1000 and shown as 0..1, so 750 becomes 0.75.
            bgSlider.value = component.Get().BgVolume / 1000f;
            effectSlider.value = component.Get().EffectsVolume / 1000f;
        }

        private void YYClick(float f)
        {
            // Rounded, so a loaded 333 (0.333 on the slider) is stored back as 333.
            component.SetBgVolume((int)System.Math.Round(f * 1000));
        }

        private void YXClick(float f)
        {
            component.SetEffectVolume((int)System.Math.Round(f * 1000));
        }

        public void OnQQGroupClick()
        {
            // The key is appended without encoding, so it must already be URL-safe.
            Application.OpenURL("mqqopensdkapi://bizAgent/qm/qr?url=http%3A%2F%2Fqm.qq.com%2Fcgi-bin%2Fqm%2Fqr%3Ffrom%3Dapp%26p%3Dandroid%26jump_from%3Dwebapi%26k%3D" + AndroidQQKey);
        }

        private void DHClick()
        {
            // An empty field is ignored silently. Any other length but 16 gets the dialog.
            if (string.IsNullOrEmpty(input.text))
            {
                return;
            }
            if (input.text.Length != 16)
            {
                Game.EventSystem.Run("ShowDig", "请先输入16位CDK");
                return;
            }
            // Length is the only check made here before the code goes to LoginHelper.OnLoginAsync,
            // which runs without being awaited here.
            LoginHelper.OnLoginAsync(input.text).Coroutine();
        }

        public void Close()
        {
            PlayerPrefs.DeleteAll();
#if UNITY_EDITOR
            UnityEditor.EditorApplication.isPlaying = false;
#else
            Application.Quit();
#endif
        }
    }
}
