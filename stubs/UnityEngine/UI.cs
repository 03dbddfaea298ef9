// Stand-in for Unity's UnityEngine.UI components: Text, Image, RawImage, Button, Slider, InputField, CanvasScaler, GridLayoutGroup.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Something drawn; only its alpha is kept (DOFade changes it).
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        internal float alpha = 1;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    /// <summary>
    /// Something the player can use while interactable.
    /// </summary>
    public abstract class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float sliderValue;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        /// <summary>
        /// Setting a different value raises onValueChanged.
        /// </summary>
        public float value
        {
            get
            {
                return this.sliderValue;
            }
            set
            {
                if (this.sliderValue == value)
                {
                    return;
                }
                this.sliderValue = value;
                this.onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();

        public Vector2 spacing { get; set; }

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}
