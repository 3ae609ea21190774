// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: UI components as state holders, no drawing.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
    }

    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        float val;

        public float value
        {
            get { return val; }
            set { val = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class Dropdown : Selectable
    {
        public int value;
    }
}
