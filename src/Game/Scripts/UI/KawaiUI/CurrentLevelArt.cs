/*
 * Shows a level's art full screen, taking the sprite from the map's list by index.
 */
namespace Game.Scripts.UI.KawaiUI
{
    public class CurrentLevelArt : LevelArt
    {
        public void SetImage(int lvl)
        {
            // Set before ShowImage so MoveEffect slides the gif rect for level 9.
            CurrentLevel = lvl;
            ArtImage.sprite = ArtLevelMap.Levels[lvl].Art;
            ShowImage();
        }
    }
}
