/*
 * Couples a key cell to lockPart. Activation opens the lock before the cell joins the line, and
 * OffPart closes it after the cell's own reset, so lockPart must be set by then.
 */
using Game.Scripts.Core;

namespace Game.Scripts.GridTypes
{
    /// <summary>
    /// Unlocks its lock while it is on the line.
    /// </summary>
    public class GridPartKey : GridPart
    {
        public GridPartLock lockPart;

        protected override void Start()
        {
            base.Start();

            GridBuilder.instance.FindOtherKeyPart(this);
        }

        public override void ActivatePart()
        {
            lockPart.SetLockState(false);

            base.ActivatePart();
        }

        public override void OffPart(bool removeFromPart = false)
        {
            base.OffPart(removeFromPart);

            lockPart.SetLockState(true);
        }
    }
}
