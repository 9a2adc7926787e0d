using Game.Scripts.GridTypes;
using UnityEngine;

namespace Game.Scripts.Core
{
    /// <summary>
    /// Links each SideLine cell in a run to its neighbours on both sides. Neighbours of other types
    /// become null after the cast.
    /// </summary>
    public static class SideLineHelper
    {
        public static void SideLineFromUpToDown(GridPartSideLine currentPart)
        {
            var upperBound = GridBuilder.instance.grid.GetUpperBound(0);

            // The run covers the top endPos + 1 rows. For example, with upper bound 5 and endPos
            // 2, it covers rows 3 to 5.
            for (var i = upperBound - currentPart.endPos; i <= upperBound; i++)
            {
                var currentGridPart = GridBuilder.instance.grid[i, currentPart.column] as GridPartSideLine;

                if (currentPart.column != 0)
                {
                    var leftLine = GridBuilder.instance.grid[i, currentPart.column - 1] as GridPartSideLine;
                    currentGridPart.grifPartOnLeft = leftLine;
                    leftLine.grifPartOnRight = currentGridPart;
                }

                if (currentPart.column != GridBuilder.instance.grid.GetUpperBound(1))
                {
                    var rightLine = GridBuilder.instance.grid[i, currentPart.column + 1] as GridPartSideLine;
                    currentGridPart.grifPartOnRight = rightLine;
                    rightLine.grifPartOnLeft = currentGridPart;
                }
            }
        }

        public static void SideLineFromLeftToRight(GridPartSideLine currentPart)
        {
            // The run covers columns 0 to endPos. For this horizontal run, "left" means the row
            // below and "right" the row above.
            for (var i = 0; i <= currentPart.endPos; i++)
            {
                var currentGridPart = GridBuilder.instance.grid[currentPart.row, i] as GridPartSideLine;

                if (currentPart.row != 0)
                {
                    var lowerLine = GridBuilder.instance.grid[currentPart.row - 1, i] as GridPartSideLine;
                    currentGridPart.grifPartOnLeft = lowerLine;
                    lowerLine.grifPartOnRight = currentGridPart;
                }

                if (currentPart.row != GridBuilder.instance.grid.GetUpperBound(0))
                {
                    var upperLine = GridBuilder.instance.grid[currentPart.row + 1, i] as GridPartSideLine;
                    currentGridPart.grifPartOnRight = upperLine;
                    upperLine.grifPartOnLeft = currentGridPart;
                }
            }
        }

        public static void SideLineFromDownToUp(GridPartSideLine currentPart)
        {
            for (var i = 0; i <= currentPart.endPos; i++)
            {
                var currentGridPart = GridBuilder.instance.grid[i, currentPart.column] as GridPartSideLine;


                if (currentPart.column != 0)
                {
                    var leftLine = GridBuilder.instance.grid[i, currentPart.column - 1] as GridPartSideLine;
                    currentGridPart.grifPartOnLeft = leftLine;
                    leftLine.grifPartOnRight = currentGridPart;
                }

                if (currentPart.column != GridBuilder.instance.grid.GetUpperBound(1))
                {
                    var rightLine = GridBuilder.instance.grid[i, currentPart.column + 1] as GridPartSideLine;
                    currentGridPart.grifPartOnRight = rightLine;
                    rightLine.grifPartOnLeft = currentGridPart;
                }
            }
        }

        public static void SideLineFromRightToLeft(GridPartSideLine currentPart)
        {
            var arrayUpperBound = GridBuilder.instance.grid.GetUpperBound(1);

            // The run covers the last endPos + 1 columns of currentPart's row.
            for (var i = arrayUpperBound - currentPart.endPos; i <= arrayUpperBound; i++)
            {
                var currentGridPart = GridBuilder.instance.grid[currentPart.row, i] as GridPartSideLine;


                if (currentPart.row != 0)
                {
                    var leftLine = GridBuilder.instance.grid[currentPart.row - 1, i] as GridPartSideLine;
                    currentGridPart.grifPartOnLeft = leftLine;
                    leftLine.grifPartOnRight = currentGridPart;
                }

                if (currentPart.row != GridBuilder.instance.grid.GetUpperBound(0))
                {
                    var rightLine = GridBuilder.instance.grid[currentPart.row + 1, i] as GridPartSideLine;
                    currentGridPart.grifPartOnRight = rightLine;
                    rightLine.grifPartOnLeft = currentGridPart;
                }
            }
        }
    }
}
