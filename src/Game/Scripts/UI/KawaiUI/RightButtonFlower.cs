/*
 * Moves a decoration horizontally to a per-language x, keeping its y; a languageId outside the
 * array throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.KawaiUI
{
    public class RightButtonFlower : MonoBehaviour
    {
        public float[] LanguagePosition = new float[5];

        public RectTransform CurrentRect;

        public void UpdatePos(int languageId)
        {
            var x = LanguagePosition[languageId];
            CurrentRect.anchoredPosition = new Vector2(x, CurrentRect.anchoredPosition.y);
        }
    }
}
