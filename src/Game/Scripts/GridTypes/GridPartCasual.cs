namespace Game.Scripts.GridTypes
{
    public class GridPartCasual : GridPart
    {
        /// <summary>
        /// The last cell of a side line's sweep becomes an ordinary line end.
        /// </summary>
        public void DeactivateSideLine()
        {
            activateBySideLine = false;
            visualLine.color = Theme.lineColor[ThemeId];
        }
    }
}
