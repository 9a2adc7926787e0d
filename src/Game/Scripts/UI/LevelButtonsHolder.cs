/*
 * Holds the four buttons of one level group and gives each its numbers. Group p covers unlock
 * numbers p*4+1 onward, and the numbers to play come from the matching entries of
 * ArtHolder.LevelNumbers. Counting completed buttons also calls the Steam achievement routine once
 * all four are done.
 */
using System;
using System.Collections.Generic;
using Steam;
using UnityEngine;
namespace Game.Scripts.UI
{   
    public class LevelButtonsHolder : MonoBehaviour
    {
        public List<LevelButton> LevelButtons;

        private int _levelPart;
        
        public void SetButtonParams(int levelPart,Action click,ArtHolder ArtHolder)
        {
            _levelPart = levelPart;
            // For group 2 this gives 8, so the buttons get unlock numbers 9, 10, 11 and 12.
            int lastLvl = levelPart * 4;
            
            for (int i = 0; i < LevelButtons.Count; i++)
            {
                // ArtHolder.LevelNumbers must have at least as many entries as LevelButtons.
                LevelButtons[i].SetParams(lastLvl + 1+ i,ArtHolder.LevelNumbers[i],click);
            }
            
        }

        public int GetCompletedLevelCount()
        {
            int i = 0;
            foreach (var levelButton in LevelButtons)
            {
                if (levelButton.LevelCompleted())
                {
                    i++;
                }
            }

            // The achievement call fires on every count that finds all four completed, using the
            // one-based group number.
            if (i==4)
            {
                SteamAchievement.AddAchievements(_levelPart+1);
            }
            return i;
        }
    }
}
