/*
 * Keeps the player's drawn path over the grid of parts and decides when a level is solved.
 * GridBuilder hands over the built grid through SetGrid, which fills allActiveGridPart, and the
 * start cell is seeded into line through AddStartPos. After that, pointer events from the cells
 * call AddNextLineStep to extend the path and RemovePartLine to cut it back. A level completes
 * when line holds exactly as many entries as allActiveGridPart and ends on finishPart; progress
 * then goes to PlayerPrefs and timed effects play. OneSideHelper and SideLineHelper read grid
 * through GameController.instance, and OneSideHelper's highlight list is reset at the start of
 * each step or removal.
 */
using Core;
using Game.Scripts.GridTypes;
using Game.Scripts.UI;
using Game.Scripts.UI.KawaiUI;
using LinePath.Game.Scripts.Colors;
using MoreMountains.Feedbacks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Utilites;

namespace Game.Scripts.Core
{
    public class GameController : SingletonSelfCreator<GameController>
    {
        /// <summary>
        /// Set by the first Awake; a later instance logs an error and leaves it unchanged.
        /// </summary>
        public static GameController instance;

        /// <summary>
        /// Indexed [row, column], as built by GridBuilder.
        /// </summary>
        public GridPart[,] grid;
        /// <summary>
        /// Holds every visible cell, with TwoTimes cells listed twice, so its Count is the number
        /// of line entries a full solution needs.
        /// </summary>
        public List<GridPart> allActiveGridPart;
        /// <summary>
        /// The ordered path: line[0] is the start cell and the last entry is the head. A TwoTimes
        /// cell can appear in it twice.
        /// </summary>
        public List<GridPart> line;
        public GridPart finishPart;
        [NonSerialized]
        public GridPart mainTeleportPart;
        public MMFeedbacks _levelCompleteFeedback;
        public FinishVisualEffect FinishVisualEffect;

        public GridColor GridColor;
        public ThemeColor ThemeColor;

        /// <summary>
        /// True only while LevelCompleteVisualEffect runs, about 2.5 seconds.
        /// </summary>
        public bool LevelComplete;

        /// <summary>
        /// Hint counter: each LightCompletePass reveals four more solution steps than the last. It
        /// is reset to 1 when a level completes.
        /// </summary>
        private int _lightUsedCount = 1;

        protected override string prefabPath
        {
            get { return $"Prefabs/GameController"; }
        }

        private void Awake()
        {
            if (instance != null)
            {
                Debug.LogError("Error");
                return;
            }

            instance = this;
        }

        /// <summary>
        /// Appends to allActiveGridPart without clearing it, so GridBuilder.ClearParent must run
        /// first. Example: a 3x3 grid with one hidden cell and one TwoTimes cell gives 8 visible
        /// cells and 9 list entries.
        /// </summary>
        public void SetGrid(GridPart[,] setGrid)
        {
            // The stored grid is the caller's array, not a copy.
            grid = setGrid;

            foreach (var item in grid)
            {
                if (item.gameObject.active)
                {
                    allActiveGridPart.Add(item);
                    if (item.currentType == PartType.TwoTimes) allActiveGridPart.Add(item);
                }
            }
        }

        /// <summary>
        /// Pops cells off the tail until currentPart is the last entry, switching each popped cell
        /// off. After each pop, the new tail gets its one-way highlights re-applied, and a dot back
        /// if it is a TwoTimes cell. FindLastIndex is used because a TwoTimes cell can appear
        /// twice, and the cut goes to its latest occurrence. Example: line [S,A,B,C] with
        /// currentPart A pops C then B and leaves [S,A]. If currentPart is already the tail,
        /// nothing is removed.
        /// </summary>
        public void RemovePartLine(GridPart currentPart, bool fromHint = false)
        {
            // Clears any neighbour tint left by an UpDown or LeftRight cell before the path
            // changes.
            OneSideHelper.SetNormalColorForNeighborPart();

            int dotCount = 0;

            if (currentPart != line[line.Count - 1])
            {
                // dotCount is always 1 inside this branch, so every popped step gives a dot back
                // to a TwoTimes tail.
                dotCount++;

                var findIndex = line.FindLastIndex(item => item == currentPart);

                while (findIndex < line.Count - 1)
                {
                    if (line[line.Count - 1] == mainTeleportPart)
                    {
                        mainTeleportPart = null;
                    }

                    line[line.Count - 1].OffPart(fromHint);
                    line.RemoveAt(line.Count - 1);
                    OneSideHelper.CheckIfWeReturnToOneSidePart(line[line.Count - 1]);

                    AddDots(line[line.Count - 1], dotCount);
                }
            }

            SetActiveStartPart();
        }

