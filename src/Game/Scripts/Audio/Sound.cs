/*
 * Names the sound effects; None is value zero, so an unset Sound field defaults to None.
 */
namespace Game.Scripts.Audio
{
    public enum Sound
    {
        None,
        blub,
        blub_2,
        click,
        MenuPointerEnter,
        StartClick,
        GalleryClick,
        OptionClick,
        OpenLevelHolderClick,
        LevelButtonClick,
        SwitchToNsfw,
    }
}
