/*
 * Button for one level in a grouped level menu. SetParams stores two numbers: _lvlLock, the
 * level's number in the unlock sequence, which names its PlayerPrefs progress key, and _lvl, the
 * level actually loaded. A click plays a sound, runs the caller's callback, fades the screen to
 * dark, then starts the fade back while it shows the grid and loads the level.
 */
using System;
using Game.Scripts.Audio;
using Game.Scripts.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
   public class LevelButton : MonoBehaviour
   {
      public TextMeshProUGUI LevelNumber;
      public Button LevelBut;
      public Image CenterFill;
      public Sprite Locked;
      public Sprite Unlocked;
     
     
      private Action _click;
      private int _lvl;
      private int _lvlLock;
      public void SetParams(int levelNumberLock,int levelNumberToPlay,Action click)
      {
     
         _click = click;
         _lvl = levelNumberToPlay;
         _lvlLock = levelNumberLock;
         LockButtonSystem(_lvlLock);
         LevelBut.onClick.RemoveAllListeners();
         LevelBut.onClick.AddListener(()=>SetClickLogic());
         
      }

      public bool LevelCompleted()
      {
         // A level counts as completed only when its own key holds exactly 1.
         return PlayerPrefs.GetInt(_lvlLock.ToString()) == 1;
      }

      private void LockButtonSystem(int levelNumber)
      {
        // Unlocking depends on the previous level's key, so level 5 checks key "4".
        int levelPrefs = PlayerPrefs.GetInt((levelNumber-1).ToString());
        
         // Level 1 has no previous level and is always unlocked. Any other level stays locked
         // while the previous key is 0 or absent.
         if (levelPrefs==0&&levelNumber!=1)
         {
            CenterFill.sprite = Locked;
            LevelBut.interactable = false;
            LevelNumber.enabled = false;
            return;
         }

        
         CenterFill.sprite = Unlocked;
         LevelBut.interactable = true;
         LevelNumber.enabled = true;
      }

      public async void SetClickLogic()
      {
         AudioManager.instance.Play(Sound.LevelButtonClick);
         LevelBut.onClick.AddListener(()=>AudioManager.instance.Play(Sound.click));
         
         _click.Invoke();
         // Only the fade to dark is awaited. The fade back starts without waiting, so the grid is
         // activated and the level loaded while the screen is still clearing.
         await FadeEffect.instance.Fade(true);
         FadeEffect.instance.Fade(false);
         MenuController.instance.ActivateGrid();
         GridBuilder.instance.LoadLevel(_lvlLock,_lvl,false);
         
      }
     
   }
}
