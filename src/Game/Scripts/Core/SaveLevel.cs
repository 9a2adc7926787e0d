/*
 * Flattens a two-dimensional grid of parts into parallel arrays, where one index across every
 * array describes one part. SetAllPart sizes all arrays to the grid's total cell count and fills
 * them in a single pass, recording each part's row, column, type, start and end flags, GameObject
 * activity and side line number.
 */
using Game.Scripts.GridTypes;
using UnityEngine;

namespace Game.Scripts.Core
{
    public class SaveLevel
    {
        public int[] allRow;
        public int[] allColumn;
        public PartType[] allState;
        public bool[] startPos;
        public bool[] endPos;
        public bool[] isActive;
        public int[] sideLineNumber;
        public void SetAllPart(GridPart[,] grid)
        {
            // grid.Length counts every cell across both dimensions, so a 3 by 4 grid gives arrays
            // of 12.
            allRow = new int[grid.Length];
            allColumn = new int[grid.Length];
            allState = new PartType[grid.Length];
            startPos = new bool[grid.Length];
            endPos = new bool[grid.Length];
            isActive = new bool[grid.Length];
            sideLineNumber = new int[grid.Length];

            int flatIndex = 0;
            // foreach walks a multidimensional array in row-major order, so for a 3 by 4 grid the
            // cell [1,2] lands at flatIndex 1*4+2 = 6.
            foreach (GridPart item in grid)
            {
                allRow[flatIndex] = item.row;
                allColumn[flatIndex] = item.column;
                allState[flatIndex] = item.currentType;
                startPos[flatIndex] = item.startPos;
                endPos[flatIndex] = item.endPos;
                // This stores whether the part's own GameObject is active, not the grid cell's
                // visibility in any other sense.
                isActive[flatIndex] = item.gameObject.active;
                sideLineNumber[flatIndex] = item.sideLineNumber;
                flatIndex++;
            }
        }
    }
}
