/*
 * Popup that shows one level's art, name, description, progress and level buttons. The map calls
 * SetParams and then Show; SetLastParams reopens the last level shown. _canScalePopup lets only
 * one show or hide run at a time: each clears it on entry and sets it again after its fade.
 * Closing through a level button calls Hide(true), which skips the scale and drops sorting
 * override while fading; the close buttons call Hide(false), which also scales the popup up and
 * out.
 */
using System;
using System.Threading.Tasks;
using Game.Scripts.Audio;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Game.Scripts.Core;
using TMPro;

namespace Game.Scripts.UI.KawaiUI
{
    public class ArtLevelHolder : MonoBehaviour
    {
        public Image Art;
        public RectTransform ArtRect;

        public TextMeshProUGUI Name;
        public Localize NameLocalize;
        public TextMeshProUGUI Description;
        public Localize DescriptionLocalize;

        public TextMeshProUGUI Progress;

        public LevelButtonsHolder LevelButtonsHolder;

        public CanvasGroup CanvasGroup;

        public Button[] HideButtons = new Button[2];

        public Canvas Canvas;

        public ShowArtLevelButton ShowArtButton;
        public CurrentLevelArt CurrentLevelArt;

        private ArtHolder _currentArtHolder;
        private bool _canScalePopup = true;
        private int _currentLevel;

        private void Start()
        {
            // Both close buttons share one handler.
            HideButtons[0].onClick.AddListener(() => CloseButtonClick());
            HideButtons[1].onClick.AddListener(() => CloseButtonClick());
        }

        private void CloseButtonClick()
        {
            // Clicks during a running animation are ignored, so the half fade is not toggled
            // twice.
            if (!_canScalePopup) return;
            FadeEffect.instance.HalfFade(false);
            Hide(false);
        }

        public void SetLastParams()
        {
            // Reuses the stored level and art; before any SetParams the art holder is null.
            SetParams(_currentLevel, _currentArtHolder);
            Show();
        }

        public void SetParams(int levelId, ArtHolder ArtHolder)
        {
            _currentLevel = levelId;
            SetShowArtParams(levelId);

            // Each level button hides the popup with openingLevel true, so it fades without the
            // scale.
            LevelButtonsHolder.SetButtonParams(levelId, () => Hide(true), ArtHolder);
            // Each completed level adds 25 percent: 3 completed gives "75%", 4 gives "100%".
            Progress.text = (LevelButtonsHolder.GetCompletedLevelCount() * 25) + "%";

            _currentArtHolder = ArtHolder;

            Art.sprite = _currentArtHolder.Art;
            ArtRect.anchoredPosition = _currentArtHolder.Position;
            ArtRect.sizeDelta = _currentArtHolder.WeightHeight;
            ArtRect.eulerAngles = new Vector3(0, 0, _currentArtHolder.ZRotationLevel);

            NameLocalize.SetTerm(_currentArtHolder.Name);
            DescriptionLocalize.SetTerm(_currentArtHolder.Description);
        }

        private void SetShowArtParams(int levelId)
        {
            // The art unlocks once saved completions reach (levelId + 1) * 4: level 0 needs 4,
            // level 2 needs 12.
            var isNsfw = PlayerPrefs.GetInt(Constant.complete) >= (levelId + 1) * 4;
            // The callback opens this level's art full screen through CurrentLevelArt.
            ShowArtButton.SetParams(isNsfw, () =>
            {
                 CurrentLevelArt.SetImage(levelId);
            });
        }

        public async void Show()
        {
            if (!_canScalePopup) return;

            _canScalePopup = false;
            AudioManager.instance.Play(Sound.OpenLevelHolderClick);
            FadeEffect.instance.HalfFade(true);

            CanvasGroup.interactable = true;
            CanvasGroup.blocksRaycasts = true;
            VisualScaleEffect(true);
            // Only the 2/3 s fade is awaited; the scale runs alongside it without being awaited.
            await ShowHideEffect(true, 2f / 3f);

            // Sorting override is turned on only after the fade, then the popup accepts the next
            // show or hide.
            Canvas.overrideSorting = true;
            _canScalePopup = true;
        }

        private async void Hide(bool openingLevel = false)
        {
            if (!_canScalePopup) return;

            _canScalePopup = false;
            AudioManager.instance.Play(Sound.OpenLevelHolderClick);

            CanvasGroup.interactable = false;
            CanvasGroup.blocksRaycasts = false;
            if (openingLevel)
            {
                // When leaving to a level, sorting override drops at once and no scale plays, so
                // only the fade runs.
                Canvas.overrideSorting = false;
            }
            else
            {
                VisualScaleEffect(false);
            }
            await ShowHideEffect(false, 1f / 3f);

            // Both hide paths end with sorting override on again.
            Canvas.overrideSorting = true;
            _canScalePopup = true;
        }

        private async Task ShowHideEffect(bool isShowing, float duration)
        {
            float start = isShowing ? 0 : 1;
            float end = isShowing ? 1 : 0;

            float timer = 0;
            // The loop exits once timer passes duration; Mathf.Lerp clamps t to 1, so the last
            // frame sets alpha exactly to end.
            while (timer <= duration)
            {
                timer += Time.deltaTime;
                CanvasGroup.alpha = Mathf.Lerp(start, end, timer / duration);
                // Yields so the fade continues on a later frame instead of blocking.
                await Task.Yield();
            }
        }

        private void VisualScaleEffect(bool isShowing)
        {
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

            Vector3 start = Vector3.one * 1.3f;
            Vector3 middle = Vector3.one * 0.98f;
            Vector3 end = Vector3.one;

            // Overshoots from 1.3 down to 0.98 in 1/3 s, then settles to 1 in 2/15 s without
            // awaiting that last step.
            await ScaleAsyncTransform.VisualScale(transform, start, middle, duration / 2);
            ScaleAsyncTransform.VisualScale(transform, middle, end, duration / 5);
        }

        private async void HideScale()
        {
            float duration = 2f / 3f;

            Vector3 start = Vector3.one;
            Vector3 end = Vector3.one * 2;

            // Grows to twice the size over 2/3 s, longer than the 1/3 s hide fade, so it ends
            // after the popup is invisible and open to input again.
            await ScaleAsyncTransform.VisualScale(transform, start, end, duration);
        }
    }
}
