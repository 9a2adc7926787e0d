/*
 * Gives a hovered UI element a small bounce by scaling Holder. Entering the pointer grows it from
 * 0.98 to 1.05. Leaving it shrinks it to 0.98 and then settles it at 1. _canScale is false while
 * either animation runs and blocks only new scale-ups.
 */
using Game;
using Game.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
    public class BlobEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private bool _canScale = true;
        public Transform Holder;

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Entering while an animation is still running is ignored, so the element stays at
            // whatever scale that animation leaves.
            if (!_canScale) return;
            ScaleUp();
        }

        /// <summary>
        /// Exit is not gated by _canScale, so leaving always starts the settle sequence, even
        /// during a scale-up.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            ScaleDown();
        }

        /// <summary>
        /// async void runs as fire-and-forget from the pointer callbacks, and the two awaited steps
        /// play one after the other, 0.075 s each.
        /// </summary>
        private async void ScaleDown()
        {
            _canScale = false;
            await ScaleAsyncTransform.VisualScale(Holder, Vector3.one * 1.05f,
                Vector3.one * 0.98f, 0.075f);
            await ScaleAsyncTransform.VisualScale(Holder, Vector3.one * 0.98f,
                Vector3.one, 0.075f);
            _canScale = true;
        }

        private async void ScaleUp()
        {
            _canScale = false;
            await ScaleAsyncTransform.VisualScale(Holder, Vector3.one * 0.98f,
                Vector3.one * 1.05f, 0.075f);
            _canScale = true;
        }
    }
}
