/*
 * Tints the cells beside an UpDown or LeftRight cell to show the line can't enter them, then
 * restores their colour later. Each tinted cell is recorded in the shared static sidePart list.
 * SetNormalColorForNeighborPart recolours the recorded cells and empties the list, and
 * GameController calls it at the start of every step and removal. CheckIfWeReturnToOneSidePart
 * re-applies the tint when truncation leaves such a cell at the tail. Colours come from ThemeColor
 * indexed by GridBuilder.ThemeColorId.
 */
using System.Collections.Generic;
using Game.Scripts.GridTypes;
using UnityEngine;

namespace Game.Scripts.Core
{
    public static class OneSideHelper
    {
        private static GridPart[,] grid => GameController.instance.grid;
        private static List<GridPart> sidePart = new List<GridPart>();

        /// <summary>
        /// A LeftRight cell is crossed horizontally, so the cells above and below it are tinted.
        /// Example: in a 4-row grid (sizeY 3), a cell in row 3 tints only row 2.
        /// </summary>
        public static void ActivateLeftRightLine(GridPart currentPart)
        {
            int sizeY = grid.GetLength(0) - 1;


            if (currentPart.row >= 0 && currentPart.row != sizeY)
            {
                ChangeColorForPart(grid[currentPart.row + 1, currentPart.column]);
            }
            if (currentPart.row <= sizeY && currentPart.row != 0)
            {
                ChangeColorForPart(grid[currentPart.row - 1, currentPart.column]);
            }
        }

        /// <summary>
        /// A column at either edge tints only its single inner neighbour.
        /// </summary>
        public static void ActivateUpDownLine(GridPart currentPart)
        {
            int sizeX = grid.GetLength(1) - 1;

            if (currentPart.column >= 0 && currentPart.column != sizeX)
            {
                ChangeColorForPart(grid[currentPart.row, currentPart.column + 1]);
            }
            if (currentPart.column <= sizeX && currentPart.column != 0)
            {
                ChangeColorForPart(grid[currentPart.row, currentPart.column - 1]);
            }
        }

        private static void ChangeColorForPart(GridPart part)
        {
            // Active cells keep their colour and are not recorded, so the reset never recolours
            // them.
            if (part.isActive) return;
            part.Rectangle.color = GameController.instance.ThemeColor.canNotActivateCurrentPart[
                GridBuilder.instance.ThemeColorId];
            sidePart.Add(part);
        }

        public static void SetNormalColorForNeighborPart()
        {
            if (sidePart.Count == 0) return;
            foreach (GridPart x in sidePart)
            {
                x.Rectangle.color = GameController.instance.ThemeColor.partColor[GridBuilder.instance.ThemeColorId];
            }


            sidePart.Clear();
        }

        /// <summary>
        /// Used after a pop: an UpDown or LeftRight tail keeps its tint, and any other tail clears
        /// it.
        /// </summary>
        public static void CheckIfWeReturnToOneSidePart(GridPart part)
        {
            if (part.currentType == PartType.UpDown)
            {
                ActivateUpDownLine(part);
                return;
            }

            if (part.currentType == PartType.LeftRight)
            {
                ActivateLeftRightLine(part);
                return;
            }

            SetNormalColorForNeighborPart();
        }
    }
}
