/*
 * Colours one toggle button on or off from Inspector colours for its image and text; SettingsUI
 * keeps the windowed and full screen pair opposite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.KawaiUI
{
    public class SettingsButton : MonoBehaviour
    {
        public Image Img;
        public TextMeshProUGUI Text;

        public Color _buttonOffColor;
        public Color _buttonOnColor;
        public Color _textOffColor;
        public Color _textOnColor;

        public void TurnOnButton()
        {
            Img.color = _buttonOnColor;
            Text.color = _textOnColor;
        }

        public void TurnOffButton()
        {
            Img.color = _buttonOffColor;
            Text.color = _textOffColor;
        }
    }
}
