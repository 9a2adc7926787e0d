/*
 * Drives the art map, the level popup, the full-screen art view, the gallery and the finish panel
 * through text commands, then checks on-screen objects found by name. Each test first seeds player
 * prefs with pref commands, where Complete holds the count of finished levels and a numbered key
 * set to 1 marks that level done. It then clicks, presses keys and waits long enough for fades and
 * slides to end before asserting. Each art covers four levels, so the popup for art 2 lists levels
 * 5 to 8 as its buttons Level1 to Level4.
 */
using Example;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ArtTests : SceneTest
    {
        private static bool Interactable(string name) => Get<Button>(name).interactable;

        /// <summary>
        /// Asks Steam user stats, through the out argument, whether the achievement ART_ followed
        /// by the art number is set, such as ART_1.
        /// </summary>
        private static bool Achieved(int art)
        {
            SteamUserStats.GetAchievement("ART_" + art, out var achieved);
            return achieved;
        }

        [Fact]
        public void MapOpensAnArtForEachFourCompletedLevels()
        {
            // With 8 levels complete, arts 1 to 3 are open and only the lockers of arts 4 to 10
            // stay shown.
            Run("pref Complete 8");
            OpenPopup(4);

            for (int art = 1; art <= 10; art++)
                Assert.Equal(art > 3, Get<Image>($"MapArt{art}Locker").enabled);
            Assert.Equal(0, Get<CanvasGroup>("ArtLevelHolder").alpha);

            // The 0.8 s wait lets the popup fade from alpha 0 to 1 before its texts are read.
            Run("click MapArt3", "wait 0.8");
            Assert.Equal(1, Get<CanvasGroup>("ArtLevelHolder").alpha);
            Assert.Equal("Cora", Get<TextMeshProUGUI>("ArtName").text);
            Assert.Equal("The story of Cora.", Get<TextMeshProUGUI>("ArtDescription").text);
            Assert.Equal("Art3", Get<Image>("PopupArt").sprite.name);
        }

        [Fact]
        public void PopupShowsProgressAndOpensLevelsInTurn()
        {
            // Art 2 starts at level 5, so one of its four levels is done: 1 of 4 gives 25%, Level2
            // is the next to play, and Level3 stays shut with its number hidden.
            Run("pref 4 1", "pref 5 1", "pref Complete 5");
            OpenPopup(2);

            Assert.Equal("25%", Get<TextMeshProUGUI>("Progress").text);
            Assert.True(Interactable("Level1"));
            Assert.True(Interactable("Level2"));
            Assert.False(Interactable("Level3"));
            Assert.False(Get<TextMeshProUGUI>("Level3Number").enabled);
            Assert.False(Interactable("ShowArt"));
            Assert.False(Achieved(2));

            Run("click ClosePopup", "wait 0.5");
            Assert.Equal(0, Get<CanvasGroup>("ArtLevelHolder").alpha);
            Run("click Level1");
            // Once the popup has closed, its level buttons start no level, so no grid appears.
            Assert.False(Active("Grid"));

            Run("click MapArt2", "wait 0.8", "click ClosePopupOutside", "wait 0.5");
            Assert.Equal(0, Get<CanvasGroup>("ArtLevelHolder").alpha);
        }

        [Fact]
        public void ArtButtonSlidesTheArtInAndEscapeSlidesItOut()
        {
            Run("pref Complete 4");
            OpenPopup(1);
            Run("click ShowArt", "wait 0.6");

            Assert.True(Active("ArtView"));
            Assert.Equal("Art1", Get<Image>("ArtViewImage").sprite.name);
            // Vector2 has no equality operator, so positions are compared as text, which rounds
            // each axis to two decimals.
            Assert.Equal(Vector2.zero.ToString(), ((RectTransform)Host.Find("ArtViewImage").transform).anchoredPosition.ToString());
            Assert.True(Active("ArtViewButtons"));

            // H hides the view's buttons, and ArtViewShowButtons brings them back.
            Run("key H", "wait 0.1");
            Assert.False(Active("ArtViewButtons"));
            Assert.True(Active("ArtViewShowButtons"));
            Run("click ArtViewShowButtons");
            Assert.True(Active("ArtViewButtons"));

            Run("key Escape", "wait 0.6");
            Assert.False(Active("ArtView"));
        }

        [Fact]
        public void GalleryMovesAmongTheOpenArtsAndWraps()
        {
            // Twelve completed levels finish arts 1 to 3, so three dots are open and dot 4 is
            // locked.
            Run("pref Complete 12", "click Gallery", "wait 0.6");
            Assert.Equal("Art1", Get<Image>("ArtGalleryImage").sprite.name);
            Assert.Equal("Dot", Get<Image>("Dot3").sprite.name);
            Assert.Equal("DotLocked", Get<Image>("Dot4").sprite.name);

            string Art(string command)
            {
                Run(command, "wait 0.5");
                return Get<Image>("ArtGalleryImage").sprite.name;
            }

            // Moving right from the last open art, Art3, wraps to Art1, and moving left from Art1
            // wraps to Art3.
            Assert.Equal("Art2", Art("key D"));
            Assert.Equal("Art3", Art("key D"));
            Assert.Equal("Art1", Art("key D"));
            Assert.Equal("Art3", Art("key A"));
            Assert.Equal("Art2", Art("click Dot2"));
            Assert.Equal("DotCurrent", Get<Image>("Dot2").sprite.name);
            // Dot5 belongs to a locked art, so clicking it keeps Art2.
            Assert.Equal("Art2", Art("click Dot5"));
            // The D move from Art2 to Art3 is still sliding when Dot1 is clicked, and the asserts
            // show the click changes nothing.
            Run("key D", "click Dot1", "wait 0.5");
            Assert.Equal("Art3", Get<Image>("ArtGalleryImage").sprite.name);
            Assert.Equal("DotCurrent", Get<Image>("Dot3").sprite.name);

            Run("key H", "wait 0.1");
            Assert.False(Active("ArtGalleryButtons"));
            Run("key Escape", "wait 0.6");
            Assert.False(Active("ArtGallery"));
        }

        [Fact]
        public void FinishPanelReopensThePopupWithTheArtDone()
        {
            // Levels 1 to 3 are done, so playing Level4 finishes art 1.
            Run("pref 1 1", "pref 2 1", "pref 3 1", "pref Complete 3");
            OpenPopup(1);
            Run("click Level4", "wait 1.5", "press");
            Draw("0,1");
            Run("wait 0.3");
            Draw("1,3 1,2 1,1 1,0 2,0 2,1 2,2 2,3");
            Run("wait 2.7");

            // An enabled raycaster means the finish panel now takes the click that follows.
            Assert.True(Get<GraphicRaycaster>("FinishPanel").enabled);
            Run("click FinishPanel", "wait 1.5");

            Assert.False(Active("Grid"));
            Assert.True(Active("ArtLevelMap"));
            Assert.Equal(1, Get<CanvasGroup>("ArtLevelHolder").alpha);
            Assert.Equal("100%", Get<TextMeshProUGUI>("Progress").text);
            Assert.True(Interactable("ShowArt"));
            Assert.True(Achieved(1));
            // Finishing four levels also opens the next art on the map.
            Assert.False(Get<Image>("MapArt2Locker").enabled);
        }
    }
}
