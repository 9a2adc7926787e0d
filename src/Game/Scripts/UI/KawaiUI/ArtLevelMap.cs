/*
 * Sets up the map buttons from the art list each time the map is enabled, and opens the holder
 * popup when an unlocked one is clicked. Level i unlocks when saved completions reach i * 4: level
 * 0 always, level 1 at 4, level 2 at 8.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace Game.Scripts.UI.KawaiUI
{
    public class ArtLevelMap : MonoBehaviour
    {
        public ArtLevelHolder ArtLevelHolder;

        public ArtHolder[] Levels = new ArtHolder[10];

        public LevelMapButton[] MapLevels = new LevelMapButton[10];


        private void OnEnable()
        {
            SetLevelMap();
        }

        private void LevelButtonClick(int lvl)
        {
            ArtLevelHolder.SetParams(lvl, Levels[lvl]);
            ArtLevelHolder.Show();
        }

        private void SetLevelMap()
        {
            for (var i = 0; i < MapLevels.Length; i++)
            {
                // Greater than i * 4 - 1 is the same test as at least i * 4 for ints.
                if (PlayerPrefs.GetInt(Constant.complete) > (i * 4) - 1)
                {
                    // The for loop variable is shared across iterations, so each listener captures
                    // its own copy.
                    var temp = i;
                    // Listeners are cleared first so re-enabling the map does not stack click
                    // handlers.
                    MapLevels[i]._btn.onClick.RemoveAllListeners();
                    MapLevels[i]._btn.onClick.AddListener(() => LevelButtonClick(temp));
                    MapLevels[i].SetArt(Levels[i]);
                }
                else
                {
                    // Locked levels still get their art, and then the locker covers it.
                    MapLevels[i].SetArt(Levels[i]);
                    MapLevels[i].TurnOffArt();
                }
            }
        }

    }
}
