using Game.Scripts.Core;

namespace Game.Scripts.GridTypes
{
    /// <summary>
    /// Entering a teleport jumps to its pair, which joins the line right after it.
    /// </summary>
    public class GridPartTeleport : GridPart
    {
        public GridPart teleportGridPart;

        protected override void Start()
        {
            base.Start();

            GridBuilder.instance.FindOtherTeleportPart(this);
        }

        public override void ActivatePart()
        {
            base.ActivatePart();

            if (!teleportGridPart.isActive)
            {
                teleportGridPart.ActivatePart();
            }
        }
    }
}
