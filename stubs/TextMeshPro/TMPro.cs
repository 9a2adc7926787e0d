// Stand-in for TextMeshPro (TMPro): a text graphic and a dropdown.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        private int _value;

        public int value
        {
            get { return _value; }
            set
            {
                // The value is not clamped to an option range here, unlike TextMeshPro's dropdown.
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
