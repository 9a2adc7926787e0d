/*
 * Drives the example scene through the host's command strings to check level play: opening a level
 * from the art popup, drawing a path cell by cell, hints, the level list's unlock rule and the
 * editor's save and load round trip. Each test gets a fresh scene and host from SceneTest.
 * Assertions placed between "wait" commands check the state partway through a fade as well as
 * after it. Grids are indexed [row, column], since a grid built with 2 rows and 3 columns reports
 * lengths (2, 3).
 */
using System.IO;
using Example;
using Game.Scripts.Core;
using Game.Scripts.GridTypes;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LevelTests : SceneTest
    {
        [Fact]
        public void LevelButtonFadesToTheGridBuiltFromItsFile()
        {
            OpenPopup(1);
            Run("click Level1", "wait 0.3");
            // After 0.3 s the fade is still running, so the grid is not shown yet; it appears only
            // after the further 1.4 s wait.
            Assert.False(Active("Grid"));

            Run("wait 1.4");
            var grid = GridBuilder.instance.grid;
            Assert.Equal((3, 3), (grid.GetLength(0), grid.GetLength(1)));
            // The hidden middle cell is not counted, so 9 cells less 1 gives 8 active parts.
            Assert.False(grid[1, 1].gameObject.activeSelf);
            Assert.Equal(8, GameController.instance.allActiveGridPart.Count);
            Assert.Equal("startImage", grid[0, 0].typeImage.sprite.name);
            Assert.Equal("finishImage", grid[1, 0].typeImage.sprite.name);
            // Column 2 and row 1 give (200, 100) on this level, and the 3x3 grid's container sits
            // at (-100, -100).
            Assert.Equal("(200, 100)", ((RectTransform)grid[1, 2].transform).anchoredPosition.ToString());
            Assert.Equal("(-100, -100)", ((RectTransform)Host.Find("Grid").transform).anchoredPosition.ToString());
            Assert.Equal(Vector3.one, grid[2, 2].transform.localScale);
            Assert.True(Active("Tutorial"));

            // Loading level 2 directly replaces the grid without the menu fade. After 0.1 s, cell
            // [2,2] is still at zero scale, and the tutorial shown for level 1 is gone.
            GridBuilder.instance.LoadLevel(2, 2);
            Run("wait 0.1");
            Assert.IsType<GridpartTwoTimes>(GridBuilder.instance.grid[1, 1]);
            Assert.Equal(Vector3.zero, GridBuilder.instance.grid[2, 2].transform.localScale);
            Assert.False(Active("Tutorial"));
        }

        [Fact]
        public void LineCoveringEveryCellAndEndingOnTheFinishCompletesTheLevel()
        {
            Play(1);
            // None of these is added: 1,0 is the finish, 0,2 is two columns from the start and 1,1
            // is the hidden cell.
            Draw("1,0 0,2 1,1");
            Assert.Equal("0,0", Line());

            Run("release");
            // With the pointer released, entering a cell adds nothing.
            Draw("0,1");
            Assert.Equal("0,0", Line());

            Run("press");
            // Re-entering 0,1 cuts the line back to it and turns off the visual line of the cells
            // it drops.
            Draw("0,1 0,2 1,2 0,1");
            Assert.Equal("0,0 0,1", Line());
            Assert.False(GridBuilder.instance.grid[0, 2].visualLine.enabled);

            // These six cells plus the two already on the line cover all 8 active cells and end on
            // the finish at 1,0.
            Draw("0,2 1,2 2,2 2,1 2,0 1,0");
            Assert.True(GameController.instance.LevelComplete);
            // This is 7 parts, one fewer than the 8 cells on the line.
            Assert.Equal(7, LevelCompleteVisual.instance.parts.Count);
            Assert.Equal(1, PlayerPrefs.GetInt("1"));
            Assert.Equal(1, PlayerPrefs.GetInt("Complete"));
            Assert.Equal(1, Get<MMFeedbacks>("Managers").playCount);

            // Once the level is complete, further drawing leaves the line unchanged.
            Draw("0,1");
            Assert.Equal(8, GameController.instance.line.Count);

            Run("wait 2.7");
            Assert.False(GameController.instance.LevelComplete);
            Assert.True(Get<GraphicRaycaster>("FinishPanel").enabled);
        }

        [Fact]
        public void HintLightsFourMoreSolutionStepsEachUse()
        {
            Play(7);
            Draw("1,0");
            // The hint drops the drawn 1,0 step and lays the first four solution steps after the
            // start.
            Run("click Hint");
            Assert.Equal("0,0 0,1 0,2 1,2", Line());

            Run("click Hint");
            Assert.Equal("0,0 0,1 0,2 1,2 1,1 1,0 2,0 2,1", Line());

            // With no hints left in the prefs, clicking Hint leaves the 8 cells as they were.
            Run("pref Hints 0", "click Hint");
            Assert.Equal(8, GameController.instance.line.Count);
        }

        [Fact]
        public void LevelListOpensUpToOnePastTheHighestCompleted()
        {
            // With 2 as the highest completed level, level 3 is open and level 4 is locked and
            // grey.
            Run("pref Complete 2", "call Managers ActivateGrid");
            Assert.True(Get<Button>("LevelList3").interactable);
            Assert.False(Get<Button>("LevelList4").interactable);
            Assert.Equal(new Color(0.8f, 0.8f, 0.8f), Get<Image>("LevelList4Rect").color);

            // The click on the locked button does nothing, so only level 3 loads.
            Run("click LevelList4", "click LevelList3", "wait 0.5");
            Assert.Equal(3, GridBuilder.instance.currentLevel);
            Assert.Equal((2, 4), (GridBuilder.instance.grid.GetLength(0), GridBuilder.instance.grid.GetLength(1)));
            Assert.IsType<GridPartTeleport>(GridBuilder.instance.grid[0, 1]);
        }

        [Fact]
        public void EditorBuildsSavesAndLoadsLevelsAndSolutions()
        {
            // The editor's files go to a fresh temp folder set as Application.dataPath. The
            // Levels/Easy/Pack and Passing folders are created first.
            var dataPath = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(dataPath, "Resources", "Levels", "Easy", "Pack"));
            Directory.CreateDirectory(Path.Combine(dataPath, "Resources", "Passing"));
            Application.dataPath = dataPath;

            Run("call Managers ActivateGrid", "set Grid row 2", "set Grid column 3", "call Grid BuildGrid", "wait 0.3");
            Assert.Equal((2, 3), (GridBuilder.instance.grid.GetLength(0), GridBuilder.instance.grid.GetLength(1)));
            Assert.Equal(6, GameController.instance.allActiveGridPart.Count);

            Run("set Row 0 Column 0 startPos true", "set Row 1 Column 2 endPos true", "set Row 1 Column 1 currentType TwoTimes",
                "call Row 0 Column 1 SetActive false", "set Grid saveLevelNumber 9", "call Grid SaveLevel");
            Play(9);
            var grid = GridBuilder.instance.grid;
            Assert.IsType<GridpartTwoTimes>(grid[1, 1]);
            Assert.False(grid[0, 1].gameObject.activeSelf);
            Assert.True(grid[0, 0].startPos);
            Assert.True(grid[1, 2].endPos);

            Draw("1,0 1,1");
            // The start plus the two drawn cells are saved as parallel row and column arrays in
            // line order.
            Run("call Grid SavePassingLevel");
            Assert.Equal("{\"row\":[0,1,1],\"column\":[0,0,1]}", File.ReadAllText(Path.Combine(dataPath, "Resources", "Passing", "Passing_9.json")));

            File.Copy(Path.Combine(dataPath, "Resources", "Levels", "Level_9.json"), Path.Combine(dataPath, "Resources", "Levels", "Easy", "Pack", "Level_1.json"));
            // A level loaded by difficulty, pack and number records its Resources path as the last
            // played level.
            Run("call Grid LoadLevel Easy Pack 1 0", "wait 0.3");
            Assert.Equal("Levels/Easy/Pack/Level_1", PlayerPrefs.GetString("LastPlayedLevel"));
            Assert.Equal(6, GameController.instance.allActiveGridPart.Count);
        }
    }
}
