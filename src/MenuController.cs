/*
 * Switches between the main menu, the gameplay grid and the art map by turning panel GameObjects
 * on and off, and the async transitions fade before switching. Awake sets the static instance and
 * subscribes to the tutorial event, so GridBuilder's tutorial object follows the event's bool.
 * Playing shows the grid and loads the level number saved in PlayerPrefs.
 */
using Core;
using I2.Loc;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Game.Scripts.UI;
using Game.Scripts.Core;
using Utilites;
using Game.Scripts.UI.KawaiUI;

/// <summary>
///     Контроллер, отвечающий за активацию меню, кнопки начать игру и доступа к меню выбора арта.
/// </summary>
public class MenuController : Singleton<GameController>
{
    public static MenuController instance;

    public GameObject Grid;

    public GameObject ArtLevelSetter;
    public ArtLevelHolder ArtLevelHolder;

    public GameObject MainMenuUI;
    public GameObject BackgroundGameplay;
    public GameObject BackButton;

    private void Awake()
    {
        // A second copy logs an error and returns before subscribing, so only the first copy
        // registers the tutorial listener.
        if(instance != null)
        {
            Debug.LogError("Error");
            return;
        }

        instance = this;

        EventsController.AddListener<bool>(EventsType.Tutorial, ActivateTutorialState);
    }

    private void Start()
    {
        ReLoadButton();
    }

    public void ActivateGrid()
    {
        BackgroundGameplay.SetActive(true);
        BackButton.SetActive(true);

        Grid.SetActive(true);
        MainMenuUI.SetActive(false);

        ArtLevelSetter.SetActive(false);
    }

    public void OpenMap()
    {
        MainMenuUI.SetActive(false);
        BackgroundGameplay.SetActive(false);

        ArtLevelSetter.SetActive(true);
        Grid.SetActive(false);
    }

    public async void OpenLastLevelHolder()
    {
        // Panels change only after the fade completes, so the switch happens while the screen is
        // covered.
        await FadeEffect.instance.Fade();

        BackgroundGameplay.SetActive(false);

        ArtLevelSetter.SetActive(true);
        ArtLevelHolder.SetLastParams();
        Grid.SetActive(false);
    }

    public async void OpenDefaultMenu()
    {
        await FadeEffect.instance.Fade();

        MainMenuUI.SetActive(true);
        BackgroundGameplay.SetActive(false);

        ArtLevelSetter.SetActive(false);
        Grid.SetActive(false);
        BackButton.SetActive(false);
        // This second fade call, with false, is started but not awaited, so the method returns
        // while it runs.
        FadeEffect.instance.Fade(false);
    }
    
    public void ActivateTutorialState(bool state)
    {
        GridBuilder.instance.Tutorial.SetActive(state);
    }

    private void PlayButtonClick()
    {
        ActivateGrid();
        // GetInt returns 0 when no level has been stored yet.
        GridBuilder.instance.LoadLevel(PlayerPrefs.GetInt(Constant.lastPlayedLevel));
    }

    private bool canReload = true;

    /// <summary>
    /// canReload stays false for two seconds after Start, then becomes true.
    /// </summary>
    private async void ReLoadButton()
    {
        canReload = false;
        await Task.Delay(System.TimeSpan.FromSeconds(2));
        canReload = true;
    }
}
