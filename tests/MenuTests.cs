/*
 * Checks the menus through the host's commands: the main menu at start, hover highlights, the fade
 * to the art map, the back button, settings, mute, the cycling language toggle, background choice
 * by level and quitting. The music and sound checks locate their AudioSource by its loop flag
 * alone. Timed waits let each fade or tween finish before its end state is asserted.
 */
using System.Linq;
using Example;
using Game.Scripts.UI.KawaiUI;
using I2.Loc;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : SceneTest
    {
        /// <summary>
        /// Single throws unless exactly one source matches, so these properties also require one
        /// looping and one non-looping source in the scene.
        /// </summary>
        private static AudioSource Music => Object.FindObjectsOfType<AudioSource>().Single(source => source.loop);
        private static AudioSource Sounds => Object.FindObjectsOfType<AudioSource>().Single(source => !source.loop);

        [Fact]
        public void StartWakesOnTheMainMenuWithItsMusicLooping()
        {
            Assert.True(Active("MainMenuUI"));
            Assert.False(Active("ArtLevelSetter"));
            Assert.False(Active("Grid"));
            Assert.Equal("MainMenu", Music.clip.name);
            Assert.True(Music.isPlaying);
        }

        [Fact]
        public void HoverLightsTheButtonAndDimsTheOneBefore()
        {
            // Hovering a button raises its "Near" image to full alpha. Entering the next button
            // returns the previous one to zero and plays the pointer-enter one-shot.
            Run("enter Start", "wait 0.3");
            Assert.Equal(1, Get<Image>("StartNear").color.a);

            Run("enter Gallery", "wait 0.3");
            Assert.Equal(0, Get<Image>("StartNear").color.a);
            Assert.Equal(1, Get<Image>("GalleryNear").color.a);
            Assert.Equal("MenuPointerEnter", Sounds.oneShots.Last().clip.name);

            // The blob holder grows to 1.05 on enter and returns to 1 after exit.
            Run("enter Blob", "wait 0.2");
            Assert.Equal(new Vector3(1.05f, 1.05f, 1.05f), Host.Find("BlobHolder").transform.localScale);
            Run("exit Blob", "wait 0.3");
            Assert.Equal(Vector3.one, Host.Find("BlobHolder").transform.localScale);
        }

        [Fact]
        public void StartButtonFadesToTheArtMap()
        {
            // At 0.3 s the main menu is still shown; after one more second the art map has
            // replaced it and the fade image is fully clear.
            Run("click Start", "wait 0.3");
            Assert.True(Active("MainMenuUI"));

            Run("wait 1");
            Assert.False(Active("MainMenuUI"));
            Assert.True(Active("ArtLevelMap"));
            Assert.Equal(Color.clear, Get<Image>("Fade").color);
        }

        [Fact]
        public void BackReturnsToTheMainMenu()
        {
            Play(1);
            Run("click Back", "wait 1");

            Assert.True(Active("MainMenuUI"));
            Assert.False(Active("Grid"));
            Assert.False(Active("Back"));
            Assert.False(Active("BackgroundGameplay"));
        }

        [Fact]
        public void SettingsControlsTakeEffect()
        {
            Run("click Settings", "wait 1");
            Assert.Equal(1, Get<CanvasGroup>("SettingsPanel").alpha);

            // Screen size 2 selects 1366x768; size 4 later selects 1024x576 in full screen.
            Run("set SoundVolume 0.5", "set MusicVolume 0.4", "set ScreenSize 2", "click Windowed", "set Language 1");
            Assert.Equal(0.5f, MMSoundManager.Instance.sfxVolume);
            // Music volume is compared to 3 decimal places.
            Assert.Equal(0.4f, Music.volume, 3);
            Assert.Equal((1366, 768, false), (Screen.width, Screen.height, Screen.fullScreen));
            // "show" writes the current state to Output, where the screen mode is checked as text.
            Run("show");
            Assert.Contains("Screen 1366x768 windowed", Output.ToString());
            Assert.Equal(Get<SettingsButton>("Windowed")._buttonOnColor, Get<Image>("Windowed").color);
            Assert.Equal(360, ((RectTransform)Host.Find("StartFlower").transform).anchoredPosition.x);
            Assert.Equal(56, Get<TextMeshProUGUI>("TitleText").fontSize);

            Run("click FullScreen", "set ScreenSize 4");
            Assert.Equal((1024, 576, true), (Screen.width, Screen.height, Screen.fullScreen));

            // Closing plays OptionClick at the sound volume set above. It also stops the hidden
            // panel from blocking raycasts.
            Run("click CloseSettings", "wait 1");
            Assert.Equal(("OptionClick", 0.5f), (Sounds.oneShots.Last().clip.name, Sounds.oneShots.Last().volume));
            Assert.Equal(0, Get<CanvasGroup>("SettingsPanel").alpha);
            Assert.False(Get<CanvasGroup>("SettingsPanel").blocksRaycasts);
        }

        [Fact]
        public void MuteTogglesSoundAndMusic()
        {
            // Muting sound also zeroes the sound manager's sfx volume and leaves music alone; a
            // second click on each button unmutes it.
            Run("click Settings", "wait 1", "click MuteSound");
            Assert.True(Sounds.mute);
            Assert.Equal(0, MMSoundManager.Instance.sfxVolume);
            Assert.False(Music.mute);

            Run("click MuteMusic");
            Assert.True(Music.mute);

            Run("click MuteSound", "click MuteMusic");
            Assert.False(Sounds.mute);
            Assert.False(Music.mute);
        }

        [Fact]
        public void LanguageToggleMovesToTheNextLanguageEveryThreeSeconds()
        {
            OpenPopup(1);
            Assert.Equal("Ann", Get<TextMeshProUGUI>("ArtName").text);

            // Once active, the toggle advances the language every 3 s. The first step, at 3.2 s,
            // gives Russian with a localized art name. The next, 3 s later, gives French, whose
            // name reads as in the starting language.
            Run("call LanguageToggle SetActive true", "wait 3.2");
            Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
            Assert.Equal("Анна", Get<TextMeshProUGUI>("ArtName").text);

            Run("wait 3");
            Assert.Equal("French", LocalizationManager.CurrentLanguage);
            Assert.Equal("Ann", Get<TextMeshProUGUI>("ArtName").text);
        }

        [Fact]
        public void BackgroundChangesEveryTwentyLevels()
        {
            // Sets the gameplay background for a level and returns the chosen sprite's name.
            string Background(int level)
            {
                Run("call BackgroundGameplay SetBackground " + level);
                return Get<Image>("BackgroundGameplay").sprite.name;
            }

            Assert.Equal("Background1", Background(1));
            Assert.Equal("Background1", Background(20));
            Assert.Equal("Background2", Background(21));
            // Each background covers twenty levels: 1 to 20 use Background1, 21 starts
            // Background2, and 101 falls in the sixth block, 101 to 120.
            Assert.Equal("Background6", Background(101));
        }

        [Fact]
        public void QuitAndExitQuitTheApplication()
        {
            Run("click Quit");
            Assert.True(Player.Quit);

            // The flag is reset so that Exit is shown to quit on its own.
            Player.Quit = false;
            Run("click Exit");
            Assert.True(Player.Quit);
        }
    }
}
