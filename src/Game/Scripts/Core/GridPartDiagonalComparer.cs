/*
 * Orders grid parts by anti-diagonal, the sum of row and column, so a part at (0,2) with sum 2
 * sorts after one at (1,0) with sum 1, while parts on the same diagonal compare equal.
 */
using System.Collections.Generic;
using Game.Scripts.GridTypes;

namespace Game.Scripts.Core
{
    public class GridPartDiagonalComparer : IComparer<GridPart>
    {
        public int Compare(GridPart first, GridPart second)
        {
            if (first.row + first.column != second.row + second.column)
            {
                return first.row + first.column < second.row + second.column ? -1 : 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
