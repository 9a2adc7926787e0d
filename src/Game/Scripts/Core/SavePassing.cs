/*
 * Holds a solution path as parallel row and column arrays that JsonUtility writes and reads.
 */
using UnityEngine;

namespace Game.Scripts.Core
{
    public class SavePassing
    {
        public int[] row;
        public int[] column;

        public void SetPart(int[] setRow, int[] setColumn)
        {
            row = setRow;
            column = setColumn;
        }
    }
}
