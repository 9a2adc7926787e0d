using Game.Scripts.GridTypes;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Scripts.Core
{
    /// <summary>
    /// Fills in runs of UpDown/LeftRight cells and greys out their side neighbours.
    /// </summary>
    public static class OneSideHelper
    {
        public static void ActivateUpDownLine(GridPart currentPart)
        {
            // The run is measured from the line tail to currentPart. A positive value means
            // currentPart is in a higher row.
            var lengthToForward = currentPart.row - GameController.instance.line[GameController.instance.line.Count - 1].row;

            if (lengthToForward > 0)
            {
                for (int i = 1; i <= lengthToForward; i++)
                {
                    var part = GridBuilder.instance.grid[currentPart.row - i, currentPart.column] as GridPartUpDown;
                    // Side neighbours at column ± 1 are read without bounds checks, so a run
                    // touching the grid edge would index outside the array.
                    var leftPart = GridBuilder.instance.grid[currentPart.row - i, currentPart.column - 1] as GridPartUpDown;
                    var rightPart = GridBuilder.instance.grid[currentPart.row - i, currentPart.column + 1] as GridPartUpDown;


                    part.ActivatePart();

                    SetNeighborPart(leftPart, rightPart);
                }

            }
            else
            {
                for (int i = 1; i >= lengthToForward; i--)
                {
                    var part = GridBuilder.instance.grid[currentPart.row - i, currentPart.column] as GridPartUpDown;
                    var leftPart = GridBuilder.instance.grid[currentPart.row - i, currentPart.column - 1] as GridPartUpDown;
                    var rightPart = GridBuilder.instance.grid[currentPart.row - i, currentPart.column + 1] as GridPartUpDown;


                    part.ActivatePart();

                    SetNeighborPart(leftPart, rightPart);
                }
            }
        }

        public static void ActivateLeftRightLine(GridPart currentPart)
        {
            var lengthToForward = currentPart.column - GameController.instance.line[GameController.instance.line.Count - 1].column;

            if (lengthToForward > 0)
            {
                // Starts at i = 0, so currentPart itself is also activated, unlike the UpDown
                // loop, which starts at 1.
                for (int i = 0; i <= lengthToForward; i++)
                {
                    var part = GridBuilder.instance.grid[currentPart.row, currentPart.column - i] as GridPartLeftRight;
                    var leftPart = GridBuilder.instance.grid[currentPart.row - 1, currentPart.column - i] as GridPartLeftRight;
                    var rightPart = GridBuilder.instance.grid[currentPart.row + 1, currentPart.column - i] as GridPartLeftRight;
                    part.ActivatePart();

                    SetNeighborPart(leftPart, rightPart);
                }

            }
            else
            {
                for (int i = 0; i >= lengthToForward; i--)
                {
                    var part = GridBuilder.instance.grid[currentPart.row, currentPart.column - i] as GridPartLeftRight;
                    var leftPart = GridBuilder.instance.grid[currentPart.row - 1, currentPart.column - i] as GridPartLeftRight;
                    var rightPart = GridBuilder.instance.grid[currentPart.row + 1, currentPart.column - i] as GridPartLeftRight;
                    part.ActivatePart();


                    SetNeighborPart(leftPart, rightPart);
                }
            }
        }

        public static void CheckIfWeReturnToOneSidePart(GridPart currentPart)
        {
            if (currentPart.oneSideForAC == null)
                return;

            ActivateLeftRightLine(currentPart.oneSideForAC as GridPart);
        }

        private static void SetNeighborPart(GridPartLeftRight leftPart, GridPartLeftRight rightPart)
        {
            if (leftPart != null)
                SetColorAndDisable(leftPart.neighborPartList, true, new Color32(172, 172, 172, 255), true);
            if (rightPart != null)
                SetColorAndDisable(rightPart.neighborPartList, true, new Color32(172, 172, 172, 255), true);
        }

        private static void SetNeighborPart(GridPartUpDown leftPart, GridPartUpDown rightPart)
        {
            if (leftPart != null)
                SetColorAndDisable(leftPart.neighborPartList, true, new Color32(172, 172, 172, 255), true);
            if (rightPart != null)
                SetColorAndDisable(rightPart.neighborPartList, true, new Color32(172, 172, 172, 255), true);
        }

        public static void SetNormalColorForNeighborPart()
        {
            foreach (var item in GridBuilder.instance.grid)
            {
                var currentPart = item as GridPartLeftRight;

                if (currentPart == null)
                {
                    continue;
                }

                if (currentPart.activationWithoutColor)
                {
                    SetColorAndDisable(currentPart.neighborPartList, false, new Color32(128, 128, 128, 255),
                        false);
                    // The flag is cleared so the colour is restored only once per marking.
                    currentPart.activationWithoutColor = false;
                }
            }

            foreach (var item in GridBuilder.instance.grid)
            {
                var currentPart = item as GridPartUpDown;

                if (currentPart == null)
                {
                    continue;
                }

                if (currentPart.activationWithoutColor)
                {
                    SetColorAndDisable(currentPart.neighborPartList, false, new Color32(128, 128, 128, 255),
                        false);
                    currentPart.activationWithoutColor = false;
                }
            }
        }

        /// <summary>
        /// Recolours only when the line tail passes ChekOneSideNeigbor. setDisable and tag are not
        /// read.
        /// </summary>
        private static void SetColorAndDisable(List<GridPart> partList, bool setDisable, Color setColor, bool tag)
        {
            var pos = GameController.instance.line.Count;

            var neigbor = GameController.instance.line[pos - 1];

            if (ChekOneSideNeigbor(neigbor))
            {
                foreach (var item in partList)
                {
                    if (item == null) continue;

                    item.GetComponent<GridPart>().GetComponent<UnityEngine.UI.Image>().color = setColor;
                }
            }
        }

        /// <summary>
        /// Decides from the tail's side-line direction (0 to 3) and endPos. Other directions return
        /// false.
        /// </summary>
        public static bool ChekOneSideNeigbor(GridPart neigbor)
        {
            switch (neigbor.sideLineNumber)
            {
                case 0:
                    if (neigbor.endPos < 5)
                        return true;
                    break;

                case 1:
                    if (neigbor.endPos == 2)
                        return true;
                    break;

                case 2:
                    if (neigbor.endPos == 4)
                        return true;
                    break;

                case 3:
                    if (neigbor.endPos == 1)
                        return true;
                    break;
            }

            return false;
        }


    }
}
