/*
 * Chooses the background sprite from the level number, switching to the next sprite in back every
 * twenty levels.
 */
using Game.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
    public class BackgroundUI : MonoBehaviour
    {
        public Sprite[] back;
        public Image backgroundImage;

        public void SetBackground(int level)
        {
            if (level - 1 == 0)
            {
                backgroundImage.sprite = back[0];
            }
            else
            {
                // Integer division groups levels into blocks of twenty: level 20 gives 19/20 = 0,
                // level 21 gives 20/20 = 1, and level 41 gives 2.
                backgroundImage.sprite = back[((level - 1) / 20)];
            }
        }
        
    }
}
