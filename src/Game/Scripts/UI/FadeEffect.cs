/*
 * Singleton that fades a full-screen image between clear and a dark blue tint. Each method sets
 * raycastTarget first, so the overlay blocks clicks while fading in and stops blocking as soon as
 * a fade-out starts. The colour is stepped once per frame, with Task.Yield resuming on a later
 * frame, until the timer passes the duration. Callers await the returned Task to act after the
 * fade completes.
 */
using System;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Game.Scripts.UI
{
    public class FadeEffect : Utilites.Singleton<FadeEffect>
    {
        /// <summary>
        /// The three-argument Color constructor sets alpha to 1, so this tint is opaque, while
        /// _finishBlur has alpha 0.8.
        /// </summary>
        private Color _blur = new Color(0, 0,0.035f);
        private Color _finishBlur = new Color(0, 0,0.035f,0.8f);
        
        
        [SerializeField] private Image _fadeImage;

        public async Task Fade(bool isFade = true)
        {
            _fadeImage.raycastTarget = isFade;
            
            float timer = 0;
            // Fading in takes 2/3 s and fading out 1/3 s.
            float duration = isFade ? 2f / 3f : 1f / 3f;
            Color startCol = isFade ? Color.clear : _blur;
            Color endCol = isFade ? _blur : Color.clear;

            // The last pass runs with timer above duration; Color.Lerp clamps t to 1, so the final
            // colour is exactly endCol.
            while (timer <= duration)
            {
                timer += Time.deltaTime;
                _fadeImage.color = Color.Lerp(startCol, endCol, timer / duration);
                await Task.Yield();
            }
        }

        public async Task HalfFade(bool isFade)
        {
            _fadeImage.raycastTarget = isFade;
            
            float timer = 0;
            float duration = 2f / 3f;
            // Dividing a Color divides alpha too, so the half fade peaks at half opacity: alpha
            // 0.5 and a blue of 0.0175.
            Color startCol = isFade ? Color.clear : _blur /2;
            Color endCol = isFade ? _blur /2  : Color.clear;

            while (timer <= duration)
            {
                timer += Time.deltaTime;
                _fadeImage.color = Color.Lerp(startCol, endCol, timer / duration);
                await Task.Yield();
            }
        }

        public async Task LevelFinishFade(bool isFade)
        {
            _fadeImage.raycastTarget = isFade;
            
            float timer = 0;
            float duration = 1f / 3f;
            Color startCol = isFade ? Color.clear : _finishBlur;
            Color endCol = isFade ? _finishBlur : Color.clear;

            while (timer <= duration)
            {
                timer += Time.deltaTime;
                _fadeImage.color = Color.Lerp(startCol, endCol, timer / duration);
                await Task.Yield();
            }
        }
    }
}
