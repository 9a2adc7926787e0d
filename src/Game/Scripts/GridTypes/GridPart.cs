/*
 * Runs one grid cell. Start colours the cell from the theme entry chosen by GridBuilder's
 * ThemeColorId, sets its type sprite and registers start and finish cells with GameController.
 * While the left button is held, entering a cell either cuts the line back to it when it is
 * already active, or passes CanJoinLine and activates so GameController appends it. OffPart undoes
 * ActivatePart's colours and hides the line image through VisualLineEnableOrDisable, which keeps
 * LevelCompleteVisual's list in step. Subclasses extend ActivatePart, OffPart and OnPointerEnter.
 */
using System;
using System.Threading.Tasks;
using Game.Scripts.Audio;
using Game.Scripts.Core;
using LinePath.Game.Scripts.Colors;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Scripts.GridTypes
{
    /// <summary>
    /// One cell of the grid. The line joins it from a neighbour of its end, and entering a cell
    /// already on the line cuts the line back to that cell.
    /// </summary>
    public class GridPart : MonoBehaviour, IPointerEnterHandler
    {
        public int row;
        public int column;
        public PartType currentType;
        public bool startPos;
        public bool endPos;
        /// <summary>
        /// Indexes TypeSprite's four side-line sprites, so a SideLine cell needs a value from 0 to
        /// 3; for example, 2 gives sideLineUp.
        /// </summary>
        public int sideLineNumber;

        /// <summary>
        /// True while the cell is lit as part of the line. ActivatePart sets it and OffPart clears
        /// it.
        /// </summary>
        public bool isActive;
        public bool twoTimesActivate;
        public bool activateBySideLine;

        public Image Rectangle;
        public Image typeImage;
        public Image visualLine;

        protected ThemeColor Theme => GameController.instance.ThemeColor;
        protected int ThemeId => GridBuilder.instance.ThemeColorId;

        protected virtual void Start()
        {
            Rectangle.color = Theme.partColor[ThemeId];
            typeImage.color = Theme.typeColor[ThemeId];
            visualLine.color = Theme.lineColor[ThemeId];
            typeImage.sprite = TypeSprite(GameController.instance.GridColor);
            visualLine.enabled = false;

            if (startPos) GameController.instance.AddStartPos(this);
            if (endPos) GameController.instance.AddFinishPos(this);
        }

        /// <summary>
        /// Side lines by sideLineNumber in the order SideLineHelper sweeps: down, right, up, left.
        /// </summary>
        private Sprite TypeSprite(GridColor gridColor)
        {
            // The start and finish flags win over currentType, so such a cell never shows its
            // type's sprite.
            if (startPos) return gridColor.startImage;
            if (endPos) return gridColor.finishImage;

            switch (currentType)
            {
                case PartType.Teleport:
                    return gridColor.teleportImage;
                case PartType.TwoTimes:
                    return gridColor.twoTimesImage;
                case PartType.SideLine:
                    return new[] { gridColor.sideLineDown, gridColor.sideLineRight, gridColor.sideLineUp, gridColor.sideLineLeft }[sideLineNumber];
                case PartType.LockPart:
                    return gridColor.lockImage;
                case PartType.KeyPart:
                    return gridColor.keyImage;
                case PartType.UpDown:
                    return gridColor.UpDownImage;
                case PartType.LeftRight:
                    return gridColor.LeftRightImage;
                default:
                    return gridColor.emptyImage;
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // Hovering with the button up, or entering after the level is complete, changes
            // nothing.
            if (!Input.GetMouseButton(0) || GameController.instance.LevelComplete) return;

            if (isActive)
            {
                OnPointerEnterReturnBySameWay();
                return;
            }

            if (CanJoinLine()) ActivatePart();
        }

        private bool CanJoinLine()
        {
            var controller = GameController.instance;
            // Assumes the line already holds at least one cell; with an empty line this index is
            // out of range.
            var lastPart = controller.line[controller.line.Count - 1];

            // The checks run in order and the first failure rejects the cell. The cell must border
            // the tail, a finish cell needs the controller's consent, and an UpDown or LeftRight
            // tail adds the controller's column or row test.
            if (!controller.CheckIfNeighborLast(this)) return false;
            if (endPos && !controller.FinishPartCanBeActivated()) return false;
            if (lastPart.currentType == PartType.UpDown && !controller.SameColumnForUpDown(this)) return false;
            if (lastPart.currentType == PartType.LeftRight && !controller.SameRowForLeftRight(this)) return false;

            return true;
        }

        /// <summary>
        /// Cuts the line back to this cell; nothing when it is the line's end.
        /// </summary>
        protected void OnPointerEnterReturnBySameWay()
        {
            var line = GameController.instance.line;

            // Entering the tail itself changes nothing; entering any earlier line cell makes the
            // controller cut the line back to that cell.
            if (line[line.Count - 1] != this)
            {
                GameController.instance.RemovePartLine(this);
            }
        }

        public void DeactivatePart()
        {
            OnPointerEnterReturnBySameWay();
        }

        /// <summary>
        /// The start cell only lights; any other cell becomes the line's next step.
        /// </summary>
        public virtual void ActivatePart()
        {
            isActive = true;
            Rectangle.color = Theme.lineColor[ThemeId];

            // The start cell is lit, but it is not appended and plays no sound.
            if (startPos) return;

            GameController.instance.AddNextLineStep(this);

            AudioManager.instance.Play(Sound.blub);
        }

        public virtual void OffPart(bool removeFromPart = false)
        {
            isActive = false;
            activateBySideLine = false;
            // Resets the colour that ActivateBySideLine may have set, so a later ordinary
            // activation shows the normal line colour.
            visualLine.color = Theme.lineColor[ThemeId];
            VisualLineEnableOrDisable(false);
            Rectangle.color = Theme.partColor[ThemeId];
        }

        /// <summary>
        /// Joins the line from a side line's sweep, in the side line's colour.
        /// </summary>
        public void ActivateBySideLine()
        {
            // The flag and colour are set before ActivatePart, so they are already in place when
            // the cell is appended.
            activateBySideLine = true;
            visualLine.color = Theme.lineActivateBySideColor[ThemeId];
            ActivatePart();
        }

        public virtual void EnableLine()
        {
            VisualLineEnableOrDisable(true);
        }

        public void VisualLineEnableOrDisable(bool state)
        {
            visualLine.enabled = state;

            // LevelCompleteVisual.AddPart skips duplicates, so showing the line twice leaves one
            // entry.
            if (state)
                LevelCompleteVisual.instance.AddPart(visualLine);
            else
                LevelCompleteVisual.instance.RemovePart(visualLine);
        }

        public void RotateLineImage(Rotate rotate)
        {
            // The enum's integer value is used directly as the z angle in degrees.
            visualLine.transform.eulerAngles = new Vector3(0, 0, (int)rotate);
        }

        /// <summary>
        /// This is async void, so callers cannot await it; the cell scales from zero to full size
        /// after delay seconds.
        /// </summary>
        public async void VisualScale(float delay)
        {
            await Task.Delay(TimeSpan.FromSeconds(delay));

            VisualScaleAsyncTransform(Vector3.zero, Vector3.one, transform);
        }

        public void VisualScaleAsyncTransform(Vector3 start, Vector3 end, Transform target)
        {
            target.VisualScale(start, end);
        }
    }
}
