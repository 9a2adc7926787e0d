/*
 * Names the music tracks, with None as the default zero value.
 */
namespace Game.Scripts.Audio
{
    public enum Music
    {
        None,
        MainMenu
    }
}
