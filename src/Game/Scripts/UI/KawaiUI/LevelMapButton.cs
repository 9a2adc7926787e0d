/*
 * Shows one level on the map: the sprite placed with map-specific position, size and rotation, a
 * name caption and a locker image. SetArt always hides the locker, so a locked level needs
 * TurnOffArt after it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.KawaiUI
{
    public class LevelMapButton : MonoBehaviour
    {
        public Image Art;
        public RectTransform ArtRect;
        public Button _btn;
        public TextMeshProUGUI NameStory;
        public Image Locker;

        private void Awake()
        {
            // Fetched in Awake, replacing any value set in the Inspector.
            _btn = GetComponent<Button>();
        }

        public void SetArt(ArtHolder artHolder)
        {
            NameStory.text = artHolder.Name + "`s unholy story";
            Art.sprite = artHolder.Art;
            ArtRect.anchoredPosition = artHolder.PositionMap;
            ArtRect.sizeDelta = artHolder.WeightHeightMap;
            ArtRect.eulerAngles = new Vector3(0, 0, artHolder.ZRotationMap);
            Locker.enabled = false;
        }

        public void TurnOffArt()
        {
            Locker.enabled = true;
        }

        public void SetButtonClick(Action click)
        {
            // Listeners add up: each call adds one more handler.
            _btn.onClick.AddListener(() => click.Invoke());
        }
    }
}
