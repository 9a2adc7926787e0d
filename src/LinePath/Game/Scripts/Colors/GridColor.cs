/*
 * Asset bundling one sprite per grid cell look: empty, start, finish, teleport, side-line
 * activation with four direction sprites, two-times, lock, unlock, key, left-right and up-down.
 */
using UnityEngine;

namespace LinePath.Game.Scripts.Colors
{
    [CreateAssetMenu(fileName = "GridColor", menuName = "GridColor")]
    public class GridColor : ScriptableObject
    {
        public Sprite emptyImage;
        public Sprite startImage;
        public Sprite finishImage;

        public Sprite teleportImage;

        public Sprite activateBySideLineImage;
        public Sprite sideLineDown;
        public Sprite sideLineRight;
        public Sprite sideLineUp;
        public Sprite sideLineLeft;

        public Sprite twoTimesImage;
        
        public Sprite lockImage;
        public Sprite unLockImage;
        public Sprite keyImage;
        
        public Sprite LeftRightImage;
        public Sprite UpDownImage;
    }
}
