/*
 * One dot in the art gallery's bottom row. Initialize locks or unlocks it from the saved
 * completed-level count, and only an unlocked dot gets a click listener that reports its index.
 * ArtGallery swaps its look between the plain and enlarged current styles as the selection moves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.KawaiUI
{
    public class ArtGalleryDownButtons : MonoBehaviour
    {
        public Sprite LockIcon;
        public Sprite Ellipse;
        public Sprite CurrentImage;
        public Image Img;
        public Button Btn;
        public bool IsOpened;


        public void Initialize(int lvl,Action<int> action)
        {
            // Button lvl needs (lvl+1)*4 completed levels: index 0 needs 4 and index 2 needs 12.
            // An absent key reads as 0, which leaves every button locked.
            if (PlayerPrefs.GetInt(Constant.complete) < (lvl+1) * 4)
            {
                Img.sprite = LockIcon;
                IsOpened = false;
                return;
            }
            // Clearing first keeps repeated Initialize calls from stacking listeners, and the
            // lambda captures this button's index.
            Btn.onClick.RemoveAllListeners();
            Btn.onClick.AddListener(()=>action.Invoke(lvl));
            Img.sprite = Ellipse;
            IsOpened = true;
        }
        
        
        public void SetDefaultVisualStile()
        {
            Img.sprite = Ellipse;
            Img.transform.localScale = Vector3.one;
        }

        public void SetCurrentVisualStile()
        {
            Img.sprite = CurrentImage;
            Img.transform.localScale = Vector3.one * 1.4f;
        }

        private void Start()
        {
        }
    }
}
