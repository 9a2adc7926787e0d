/*
 * Level-select buttons that take their level number from their own label text. LevelController
 * refreshes every button on enable, and each button then binds a click that loads its level. A
 * button is unlocked up to one level past the saved completed count and is tinted with the theme
 * colour for its block of twenty levels; locked buttons turn gray.
 */
using System.Collections.Generic;
using Game.Scripts.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
    public class LevelButtonLogic : MonoBehaviour
    {
        public int level;
        private Button button;
        [SerializeField] private Image rectangle;
        private Color gray = new Color(0.8f, 0.8f, 0.8f);

        public void ResetVisual()
        {
            // The child label must hold a plain integer, or int.Parse throws.
            level = int.Parse(GetComponentInChildren<TextMeshProUGUI>().text);
            button = GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => { Core.GridBuilder.instance.LoadLevel(level, level, false); });
            // Adding 1 lets the next unplayed level open: with 5 completed, levels 1 to 6 are
            // enabled.
            int complete = PlayerPrefs.GetInt(Constant.complete) + 1;
            // The palette index moves every twenty levels: levels 1 to 20 use entry 0 and level 21
            // uses entry 1.
            rectangle.color = Core.GameController.instance.ThemeColor.partColor[(level - 1) / 20];

            if (level > complete)
            {
                // The load listener is already attached, so turning interactable off is what stops
                // clicks on a locked level.
                button.interactable = false;
                rectangle.color = gray;
                button.onClick.RemoveListener(() => { Core.GridBuilder.instance.LoadLevel(level, 0, false); });
            }
            else
            {
                button.interactable = true;
                rectangle.color = Core.GameController.instance.ThemeColor.partColor[(level - 1) / 20];
            }
        }

        private void OnDisable()
        {
            Button button = GetComponent<Button>();
            int level = int.Parse(GetComponentInChildren<TextMeshProUGUI>().text);
            button.onClick.RemoveListener(() => { Core.GridBuilder.instance.LoadLevel(level, 0, false); });
        }
    }

    public class LevelController : MonoBehaviour
    {
        public List<LevelButtonLogic> buttons;

        /// <summary>
        /// The buttons are refreshed each time the menu is enabled, so progress saved since the
        /// last visit is reflected.
        /// </summary>
        private void OnEnable()
        {
            ResetState();
        }

        [ContextMenu("asd")]
        private void ResetState()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].ResetVisual();
            }
        }
    }
}
