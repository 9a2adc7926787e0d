/*
 * Named event kinds covering ad checks, hints, button resets, difficulty and tutorial.
 */
namespace Core
{
    public enum EventsType
    {
        CheckShowAdsLogic,
        GetHintFromAds,
        ResetButtonStatus,
        SetDificulty,
        Tutorial
    }

}
