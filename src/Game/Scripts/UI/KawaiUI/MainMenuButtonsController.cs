/*
 * Tracks which main menu entry is highlighted and handles start, exit and per-language layout.
 * SetCurrentActive deactivates the previous entry, activates the new one only when it differs,
 * then stores it; storing last means the old entry's fade out starts while it is still current.
 */
using UnityEngine;
using Game.Scripts.Audio;

namespace Game.Scripts.UI.KawaiUI
{
    public class MainMenuButtonsController : MonoBehaviour
    {
        public MenuController MenuController;

        public MainMenuButtons[] Buttons = new MainMenuButtons[4];
        public RightButtonFlower[] FlowerForButtons = new RightButtonFlower[4];

        public TextLocalizationScale TextLocalizationScale;

        private MainMenuButtons _currentActive;

        public async void StartButton()
        {
            AudioManager.instance.Play(Sound.StartClick);
            // The full fade is awaited so the map opens behind a covered screen; the fade back in
            // is not awaited.
            await FadeEffect.instance.Fade(true);

            MenuController.OpenMap();
            FadeEffect.instance.Fade(false);
        }

        public void UpdateFlowerPos(int languageId)
        {
            foreach (var flower in FlowerForButtons)
            {
                flower.UpdatePos(languageId);
            }

            // The same language index also sets the font size of one text.
            TextLocalizationScale.UpdateSize(languageId);
        }

        public void SetCurrentActive(MainMenuButtons currentActive)
        {
            if (_currentActive != null && _currentActive != currentActive)
            {
                _currentActive.VisualMove(false);
            }

            // Hovering the entry that is already current plays no sound and no animation.
            if (_currentActive != currentActive) currentActive.VisualActivateButton();
            _currentActive = currentActive;
        }

        public bool CheckIfThisButtonCurrent(MainMenuButtons button)
        {
            return _currentActive == button;
        }

        public void ExitButton()
        {
            Application.Quit();
        }
    }
}
