/*
 * Lists the kinds of grid part; Casual is zero and so the default.
 */
namespace Game.Scripts.GridTypes
{
    public enum PartType
    {
        Casual,
        Teleport,
        TwoTimes,
        SideLine,
        LockPart,
        KeyPart,
        UpDown,
        LeftRight
    }
}
