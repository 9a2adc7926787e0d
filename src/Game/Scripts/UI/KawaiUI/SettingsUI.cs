/*
 * Settings popup that fades and scales in or out, applies resolution and full screen, forwards
 * volume sliders to audio, and moves menu decorations for the chosen language. OnEnable turns full
 * screen on and refreshes layout from the language dropdown. _canScalePopup blocks another
 * ShowHide until the scale routine ends; the scale routines, not the fade loop, set it back.
 */
using System.Threading.Tasks;
using Game.Scripts.Audio;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace Game.Scripts.UI.KawaiUI
{
    public class SettingsUI : MonoBehaviour
    {
        public Slider Sound;
        public Slider Music;

        public TMP_Dropdown ScreenSize;
        public TMP_Dropdown Language;

        public CanvasGroup CanvasGroup;

        public MainMenuButtonsController MenuButtons;

        public SettingsButton WindowedButton;
        public SettingsButton FullScreenButton;

        private bool _fullScreen = true;
        private bool _canScalePopup = true;

        private void OnEnable()
        {
            UpdateFlowerPos();
            // Every enable forces full screen and updates both toggle buttons to match.
            SetFullScreen(true);
        }

        public async void ShowHide(bool isShowing)
        {
            if (!_canScalePopup) return;

            _canScalePopup = false;
            // Interaction flags change at once, so a hiding popup stops taking clicks before its
            // fade starts.
            FadeEffect.instance.HalfFade(isShowing);
            CanvasGroup.interactable = isShowing;
            CanvasGroup.blocksRaycasts = isShowing;

            float start = isShowing ? 0 : 1;
            float end = !isShowing ? 0 : 1;
            float timer = 0;
            // Showing fades over 2/3 s, hiding over 1/3 s.
            float duration = isShowing ? 2f / 3f : 1f / 3f;

            VisualScaleEffect(isShowing);
            // Mathf.Lerp clamps t, so the last frame sets alpha exactly to end.
            while (timer <= duration)
            {
                timer += Time.deltaTime;
                CanvasGroup.alpha = Mathf.Lerp(start, end, timer / duration);
                await Task.Yield();
            }
        }

        private void VisualScaleEffect(bool isShowing)
        {
            // The click sound plays for both show and hide.
            AudioManager.instance.Play(Game.Scripts.Audio.Sound.OptionClick);
            if (isShowing)
            {
                ShowScale();
            }
            else
            {
                HideScale();
            }
        }
        
        private async void ShowScale()
        {
            float duration = 2f / 3f;

            Vector3 start = Vector3.one * .5f;
            Vector3 middle = Vector3.one * 1.02f;
            Vector3 end = Vector3.one;

            // Scales 0.5 to 1.02 in 1/3 s, then 1.02 to 1 in 2/15 s; the flag returns once the
            // first stage ends, without waiting for the second.
            await ScaleAsyncTransform.VisualScale(transform, start, middle, duration / 2);
            ScaleAsyncTransform.VisualScale(transform, middle, end, duration / 5);
            _canScalePopup = true;
        }

        private async void HideScale()
        {
            float duration = 2f / 3f;

            Vector3 start = Vector3.one;
            Vector3 end = Vector3.one * .5f;

            // Shrinks to half size over 2/3 s, twice the hide fade, and only then allows the next
            // show or hide.
            await ScaleAsyncTransform.VisualScale(transform, start, end, duration);
            _canScalePopup = true;
        }

        public void ChangeScreenSize()
        {
            // Dropdown index picks a 16:9 size from 1920x1080 down to 1024x576; any other index
            // changes nothing.
            switch (ScreenSize.value)
            {
                case 0:
                    // Each case keeps the current full screen choice.
                    Screen.SetResolution(1920, 1080, _fullScreen);
                    break;
                case 1:
                    Screen.SetResolution(1600, 900, _fullScreen);
                    break;
                case 2:
                    Screen.SetResolution(1366, 768, _fullScreen);
                    break;
                case 3:
                    Screen.SetResolution(1280, 720, _fullScreen);
                    break;
                case 4:
                    Screen.SetResolution(1024, 576, _fullScreen);
                    break;
            }
        }

        public void SetFullScreen(bool fullScreen)
        {
            _fullScreen = fullScreen;
            // Applied at once, keeping the current resolution.
            Screen.fullScreen = fullScreen;

            if (_fullScreen)
            {
                WindowedButton.TurnOffButton();
                FullScreenButton.TurnOnButton();
            }
            else
            {
                WindowedButton.TurnOnButton();
                FullScreenButton.TurnOffButton();
            }
        }

        public void UpdateFlowerPos()
        {
            MenuButtons.UpdateFlowerPos(Language.value);
        }

        public void ChangeMusicVolume()
        {
            // Music volume reaches the playing track at once through the music channel.
            AudioManager.instance.SetMusicVolume(Music.value);
        }

        public void ChangeSoundVolume()
        {
            AudioManager.instance.SetSoundVolume(Sound.value);
            // Sets both the sound channel volume and the MM sfx volume; the sound mute toggle also
            // writes MM sfx volume, so whichever runs last wins.
            MMSoundManager.Instance.SetVolumeSfx(Sound.value);
        }
    }
}
