/*
 * Plays levels 2 to 7, each built around one special cell, by drawing paths through grid cells and
 * checking the resulting line, the special cell's fields and its colours. Line gives the path as
 * space-separated row,column pairs, and drawing back onto the previous cell removes the last step.
 */
using Game.Scripts.Core;
using Game.Scripts.GridTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CellRuleTests : SceneTest
    {
        /// <summary>
        /// The grid is indexed row first, the same order as the pairs in Draw and Line.
        /// </summary>
        private static GridPart Cell(int row, int column) => GridBuilder.instance.grid[row, column];

        /// <summary>
        /// Theme colours are arrays, and these tests compare against the first entry only.
        /// </summary>
        private static Color Theme(Color[] role) => role[0];

        [Fact]
        public void TwoTimesTakesTwoPassesAndBacksOffOnePass()
        {
            Play(2);
            var twoTimes = (GridpartTwoTimes)Cell(1, 1);
            Draw("1,1 2,1");
            // One pass through 1,1 lights dots 1 and 3 of its four.
            Assert.Equal(new[] { false, true, false, true }, System.Array.ConvertAll(twoTimes.dots, dot => dot.enabled));

            // Stepping back from 2,1 to 1,1 drops 2,1 but keeps 1,1, and dot 2 is now lit.
            Draw("1,1");
            Assert.Equal("0,1 1,1", Line());
            Assert.True(twoTimes.dots[2].enabled);

            Draw("2,1 2,2 1,2 1,1");
            Assert.Equal("0,1 1,1 2,1 2,2 1,2 1,1", Line());
            Assert.True(twoTimes.isActive);
            Assert.Equal(5, twoTimes.transform.childCount);

            // Backing out of the second pass leaves 1,1 inactive, but twoTimesActivate still
            // records the first pass.
            Draw("1,2");
            Assert.Equal("0,1 1,1 2,1 2,2 1,2", Line());
            Assert.False(twoTimes.isActive);
            Assert.True(twoTimes.twoTimesActivate);
            Assert.True(twoTimes.dots[1].enabled);

            Draw("1,1 1,0");
            Assert.True(GameController.instance.LevelComplete);
            Assert.Equal(6, LevelCompleteVisual.instance.parts.Count);
        }

        [Fact]
        public void TeleportJumpsToItsPairAndBack()
        {
            Play(3);
            Draw("0,1");
            // Entering 0,1 also puts its pair 1,3 on the line, yet only 0,1 shows its visual line.
            Assert.Equal("0,0 0,1 1,3", Line());
            Assert.True(Cell(0, 1).visualLine.enabled);
            Assert.False(Cell(1, 3).visualLine.enabled);

            Draw("0,3 0,1");
            // Coming back to 0,1 takes the pair 1,3 off the line with it.
            Assert.Equal("0,0 0,1", Line());
            Assert.False(Cell(1, 3).isActive);

            Draw("0,0 0,1 0,3 0,2 1,2 1,1 1,0");
            Assert.True(GameController.instance.LevelComplete);
        }

        [Fact]
        public void SideLineSweepsUntilBlocked()
        {
            Play(4);
            Draw("0,1");
            // The 0.2 s wait lets the line extend on its own from 0,1 through 0,2 to 0,3.
            Run("wait 0.2");
            Assert.Equal("0,0 0,1 0,2 0,3", Line());
            Assert.True(Cell(0, 2).activateBySideLine);
            // The swept cell 0,2 takes the side-line colour, while 0,3 is not marked as swept and
            // keeps the plain line colour.
            Assert.Equal(Theme(GameController.instance.ThemeColor.lineActivateBySideColor), Cell(0, 2).visualLine.color);
            Assert.False(Cell(0, 3).activateBySideLine);
            Assert.Equal(Theme(GameController.instance.ThemeColor.lineColor), Cell(0, 3).visualLine.color);

            Draw("0,0 1,0 1,1 1,2 0,2 0,1");
            Run("wait 0.2");
            Assert.Equal("0,0 1,0 1,1 1,2 0,2 0,1", Line());
            // After 0,1 is reached by hand from 0,2, no sweep runs and 0,3 stays off the line.
            Assert.False(Cell(0, 3).isActive);
        }

        [Fact]
        public void LockOpensOnlyWhileItsKeyIsOnTheLine()
        {
            Play(5);
            var lockPart = (GridPartLock)Cell(1, 1);
            Draw("0,1 1,1");
            // With its key cell 0,2 still off the line, the lock at 1,1 refuses the step.
            Assert.Equal("0,0 0,1", Line());
            Assert.Equal("lockImage", lockPart.typeImage.sprite.name);

            Draw("0,2");
            Assert.False(lockPart.lockState);
            Assert.Equal("unLockImage", lockPart.typeImage.sprite.name);

            Draw("0,1");
            // Stepping back from 0,2 to 0,1 takes the key off the line, so the lock closes again.
            Assert.True(lockPart.lockState);

            Draw("0,2 1,2 1,1 1,0");
            Assert.True(GameController.instance.LevelComplete);
        }

        [Fact]
        public void UpDownIsEnteredAndLeftOnlyAlongItsColumn()
        {
            Play(6);
            var side = Cell(1, 2).Rectangle;
            Draw("1,0 1,1");
            // The step from 1,0 into 1,1 is refused.
            Assert.Equal("0,0 1,0", Line());

            Draw("2,0 2,1 1,1 1,2");
            // Entering 1,1 from 2,1 below is accepted, but the sideways step to 1,2 is refused and
            // paints 1,2 in the refusal colour.
            Assert.Equal("0,0 1,0 2,0 2,1 1,1", Line());
            Assert.Equal(Theme(GameController.instance.ThemeColor.canNotActivateCurrentPart), side.color);

            Draw("0,1");
            // A legal exit up to 0,1 resets 1,2 to the part colour, and stepping back to 1,1 shows
            // the refusal colour again.
            Assert.Equal(Theme(GameController.instance.ThemeColor.partColor), side.color);
            Draw("1,1");
            Assert.Equal(Theme(GameController.instance.ThemeColor.canNotActivateCurrentPart), side.color);
        }

        [Fact]
        public void LeftRightIsEnteredAndLeftOnlyAlongItsRow()
        {
            Play(7);
            var side = Cell(2, 1).Rectangle;
            Draw("0,1 1,1");
            // The step from 0,1 down into 1,1 is refused.
            Assert.Equal("0,0 0,1", Line());

            Draw("0,2 1,2 1,1 2,1");
            // Entering 1,1 from 1,2 is accepted, but the step down to 2,1 is refused and paints
            // 2,1 in the refusal colour.
            Assert.Equal("0,0 0,1 0,2 1,2 1,1", Line());
            Assert.Equal(Theme(GameController.instance.ThemeColor.canNotActivateCurrentPart), side.color);

            Draw("1,0");
            Assert.Equal(Theme(GameController.instance.ThemeColor.partColor), side.color);
            Draw("2,0 2,1 2,2");
            Assert.True(GameController.instance.LevelComplete);
        }
    }
}
