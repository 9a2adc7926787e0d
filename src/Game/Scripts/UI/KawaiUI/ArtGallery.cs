/*
 * Carousel of unlocked art that slides the next or previous picture in from off-screen. D and A
 * keys, plus the small buttons along the bottom, move CurrentLevel forward or back, wrapping over
 * the count of opened buttons. Each move first updates the highlighted bottom button, then sets
 * the sliding image's sprite, animates it to centre with SwitchEffect, and finally copies that
 * sprite to ArtImage. _canMoveArt locks out further moves until the slide ends, so moves never
 * overlap.
 */
using System.Threading.Tasks;
using Game.Scripts.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.KawaiUI
{
    public class ArtGallery : LevelArt
    {
        public RectTransform RightRectArt;
        public RectTransform LeftRectArt;
        public Image RightImageArt;
        public Image LeftImageArt;
        public System.Collections.Generic.List<ArtGalleryDownButtons> DownButtons;
        private ArtGalleryDownButtons _currentButton;

        #region Pos

        /// <summary>
        /// Off-screen start positions, one 1920-unit screen width to either side of centre.
        /// </summary>
        private Vector2 _leftPos = new Vector2(-1920f, 0);
        private Vector2 _centerPos = Vector2.zero;
        private Vector2 _rightPos = new Vector2(1920f, 0);

        #endregion
        
        private bool _canMoveArt = true;
        
        private void OnEnable()
        {
           UpdateParams();
        }

        /// <summary>
        /// Rebinds every bottom button to its index and highlights button 0, so DownButtons must
        /// not be empty.
        /// </summary>
        private void UpdateParams()
        {
            for (int i = 0; i < DownButtons.Count; i++)
            {
                DownButtons[i].Initialize(i,OpenCurrentLevelImage);
            }

            _currentButton = DownButtons[0];
            _currentButton.SetCurrentVisualStile();
        }

        public override void ShowImage()
        {
            UpdateParams();
            base.ShowImage();
        }

        public override void Update()
        {
            base.Update();
            if (!IsImageShowed) return;
            // D shows the next picture, which slides in from the right, and A shows the previous
            // one, which slides in from the left.
            if (Input.GetKeyDown(KeyCode.D))
            {
                MoveLeftEffect();
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                MoveRightEffect();
            }
        }

        /// <summary>
        /// Sets CurrentLevel one step short of the target so the move's own increment or decrement
        /// lands on it: from 1, clicking 4 sets 3, then MoveLeftEffect makes it 4.
        /// </summary>
        private void OpenCurrentLevelImage(int lvl)
        {
            if (!_canMoveArt) return;
            if (lvl > CurrentLevel)
            {
                CurrentLevel = lvl - 1;
                MoveLeftEffect();
            }
            else if (lvl < CurrentLevel)
            {
                CurrentLevel = lvl + 1;
                MoveRightEffect();
            }
        }


        [ContextMenu("MoveLeftEffect")]
        public async void MoveLeftEffect()
        {
            if (!_canMoveArt) return;
            _canMoveArt = false;
            CurrentLevel++;
            // Buttons unlock at thresholds of (index+1)*4 completed levels, so opened buttons
            // always form a prefix of the list and wrapping over their count stays within opened
            // art. With 3 opened, index 2 moves to 0.
            if (CurrentLevel >= GetOpenedArtCount())
            {
                CurrentLevel = 0;
            }

            SetCorrectVisualButton();
            RightImageArt.sprite = ArtLevelMap.Levels[CurrentLevel].Art;
            // ArtImage is replaced only after the slide finishes, so the old picture stays visible
            // underneath while the new one moves over it.
            await SwitchEffect(_rightPos, _centerPos, RightRectArt);
            ArtImage.sprite = ArtLevelMap.Levels[CurrentLevel].Art;
            _canMoveArt = true;
        }

        public async void MoveRightEffect()
        {
            if (!_canMoveArt) return;
            _canMoveArt = false;
            CurrentLevel--;
            if (CurrentLevel < 0)
            {
                // Going back from index 0 wraps to the last opened picture: with 3 opened, this
                // gives 2.
                CurrentLevel = GetOpenedArtCount() - 1;
            }

            SetCorrectVisualButton();
            LeftImageArt.sprite = ArtLevelMap.Levels[CurrentLevel].Art;
            await SwitchEffect(_leftPos, _centerPos, LeftRectArt);
            ArtImage.sprite = ArtLevelMap.Levels[CurrentLevel].Art;
            _canMoveArt = true;
        }


        protected async Task SwitchEffect(Vector2 start, Vector2 end, RectTransform rect)
        {
            // Index 9 animates GifRect instead of the passed rect and leaves it shown once the
            // slide ends. Any other index hides it.
            if(CurrentLevel==9) GifRect.gameObject.SetActive(true);
            AudioManager.instance.Play(Sound.GalleryClick);
            float timer = 0;
            float duration = 0.4f;

            while (timer <= duration)
            {
                timer += Time.deltaTime;
                if (CurrentLevel != 9)
                {
                    rect.anchoredPosition = Vector2.Lerp(start, end, timer / duration);
                }
                else
                {
                    GifRect.anchoredPosition = Vector2.Lerp(start, end, timer / duration);
                }

                await Task.Yield();
            }

            if (CurrentLevel != 9)
            {
                rect.anchoredPosition = end;
                GifRect.gameObject.SetActive(false);
            }
            else
            {
                GifRect.anchoredPosition = end;
            }

            // Both side images go back off-screen so the next slide starts from the correct edge.
            // The new picture is already shown centred through ArtImage.
            LeftRectArt.anchoredPosition = _leftPos;
            RightRectArt.anchoredPosition = _rightPos;
        }

        /// <summary>
        /// The previous button must be reset before _currentButton is reassigned, or two buttons
        /// would stay highlighted.
        /// </summary>
        private void SetCorrectVisualButton()
        {
            _currentButton.SetDefaultVisualStile();
            _currentButton = DownButtons[CurrentLevel];
            _currentButton.SetCurrentVisualStile();
        }

        private int GetOpenedArtCount()
        {
            int openedArt = 0;
            foreach (ArtGalleryDownButtons btn in DownButtons)
            {
                if (btn.IsOpened)
                {
                    openedArt++;
                }
            }

            return openedArt;
        }
    }
}
