/*
 * Sweeps outward from a SideLine cell in one of four directions, lighting cells one by one with a
 * 25 ms pause between them until a blocking cell is reached. Each method is async void, so
 * ActivateSideLine returns at once while the sweep continues over later frames. A cell blocks if
 * it is active, hidden, a one-way cell crossing the sweep, a locked Lock, or a side line on the
 * same axis, or if the cell just behind it is a Teleport or SideLine other than the starting one.
 * When the sweep ends, the last lit cell, if it is a GridPartCasual, has DeactivateSideLine
 * called.
 */
using System.Threading.Tasks;
using Game.Scripts.GridTypes;
using UnityEngine;
using Object = System.Object;

namespace Game.Scripts.Core
{
    public static class SideLineHelper
    {
        /// <summary>
        /// Milliseconds passed to Task.Delay.
        /// </summary>
        private static int waitTimeBeforeActivate = 25;
        private static GridPart[,] grid => GameController.instance.grid;

        /// <summary>
        /// Counts down and skips every row at or above currentPart.row. Example: a side line at row
        /// 3 visits rows 2, 1 and 0, stopping at the first blocked one.
        /// </summary>
        public static async void SideLineFromUpToDown(GridPartSideLine currentPart)
        {
            GridPartCasual LastPart = null;

            for (int i = grid.GetLength(0); i >= 0; i--)
            {
                if (i >= currentPart.row) continue;
                // The cell behind i is checked as well; on the first step that cell is currentPart
                // itself, which never blocks.
                if (CheckIfCantActivateBySideLine(i, currentPart.column, false) ||
                    CheckIfNotTeleportAndNotSideLine(currentPart, i + 1, currentPart.column)) break;
                await Task.Delay(waitTimeBeforeActivate);
                // The as cast gives null for cells of other types, so LastPart ends up null when
                // the final lit cell is not a GridPartCasual.
                LastPart = grid[i, currentPart.column] as GridPartCasual;
                grid[i, currentPart.column].ActivateBySideLine();
            }

            if (LastPart != null)
            {
                LastPart.DeactivateSideLine();
            }
        }
        
        /// <summary>
        /// Visits the columns right of currentPart in increasing order. The true argument makes
        /// UpDown cells block this horizontal sweep.
        /// </summary>
        public static async void SideLineFromLeftToRight(GridPartSideLine currentPart)
        {
            GridPartCasual LastPart = null;

            for (int i = 0; i < grid.GetLength(1); i++)
            {
                if (i <= currentPart.column) continue;
                if (CheckIfCantActivateBySideLine(currentPart.row, i, true) ||
                    CheckIfNotTeleportAndNotSideLine(currentPart, currentPart.row, i - 1)) break;
                await Task.Delay(waitTimeBeforeActivate);
                LastPart = grid[currentPart.row, i] as GridPartCasual;
                grid[currentPart.row, i].ActivateBySideLine();
            }

            if (LastPart != null)
            {
                LastPart.DeactivateSideLine();
            }
        }

        /// <summary>
        /// Visits the rows above currentPart.row in increasing order, with LeftRight cells
        /// blocking.
        /// </summary>
        public static async void SideLineFromDownToUp(GridPartSideLine currentPart)
        {
            GridPartCasual LastPart = null;

            for (int i = 0; i < grid.GetLength(0); i++)
            {
                if (i <= currentPart.row) continue;
                if (CheckIfCantActivateBySideLine(i, currentPart.column, false) ||
                    CheckIfNotTeleportAndNotSideLine(currentPart, i - 1, currentPart.column)) break;
                await Task.Delay(waitTimeBeforeActivate);
                LastPart = grid[i, currentPart.column] as GridPartCasual;
                grid[i, currentPart.column].ActivateBySideLine();
            }

            if (LastPart != null)
            {
                LastPart.DeactivateSideLine();
            }
        }

        /// <summary>
        /// Visits the columns left of currentPart in decreasing order.
        /// </summary>
        public static async void SideLineFromRightToLeft(GridPartSideLine currentPart)
        {
            GridPartCasual LastPart = null;

            for (int i = grid.GetLength(1); i >= 0; i--)
            {
                if (i >= currentPart.column) continue;
                if (CheckIfCantActivateBySideLine(currentPart.row, i, true) ||
                    CheckIfNotTeleportAndNotSideLine(currentPart, currentPart.row, i + 1)) break;
                await Task.Delay(waitTimeBeforeActivate);
                LastPart = grid[currentPart.row, i] as GridPartCasual;
                grid[currentPart.row, i].ActivateBySideLine();
            }

            if (LastPart != null)
            {
                LastPart.DeactivateSideLine();
            }
        }

        private static bool CheckIfNotTeleportAndNotSideLine(GridPart currentPart, int row, int column)
        {
            if (grid[row, column] == currentPart) return false;
            var state = grid[row, column].currentType;
            return state == PartType.Teleport || state == PartType.SideLine;
        }

        /// <summary>
        /// upDown is true for horizontal sweeps, where UpDown cells block; vertical sweeps are
        /// blocked by LeftRight cells instead.
        /// </summary>
        private static bool CheckIfCantActivateBySideLine(int row, int column, bool upDown)
        {
            var partState = upDown ? PartType.UpDown : PartType.LeftRight;
            return grid[row, column].isActive || !grid[row, column].gameObject.active ||
                   grid[row, column].currentType == partState
                   || CheckIfLockedPart(grid[row, column])
                   || CheckIfOppositeSideLine(row, column, upDown);
        }

        private static bool CheckIfLockedPart(GridPart currentPart)
        {
            if (grid[currentPart.row, currentPart.column].currentType != PartType.LockPart) return false;
            // A lock blocks only while lockState is true.
            return (grid[currentPart.row, currentPart.column] as GridPartLock).lockState;
        }

        /// <summary>
        /// A horizontal sweep stops at side lines numbered 1 or 3, which sweep horizontally, and a
        /// vertical sweep stops at those numbered 0 or 2; side lines on the other axis are lit.
        /// </summary>
        private static bool CheckIfOppositeSideLine(int row, int column, bool upDown)
        {
            if (grid[row, column].currentType != PartType.SideLine) return false;
            if (upDown)
            {
                if (grid[row, column].sideLineNumber == 1 || grid[row, column].sideLineNumber == 3)
                {
                    return true;
                }
            }

            if (!upDown)
            {
                if (grid[row, column].sideLineNumber == 2 || grid[row, column].sideLineNumber == 0)
                {
                    return true;
                }
            }


            return false;
        }
    }
}
