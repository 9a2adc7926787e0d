/*
 * Slides a full screen art view from 1080 units above down into place and back up, with H toggling
 * the button row and Escape hiding the view. IsImageShowed blocks a second show and gates the
 * keys, and _isMoving makes Update ignore keys mid slide. Level 9 moves GifRect instead of
 * ArtRect, both in the slide and its final snap.
 */
using Game.Scripts.Audio;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.KawaiUI
{
    public class LevelArt : MonoBehaviour
    {
        public RectTransform GifRect;
        public RectTransform ArtRect;

        public Image ArtImage;
        public Image ImgClickBlocker;

        public ArtLevelMap ArtLevelMap;

        protected bool IsImageShowed = false;
        protected int CurrentLevel;

        /// <summary>
        /// Keys wait while a slide runs, so two slides never move the art at once.
        /// </summary>
        private bool _isMoving;

        public GameObject ButtonHolder;
        public Button HideInvisibleButton;

        /// <summary>
        /// Start and end of the slide: shown at the origin, hidden 1080 units above.
        /// </summary>
        protected readonly Vector2 UpPos = new Vector2(0, 1080);
        protected readonly Vector2 DownPos = Vector2.zero;

        public virtual void Update()
        {
            // Keys act only while the art is fully shown and not sliding.
            if (!IsImageShowed || _isMoving) return;

            if (Input.GetKeyDown(KeyCode.H))
                HideButtons();
            if (Input.GetKeyDown(KeyCode.Escape))
                HideImage();
        }

        public void HideButtons()
        {
            ButtonHolder.SetActive(!ButtonHolder.activeSelf);
            // Reads activeSelf after the flip, so the invisible button always takes the opposite
            // state of the row.
            HideInvisibleButton.gameObject.SetActive(!ButtonHolder.activeSelf);
        }

        [ContextMenu(nameof(ShowImage))]
        public virtual async void ShowImage()
        {
            // A second show while already shown does nothing.
            if (IsImageShowed) return;

            // Activated first so the view is visible during the slide.
            gameObject.SetActive(true);
            AudioManager.instance.Play(Sound.GalleryClick);
            IsImageShowed = true;
            // The blocker catches clicks behind the art while it is shown.
            ImgClickBlocker.raycastTarget = true;
            await MoveEffect(UpPos, DownPos);
            // Buttons appear only after the slide lands.
            ButtonHolder.SetActive(true);
            HideInvisibleButton.gameObject.SetActive(false);
        }

        public virtual async void HideImage()
        {
            AudioManager.instance.Play(Sound.GalleryClick);
            ImgClickBlocker.raycastTarget = false;
            // Buttons go before the slide so none can be clicked mid move.
            ButtonHolder.SetActive(false);
            await MoveEffect(DownPos, UpPos);
            // The flag is cleared only after the slide out; Update takes no keys while a slide
            // runs.
            IsImageShowed = false;
            gameObject.SetActive(false);
        }

        protected async Task MoveEffect(Vector2 start, Vector2 end)
        {
            _isMoving = true;
            float timer = 0;
            float duration = .4f;
            // The loop exits once timer passes duration; Vector2.Lerp clamps t, so the last frame
            // lands on end.
            while (timer <= duration)
            {
                timer += Time.deltaTime;
                if (CurrentLevel != 9)
                {
                    ArtRect.anchoredPosition = Vector2.Lerp(start, end, timer / duration);
                }
                else
                {
                    GifRect.anchoredPosition = Vector2.Lerp(start, end, timer / duration);
                }
                await Task.Yield();
            }

            if (CurrentLevel != 9)
            {
                ArtRect.anchoredPosition = end;
            }
            else
            {
                GifRect.anchoredPosition = end;
            }
            _isMoving = false;
        }
    }
}