        /// <summary>
        /// Restores the most recently hidden dot, but only on a TwoTimes cell and only for a
        /// positive dotCount.
        /// </summary>
        private void AddDots(GridPart currentPart, int dotCount)
        {
            if (currentPart.currentType != PartType.TwoTimes)
                return;

            if (dotCount <= 0) return;

            (currentPart as GridpartTwoTimes).EnableDot();
        }

        public void AddFinishPos(GridPart setFinishPart)
        {
            finishPart = setFinishPart;
        }

        public void AddStartPos(GridPart startPart)
        {
            line.Add(startPart);
        }

        /// <summary>
        /// sideLineNumber picks the sweep direction; values outside 0 to 3 start no sweep.
        /// </summary>
        public void ActivateSideLine(GridPartSideLine currentPart)
        {
            switch (currentPart.sideLineNumber)
            {
                case 0:
                    SideLineHelper.SideLineFromUpToDown(currentPart);
                    break;

                case 1:

                    SideLineHelper.SideLineFromLeftToRight(currentPart);
                    break;

                case 2:

                    SideLineHelper.SideLineFromDownToUp(currentPart);
                    break;
                case 3:

                    SideLineHelper.SideLineFromRightToLeft(currentPart);
                    break;

            }
        }

        /// <summary>
        /// Requires a non-empty line, so AddStartPos must run first. CheckNeighbor compares against
        /// the old tail, so it has to run before the Add; the rotation, the dot and the completion
        /// check need the new tail in place. Re-entering the current tail is ignored.
        /// </summary>
        public void AddNextLineStep(GridPart nextPart)
        {

            OneSideHelper.SetNormalColorForNeighborPart();

            if (nextPart == line[line.Count - 1]) return;

            if (mainTeleportPart == null || nextPart.currentType != PartType.Teleport)
                CheckNeighbor(nextPart);

            if (mainTeleportPart == null && nextPart.currentType == PartType.Teleport) mainTeleportPart = nextPart;

            line.Add(nextPart);

            SetCorrectLineImage();

            // Hides the dot of the previous TwoTimes cell on the side facing the new tail, because
            // ActivateDot reads the tail's coordinates.
            if (line[line.Count - 2].currentType == PartType.TwoTimes)
                (line[line.Count - 2] as GridpartTwoTimes).ActivateDot(true);

            SetActiveStartPart();

            CheckCompleteLogic();
        }

        /// <summary>
        /// The start cell is lit when the path first leaves it (two entries) and switched off when
        /// the path shrinks back to it. Other lengths change nothing.
        /// </summary>
        private void SetActiveStartPart()
        {
            if (line.Count == 2)
            {
                line[0].ActivatePart();
            }

            if (line.Count == 1)
            {
                line[0].OffPart();
            }
        }

        /// <summary>
        /// Example: previous (2,1) and new tail (3,1) has a higher row, so the tail gets
        /// Rotate.Down. For an adjacent step exactly one branch applies. A teleport jump can differ
        /// in both row and column, and then the column rotation is applied second.
        /// </summary>
        private void SetCorrectLineImage()
        {
            if (line.Count < 2) return;

            // The new tail's segment is rotated to point back toward the cell before it.
            var lastPart = line[line.Count - 1];
            var previousPart = line[line.Count - 2];

            if (lastPart.row > previousPart.row)
            {

                lastPart.RotateLineImage(Rotate.Down);
            }
            else if (lastPart.row < previousPart.row)
            {
                lastPart.RotateLineImage(Rotate.Up);
            }

            if (lastPart.column > previousPart.column)
            {
                lastPart.RotateLineImage(Rotate.Left);

            }
            else if (lastPart.column < previousPart.column)
            {
                lastPart.RotateLineImage(Rotate.Right);
            }
        }

        /// <summary>
        /// UpDown cells use this to require entry from the tail's column.
        /// </summary>
        public bool SameColumnForUpDown(GridPart currentPart)
        {
            return currentPart.column == line[line.Count - 1].column;
        }

        /// <summary>
        /// LeftRight cells use this to require entry from the tail's row.
        /// </summary>
        public bool SameRowForLeftRight(GridPart currentPart)
        {
            return currentPart.row == line[line.Count - 1].row;
        }

        /// <summary>
        /// Shows the line image on nextPart only when it is directly next to the tail in the same
        /// row or column. A non-adjacent step is still added to line by the caller, but it shows no
        /// segment.
        /// </summary>
        private void CheckNeighbor(GridPart nextPart)
        {
            var lastPart = line[line.Count - 1];

            if (nextPart.row == lastPart.row &&
                (nextPart.column == lastPart.column - 1 || nextPart.column == lastPart.column + 1))
            {
                nextPart.EnableLine();
            }
            else if (nextPart.column == lastPart.column &&
                     (nextPart.row == lastPart.row - 1 || nextPart.row == lastPart.row + 1))
            {
                nextPart.EnableLine();
            }
        }

