// Stand-in for Unity's UI package (UnityEngine.UI, not Unity's code): the visible state of the controls the scripts use.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0.196f, 0.196f, 0.196f);
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        float min, max = 1, current;
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        /// <summary>
        /// Setting value only clamps it; Unity's Slider also raises onValueChanged, which this one
        /// does not have.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}
