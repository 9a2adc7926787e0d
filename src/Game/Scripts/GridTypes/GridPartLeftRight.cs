using Game.Scripts.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Scripts.GridTypes
{
    /// <summary>
    /// Cell that can only be entered from a cell in the same row as the line tail.
    /// </summary>
    public class GridPartLeftRight : GridPart
    {
        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (!Input.GetMouseButton(0)) return;

            if (!isActive &&
                GameController.instance.CheckIfNeighborLast(this)
                && GameController.instance.SameRowForLeftRight(this))
            {
                ActivatePart();

                OneSideHelper.ActivateLeftRightLine(this);
            }

            if (isActive)
            {
                OnPointerEnterReturnBySameWay();
            }
        }
    }
}
