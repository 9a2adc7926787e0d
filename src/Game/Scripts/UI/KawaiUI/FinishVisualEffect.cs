/*
 * Pops in the level finish panel and, on click, hides it, clears the grid and reopens the last
 * level holder. VisualEffect runs a 0.15 s fade without awaiting it, alongside a scale from 0.5 to
 * 1.05 and back to 1.
 */
using Game.Scripts.Core;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.KawaiUI
{
    public class FinishVisualEffect : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;
        public GraphicRaycaster GraphicRaycaster;

        public async void VisualEffect()
        {
            VisualAlpha();
            await ScaleAsyncTransform.VisualScale(transform, Vector3.one * .5f, Vector3.one * 1.05f, .15f);
            ScaleAsyncTransform.VisualScale(transform, Vector3.one * 1.05f, Vector3.one, .15f);
        }

        private async void VisualAlpha()
        {
            float timer = 0;
            float duration = .15f;

            while (timer <= duration)
            {
                // Sine easing: halfway through, t is sin(pi / 4), about 0.71, so the panel appears
                // fast then slows.
                CanvasGroup.alpha = Mathf.Lerp(0f, 1f, Mathf.Sin((Mathf.PI / 2) * (timer / duration)));
                timer += Time.deltaTime;
                await Task.Yield();
            }

            CanvasGroup.alpha = 1;
            // The raycaster is enabled only after the fade, so clicks wait until the panel is
            // fully visible.
            GraphicRaycaster.enabled = true;
        }

        public void OnClick()
        {
            // Alpha 0 and no raycaster hide the panel and block further clicks before the grid is
            // cleared.
            CanvasGroup.alpha = 0;
            GraphicRaycaster.enabled = false;

            GridBuilder.instance.ClearParent();
            MenuController.instance.OpenLastLevelHolder();
        }
    }
}
