// Stand-in for Unity's UI (UnityEngine.UI): the widgets keep the state the scripts set; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class ScrollRect : UIBehaviour { }

    public class Slider : Selectable
    {
        float current;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }

        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Kept between minValue and maxValue; a different value fires onValueChanged with it.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                    v = Mathf.Round(v);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
