/*
 * Button that opens a level's art. SetParams attaches the caller's action only when the button is
 * unlocked, then sets its interactable state and sprite together. A locked button shows the Locked
 * sprite and cannot be clicked.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
    public class ShowArtLevelButton : MonoBehaviour
    {
        public Button ShowArtButton;
        public Image CenterFill;
        public Sprite Locked;
        public Sprite Unlocked;
        
        private Action _click;
        public void SetParams(bool isInteractable,Action click)
        {
            _click = click;
            if (isInteractable)
            {
                // A locked button never receives the action, so it does nothing even if made
                // interactable later.
                ShowArtButton.onClick.AddListener(_click.Invoke);
            }
            LockButtonSystem(isInteractable);
        }

        private void LockButtonSystem(bool isInteractable)
        {
          
            ShowArtButton.interactable = isInteractable;
            if (isInteractable)
            {
                CenterFill.sprite = Unlocked;
                return;
            }
            CenterFill.sprite = Locked;
        }
        
    }
}
