/*
 * Asset holding color arrays for background, parts, types, lines, side-activated lines and a part
 * that cannot be activated; array lengths come from the inspector.
 */
using UnityEngine;

namespace LinePath.Game.Scripts.Colors
{
    [CreateAssetMenu(fileName = "ThemeColor", menuName = "ThemeColor")]
    public class ThemeColor : ScriptableObject
    {
        public Color[] backgroundColor;
        public Color[] partColor;
        public Color[] typeColor;
        public Color[] lineColor;
        public Color[] lineActivateBySideColor;
        public Color[] canNotActivateCurrentPart;
    }
}
