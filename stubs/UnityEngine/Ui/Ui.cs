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

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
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
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        public float maxValue = 1f;
        float val;

        public float value
        {
            get { return val; }
            // The lower bound is fixed at 0 and no change event fires; Unity clamps to minValue
            // and invokes onValueChanged.
            set { val = Mathf.Clamp(value, 0, maxValue); }
        }
    }

    public class Dropdown : Selectable
    {
        public int value;
    }
}
