/*
 * Makes a side-line cell, once the base activation has appended it, hand itself to
 * GameController.ActivateSideLine.
 */
using Game.Scripts.Core;

namespace Game.Scripts.GridTypes
{
    public class GridPartSideLine : GridPart
    {
        public override void ActivatePart()
        {
            base.ActivatePart();

            GameController.instance.ActivateSideLine(this);
        }
    }
}
