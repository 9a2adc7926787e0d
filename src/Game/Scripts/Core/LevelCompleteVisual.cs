using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Utilites;

namespace Game.Scripts.Core
{
    /// <summary>
    /// Keeps the line's images in line order and runs the completion effect along them.
    /// </summary>
    public class LevelCompleteVisual : Singleton<LevelCompleteVisual>
    {
        public List<Image> parts = new List<Image>();

        /// <summary>
        /// The whole run fits in the two seconds before the finish panel.
        /// </summary>
        private float _effectDuration = 1.5f;

        public void AddPart(Image part)
        {
            if (!parts.Contains(part)) parts.Add(part);
        }

        public void RemovePart(Image part)
        {
            parts.Remove(part);
        }

        public void SwapByPlace(Image first, Image second)
        {
            var firstIndex = parts.IndexOf(first);
            var secondIndex = parts.IndexOf(second);

            parts[firstIndex] = second;
            parts[secondIndex] = first;
        }

        public void RemoveAllParts()
        {
            parts.Clear();
        }

        /// <summary>
        /// Each image pops after the one before it.
        /// </summary>
        public async void LevelCompleteVisualEffect()
        {
            var line = parts.ToArray();

            foreach (var part in line)
            {
                part.transform.VisualScale(Vector3.one * 1.5f, Vector3.one);
                await Task.Delay(TimeSpan.FromSeconds(_effectDuration / line.Length));
            }
        }
    }
}
