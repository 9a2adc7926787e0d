/*
 * Four facings whose integer values step by 90, from Up at 0 to Right at 270.
 */
namespace Game.Scripts.GridTypes
{
    public enum Rotate
    {
        Up = 0,
        Left = 90,
        Down = 180,
        Right = 270
    }
}