        /// <summary>
        /// Example: tail (2,2) with next (2,3) gives true; with next (3,3) it gives false, since
        /// diagonals are not neighbours.
        /// </summary>
        public bool CheckIfNeighborLast(GridPart nextPart)
        {
            if (line[line.Count - 1].row == nextPart.row &&
                (line[line.Count - 1].column == nextPart.column + 1 ||
                 line[line.Count - 1].column == nextPart.column - 1))
            {
                return true;
            }

            if (line[line.Count - 1].column == nextPart.column &&
                (line[line.Count - 1].row == nextPart.row + 1 ||
                 line[line.Count - 1].row == nextPart.row - 1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hint: first clears the drawn path back to the start cell, then walks the saved solution,
        /// given as parallel row and column arrays, for _lightUsedCount*4 steps (4 on the first
        /// hint, 8 on the second). Cells that are already active, or that were lit by a side line
        /// without their first TwoTimes visit, are skipped. The loop stops early at the end of the
        /// arrays.
        /// </summary>
        public void LightCompletePass(int[] row, int[] column)
        {
            RemovePartLine(line[0], true);


            var lightMissCounter = 0;

            // lightMissCounter is always 0 at this point, so stepCount depends only on
            // _lightUsedCount.
            var stepCount = _lightUsedCount * 4 + lightMissCounter;


            for (int i = 0; i < stepCount; i++)
            {
                if (i >= row.Length)
                {
                    break;
                }

                if (grid[row[i], column[i]].activateBySideLine &&
                    !grid[row[i], column[i]].twoTimesActivate)
                {
                    lightMissCounter++;
                    continue;
                }


                if ((grid[row[i], column[i]].activateBySideLine &&
                     !grid[row[i], column[i]].twoTimesActivate) ||
                    grid[row[i], column[i]].isActive)
                {
                    continue;
                }

                // && binds tighter than ||, so this reads: the next solution cell exists and is
                // inactive, or i is the last entry.
                if (i + 1 < row.Length && grid[row[i + 1], column[i + 1]].isActive == false || i + 1 == row.Length)
                    grid[row[i], column[i]].ActivatePart();
            }

            _lightUsedCount++;
        }

        /// <summary>
        /// Returns the current tail's coordinates, which GridpartTwoTimes uses to pick the dot
        /// facing it.
        /// </summary>
        public void ReturnPreviousLineRowAndColumn(out int row, out int column, bool pair)
        {
            column = line[line.Count - 1].column;
            row = line[line.Count - 1].row;
        }

        /// <summary>
        /// Example: 8 visible cells with one TwoTimes cell need 9 entries; reaching finishPart
        /// earlier does nothing. The hint counter is reset before the ads event, the effects and
        /// the save.
        /// </summary>
        private void CheckCompleteLogic()
        {
            if (allActiveGridPart.Count != line.Count)
                return;

            if (line[line.Count - 1] != finishPart)
                return;

            _lightUsedCount = 1;

            EventsController.Broadcast(EventsType.CheckShowAdsLogic);

            LevelCompleteVisual.instance.LevelCompleteVisualEffect();

            // The returned Task is not awaited, so this call returns at its first delay and the
            // save below runs at once while the effect continues.
            LevelCompleteVisualEffect();

            SaveLevelAsCompleted();
        }

        /// <summary>
        /// Marks this level's key as 1 and raises the highest completed level. GetInt returns 0
        /// when the key is missing. Example: stored 3, completing 5 stores 5; completing 2 later
        /// leaves 5.
        /// </summary>
        private void SaveLevelAsCompleted()
        {
            PlayerPrefs.SetInt(GridBuilder.instance.currentLevelToSave.ToString(), 1);

            if (GridBuilder.instance.currentLevelToSave > PlayerPrefs.GetInt(Constant.complete))
            {
                PlayerPrefs.SetInt(Constant.complete, GridBuilder.instance.currentLevelToSave);
            }


        }

        /// <summary>
        /// True when exactly one entry is still missing, so the finish cell would be the last one.
        /// </summary>
        public bool FinishPartCanBeActivated()
        {
            return allActiveGridPart.Count == line.Count + 1;
        }



        /// <summary>
        /// Timeline: the flag is set and the feedback plays, then after 2 s the fade and finish
        /// effect start, and after another 0.5 s the flag is cleared.
        /// </summary>
        private async Task LevelCompleteVisualEffect()
        {
            LevelComplete = true;

            _levelCompleteFeedback.PlayFeedbacks();

            await Task.Delay(TimeSpan.FromSeconds(2));

            FadeEffect.instance.LevelFinishFade(true);
            FinishVisualEffect.VisualEffect();

            await Task.Delay(TimeSpan.FromSeconds(.5));

            LevelComplete = false;
        }
    }
}
