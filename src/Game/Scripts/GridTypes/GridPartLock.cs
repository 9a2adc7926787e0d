using Game.Scripts.Core;
using UnityEngine.EventSystems;

namespace Game.Scripts.GridTypes
{
    /// <summary>
    /// Locked until its key is on the line; a locked lock can't be entered.
    /// </summary>
    public class GridPartLock : GridPart
    {
        public bool lockState = true;

        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (lockState) return;

            base.OnPointerEnter(eventData);
        }

        public void SetLockState(bool state)
        {
            lockState = state;
            typeImage.sprite = state ? GameController.instance.GridColor.lockImage : GameController.instance.GridColor.unLockImage;
        }
    }
}
