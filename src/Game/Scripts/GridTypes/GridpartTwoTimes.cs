/*
 * A cell the line has to cross twice. Its four dots each stand for one side: 0 lower row, 1 higher
 * column, 2 higher row, 3 lower column. The line hides the dot on each side it uses, and
 * _dotsActivateOrder records them so EnableDot restores the latest one first during truncation.
 * The first visit sets twoTimesActivate and the second sets isActive. On the second visit the line
 * image is cloned as child index 4 so both segments show. OffPart undoes one visit, fully
 * resetting the cell when only one remains.
 */
using Game.Scripts.Audio;
using Game.Scripts.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utilites;

namespace Game.Scripts.GridTypes
{
    public class GridpartTwoTimes : GridPart
    {
        public Image[] dots = new Image[4];
        public List<int> _dotsActivateOrder = new List<int>();
        private GameObject secondLine;

        protected override void Start()
        {
            base.Start();

            foreach (var c in dots)
            {
                c.color = GameController.instance.ThemeColor.typeColor[GridBuilder.instance.ThemeColorId];
            }
        }

        /// <summary>
        /// Ignores re-entry straight from the cell that follows this one in the path. ActivateDot
        /// runs before AddNextLineStep, while the previous cell is still the tail. Example:
        /// entering (2,2) from (2,1) hides dot 3.
        /// </summary>
        public override void ActivatePart()
        {
            var pos = GameController.instance.line.Count;

            if (twoTimesActivate && GameController.instance.line[pos - 2] != this)
            {
                isActive = true;
                ActivateDot(false);
            }

            if (GameController.instance.line.Count == 1 || GameController.instance.line[pos - 2] != this)
            {
                if (!isActive)
                {
                    twoTimesActivate = true;
                    ActivateDot(false);
                }

                GameController.instance.AddNextLineStep(this);

                AudioManager.instance.Play(Sound.blub);
            }
        }

        /// <summary>
        /// The side is chosen by comparing this cell with the tail. Example: tail (3,2) against
        /// this cell at (2,2) gives a higher row, so dot 2 is hidden.
        /// </summary>
        public void ActivateDot(bool pair)
        {
            GameController.instance.ReturnPreviousLineRowAndColumn(out int row, out int column, pair);

            if (row == this.row)
            {
                DisableDot(column > this.column ? 1 : 3);
            }
            else
            {
                DisableDot(row > this.row ? 2 : 0);
            }
        }

        private void DisableDot(int dotId)
        {
            dots[dotId].enabled = false;

            HideRectangle();

            // The Contains guard keeps ids unique, so EnableDot's Remove by value deletes exactly
            // the last recorded entry.
            if (!_dotsActivateOrder.Contains(dotId)) _dotsActivateOrder.Add(dotId);

        }

        private void HideRectangle()
        {
            var allDotsDisabled = true;

            foreach (var c in dots)
            {
                if (c.enabled) allDotsDisabled = false;
            }

            if (allDotsDisabled)
                VisualScaleAsyncTransform(Vector3.one, Vector3.zero, Rectangle.transform);
        }

        /// <summary>
        /// The rectangle always grows back, even when no dot is recorded to restore.
        /// </summary>
        public void EnableDot()
        {
            VisualScaleAsyncTransform(Vector3.zero, Vector3.one, Rectangle.transform);

            if (_dotsActivateOrder.Count == 0) return;

            dots[_dotsActivateOrder[_dotsActivateOrder.Count - 1]].enabled = true;
            _dotsActivateOrder.Remove(_dotsActivateOrder[_dotsActivateOrder.Count - 1]);
        }

        /// <summary>
        /// A result of 0 means every side has been used.
        /// </summary>
        private int EnabledDotsCount()
        {
            var count = 0;

            foreach (var c in dots)
            {
                if (c.enabled) count++;
            }

            return count;
        }

        /// <summary>
        /// If the first pass's segment is already shown, it is copied into a new child so both
        /// passes stay visible. RemoveSecondLine and OffPart treat child index 4 as that copy.
        /// </summary>
        public override void EnableLine()
        {
            if (currentType == PartType.TwoTimes && visualLine.enabled)
            {
                secondLine = Instantiate(visualLine.gameObject, Vector3.zero, visualLine.transform.rotation);
                secondLine.transform.SetParent(transform, false);
                LevelCompleteVisual.instance.AddPart(secondLine.GetComponent<Image>());
                LevelCompleteVisual.instance.SwapByPlace(secondLine.GetComponent<Image>(), visualLine);
            }

            VisualLineEnableOrDisable(true);
        }

        private void ActivateAllDot()
        {
            for (var i = 0; i < 4; i++)
                dots[i].enabled = true;

            RemoveSecondLine();

            _dotsActivateOrder.Clear();
        }

        private void RemoveSecondLine()
        {
            if (transform.childCount > 4)
            {

                secondLine = transform.GetChild(4).gameObject;
                LevelCompleteVisual.instance.RemovePart(secondLine.GetComponent<Image>());
                Destroy(transform.GetChild(4).gameObject);

            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (!Input.GetMouseButton(0)) return;

            base.OnPointerEnter(eventData);

            // After the base handling, a cell visited once, not lit by a side line and not yet on
            // its second visit is deactivated.
            if (twoTimesActivate && !activateBySideLine && !isActive)
            {
                DeactivatePart();
            }
        }

        public override void OffPart(bool removeFromPart = false)
        {
            EnableDot();

            VisualLineEnableOrDisable(false);

            // isActive false means the visit being undone is the first, so the dots, sprite and
            // first-visit flag are all reset.
            if (isActive == false)
            {
                ActivateAllDot();
                typeImage.sprite = GameController.instance.GridColor.twoTimesImage;
                twoTimesActivate = false;
            }

            // Checked after EnableDot, so the copy is removed only if every dot is still hidden
            // after that restore.
            if (transform.childCount > 4 && EnabledDotsCount() == 0)
            {
                secondLine = transform.GetChild(4).gameObject;
                LevelCompleteVisual.instance.RemovePart(secondLine.GetComponent<Image>());
                Destroy(transform.GetChild(4).gameObject);
            }

            isActive = false;
            activateBySideLine = false;
        }
    }
}
