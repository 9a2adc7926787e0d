/*
 * Animates one main menu entry on hover; the controller makes it current and deactivates the
 * previous one. Activation plays a sound, fades the text colour over 0.2 s, and after 0.1 s fades
 * in the two side images. Deactivation fades the text back and starts a 0.1 s fade out of the side
 * images. Side image fades check each frame that this entry is still current and snap to their
 * target if not, so a quick hover change never leaves two entries lit.
 */
using System;
using System.Threading.Tasks;
using Game.Scripts.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Scripts.UI.KawaiUI
{
    public class MainMenuButtons : MonoBehaviour, IPointerEnterHandler
    {
        public TextMeshProUGUI ButtonText;
        public Image NearButtonImg;
        public Image NearButtonImg2;

        public Transform TextTransform;
        private Vector3 startTextPos;

        private MainMenuButtonsController _mainMenuButtonsController;

        /// <summary>
        /// Base animation time in seconds: text fades take 0.2 s, side image fade in 0.2 s and fade
        /// out 0.1 s.
        /// </summary>
        private float _speedKoef = .2f;
        private float _distanceKoef = 50;

        private Color _defaultColor = new Color(0.53f, 0.51f, 1, 1);

        /// <summary>
        /// Same tint with alpha 0, so side images fade to fully transparent.
        /// </summary>
        private Color _defaultAlphaColor = new Color(.75f, .68f, 1, 0);
        private Color _defaultAlphaHalfColor = new Color(.75f, .68f, 1, 1);

        private void Start()
        {
            _mainMenuButtonsController = GetComponentInParent<MainMenuButtonsController>();
            startTextPos = TextTransform.localPosition;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            OnPointerEnterMove();
        }

        private async void OnPointerEnterMove()
        {
            // The controller decides whether anything changes; hovering the current entry again
            // does nothing.
            _mainMenuButtonsController.SetCurrentActive(this);
        }

        public async void VisualActivateButton()
        {
            AudioManager.instance.Play(Sound.MenuPointerEnter);
            VisualMove(true);
            // The side images wait 0.1 s, half the text fade, before starting.
            await Task.Delay(TimeSpan.FromSeconds(_speedKoef / 2));
            VisualiseNearImage(true);
        }

        public async void VisualMove(bool activate)
        {
            Color targetTextColor = activate ? _defaultColor : _defaultAlphaHalfColor;
            // Start is always the opposite colour of the target.
            Color startTextColor = !activate ? _defaultColor : _defaultAlphaHalfColor;

            float timer = 0;
            float duration = _speedKoef;

            // Fade out starts while this entry is still current; the controller switches current
            // right after, so on the next frame the check below snaps the images to transparent.
            if (!activate)
                VisualiseNearImage(false);

            while (timer <= duration)
            {
                ButtonText.color = Color.Lerp(startTextColor, targetTextColor, timer / duration);
                timer += Time.deltaTime;
                await Task.Yield();
            }

            ButtonText.color = targetTextColor;
        }

        public async void VisualiseNearImage(bool activate)
        {
            // A delayed activation returns at once if the pointer has already moved to another
            // entry.
            if (!_mainMenuButtonsController.CheckIfThisButtonCurrent(this)) return;

            Color targetNearButtonImgColor = activate ? _defaultColor : _defaultAlphaColor;
            Color startNearButtonImgColor = !activate ? _defaultColor : _defaultAlphaColor;

            float timer = 0;
            // Fade in takes 0.2 s, fade out 0.1 s.
            float duration = activate ? _speedKoef : _speedKoef / 2f;

            while (timer <= duration)
            {
                NearButtonImg.color = Color.Lerp(startNearButtonImgColor, targetNearButtonImgColor, timer / duration);
                NearButtonImg2.color = Color.Lerp(startNearButtonImgColor, targetNearButtonImgColor, timer / duration);
                if (!_mainMenuButtonsController.CheckIfThisButtonCurrent(this))
                {
                    NearButtonImg.color = targetNearButtonImgColor;
                    NearButtonImg2.color = targetNearButtonImgColor;
                    timer = duration;
                }
               
                timer += Time.deltaTime;
                await Task.Yield();
            }

            // Both images get their exact final colour, since the last lerp step may stop short.
            NearButtonImg.color = targetNearButtonImgColor;
            NearButtonImg2.color = targetNearButtonImgColor;
        }
    }
}
