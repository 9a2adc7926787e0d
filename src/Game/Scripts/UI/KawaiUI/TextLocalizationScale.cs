/*
 * Sets one text's font size from a per-language table, indexed like the flower positions.
 */
using UnityEngine;
using TMPro;

namespace Game.Scripts.UI.KawaiUI
{
    public class TextLocalizationScale : MonoBehaviour
    {
        public float[] LanguageScale = new float[5];

        public TextMeshProUGUI CurrentText;

        public void UpdateSize(int languageId)
        {
            // A languageId outside the table throws.
            float height = LanguageScale[languageId];
            CurrentText.fontSize = height;
        }
    }
}
