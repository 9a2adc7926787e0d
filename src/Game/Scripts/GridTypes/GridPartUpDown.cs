/*
 * A one-way cell that can be entered only while the left mouse button is held, from a tail
 * directly above or below it. On entry it activates and tints its left and right neighbours.
 * Whenever it is active after that check, including right after activation, the base class's
 * return-by-same-way handling runs.
 */
using Game.Scripts.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Scripts.GridTypes
{
    public class GridPartUpDown : GridPart
    {
        public override void OnPointerEnter(PointerEventData eventData)
        {

            if (!Input.GetMouseButton(0)) return;

            if (!isActive &&
                GameController.instance.CheckIfNeighborLast(this)
                && GameController.instance.SameColumnForUpDown(this))
            {
                ActivatePart();

                OneSideHelper.ActivateUpDownLine(this);
            }


            if (isActive)
            {
                OnPointerEnterReturnBySameWay();
            }

        }
    }
}
