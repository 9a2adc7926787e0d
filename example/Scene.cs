/*
 * Builds the game's object tree in code. Build wipes saved prefs, points the data path at the
 * project's src folder and sets up translations. It then creates the managers, menus, art map and
 * popup, gallery, gameplay background, grid and cell prefabs beneath one inactive root. Each
 * builder helper returns the component it made, so the caller can store it in the fields the
 * game's scripts read; private serialized fields are filled through Set's reflection. Assets are
 * bare objects that carry only a name, made by Named. Order matters wherever one helper reads what
 * an earlier step stored.
 */
using System;
using System.IO;
using System.Reflection;
using Game.Scripts.Audio;
using Game.Scripts.Core;
using Game.Scripts.GridTypes;
using Game.Scripts.UI;
using Game.Scripts.UI.KawaiUI;
using I2.Loc;
using LinePath.Game.Scripts.Colors;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the objects the game's scene holds, wired as its code expects, under an inactive root
    /// that is switched on once every field is set.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Order matters: the Language dropdown maps its index straight into this array.
        /// LanguagePosition and LanguageScale are given as many values as this array has names.
        /// </summary>
        public static readonly string[] Languages = { "English", "Russian", "French", "German", "Spanish" };
        /// <summary>
        /// Each name serves as the art's object name, its display name and its translation key,
        /// with Name_Description as the key for its story. Ten arts are built, one per name.
        /// </summary>
        public static readonly string[] ArtNames = { "Ann", "Bella", "Cora", "Dana", "Eva", "Fay", "Gina", "Hana", "Iris", "June" };
        /// <summary>
        /// Read by the same index as ArtNames, so both arrays must keep the same length and order.
        /// </summary>
        private static readonly string[] RussianNames = { "Анна", "Белла", "Кора", "Дана", "Ева", "Фэй", "Джина", "Хана", "Ирис", "Джун" };
        /// <summary>
        /// Art level numbers wrap into the range 1 to this value, and the gameplay level list gets
        /// this many buttons.
        /// </summary>
        public const int ShippedLevels = 7;

        /// <summary>The folder that holds src/, this project's Assets folder.</summary>
        public static string ProjectRoot
        {
            get
            {
                // Climbs from the executable's folder, one parent at a time, until a folder holds
                // src/Resources, and returns that folder.
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Resources"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static GameObject Build()
        {
            Engine.UnloadAll();
            // Prefs are wiped so that every build starts with no saved values.
            PlayerPrefs.DeleteAll();
            // Paths built from Application.dataPath resolve inside the project's src folder.
            Application.dataPath = Path.Combine(ProjectRoot, "src");
            Localization();

            var root = new GameObject("Scene");
            // Components added under an inactive root do not run Awake or OnEnable yet. They wake
            // at root.SetActive(true), with every reference below already filled.
            root.SetActive(false);
            var scene = root.transform;

            var managers = Node("Managers", scene);
            var audio = managers.AddComponent<AudioManager>();
            // The audio manager's private fields are set by reflection, as the inspector would set
            // them.
            Set(audio, "_audioLibrary", Library());
            Set(audio, "_mmSoundManager", managers.AddComponent<MMSoundManager>());
            var game = managers.AddComponent<GameController>();
            // GridColor's public Sprite fields get placeholders named after each field.
            game.GridColor = ScriptableObject.CreateInstance<GridColor>();
            NameSprites(game.GridColor);
            game.ThemeColor = Theme();
            game._levelCompleteFeedback = managers.AddComponent<MMFeedbacks>();
            managers.AddComponent<LevelCompleteVisual>();
            var menu = managers.AddComponent<MenuController>();
            Node("LanguageToggle", scene, false).AddComponent<ToggleLanguage>();

            // Both start null and are captured by the lambdas. The main menu is built before
            // either object exists, but the lambdas read the variables only when a button is
            // clicked, by which time they are assigned.
            SettingsUI settings = null;
            ArtGallery gallery = null;
            var mainMenu = MainMenu(scene, menu, () => settings.ShowHide(true), () => gallery.ShowImage());
            // Settings needs the main menu's controller, so it is built after MainMenu.
            settings = Settings(scene, mainMenu.GetComponent<MainMenuButtonsController>());

            var setter = Node("ArtLevelSetter", scene, false);
            var map = Node("ArtLevelMap", setter.transform).AddComponent<ArtLevelMap>();
            var holder = ArtPopup(setter.transform);
            map.ArtLevelHolder = holder;
            // Ten arts, one per ArtNames entry, each paired with its own map button under the map.
            for (int i = 0; i < 10; i++)
            {
                map.Levels[i] = Art(i);
                map.MapLevels[i] = MapButton(map.transform, i);
            }

            // The popup's view and the gallery share the same map, so both read the same arts.
            holder.CurrentLevelArt = LevelArtView<CurrentLevelArt>(setter.transform, "ArtView", map);
            gallery = LevelArtView<ArtGallery>(scene, "ArtGallery", map);
            // GalleryParts reads Levels[0].Art, so it must run after the loop that fills Levels.
            GalleryParts(gallery);

            var background = Gameplay(scene, game);
            var grid = Node("Grid", scene, false).AddComponent<GridBuilder>();
            // The tutorial sits inactive under the background, not under the grid.
            grid.Tutorial = Node("Tutorial", background.transform, false);
            Text("TutorialText", grid.Tutorial.transform, "Hold the left button and draw one line through every cell");
            var back = Button("Back", scene, () => menu.OpenDefaultMenu());
            // The back button exists from the start but begins hidden.
            back.gameObject.SetActive(false);

            // MenuController receives every top-level piece it switches between.
            menu.Grid = grid.gameObject;
            menu.ArtLevelSetter = setter;
            menu.ArtLevelHolder = holder;
            menu.MainMenuUI = mainMenu;
            menu.BackgroundGameplay = background;
            menu.BackButton = back.gameObject;

            var fade = Node("Fade", scene);
            var fadeImage = fade.AddComponent<Image>();
            // A clear fade that is not a raycast target catches no clicks while unused.
            fadeImage.color = Color.clear;
            fadeImage.raycastTarget = false;
            Set(fade.AddComponent<FadeEffect>(), "_fadeImage", fadeImage);

            // Cell prefabs come last; the activation below then wakes the whole tree at once.
            CellPrefabs(scene, grid);

            root.SetActive(true);
            return root;
        }

        private static void Localization()
        {
            // Only English and Russian get entries; the other three languages are listed without
            // translations.
            var source = new LanguageSourceData();
            source.languages.AddRange(Languages);
            for (int i = 0; i < ArtNames.Length; i++)
            {
                source.SetTranslation(ArtNames[i], "English", ArtNames[i]);
                source.SetTranslation(ArtNames[i], "Russian", RussianNames[i]);
                source.SetTranslation(ArtNames[i] + "_Description", "English", "The story of " + ArtNames[i] + ".");
                source.SetTranslation(ArtNames[i] + "_Description", "Russian", "История: " + RussianNames[i] + ".");
            }

            // Clearing first leaves this source as the only one, even when Build runs a second
            // time.
            LocalizationManager.Sources.Clear();
            LocalizationManager.Sources.Add(source);
            LocalizationManager.CurrentLanguage = Languages[0];
        }

        private static AudioLibrary Library()
        {
            var library = ScriptableObject.CreateInstance<AudioLibrary>();
            // Every Sound and Music value gets one entry holding a single placeholder clip named
            // after the value.
            foreach (Sound sound in Enum.GetValues(typeof(Sound)))
                library.Sounds.Add(new AudioSound { SoundID = sound, ClipsData = new[] { new ClipData { Clip = Named<AudioClip>(sound.ToString()) } } });
            foreach (Music music in Enum.GetValues(typeof(Music)))
                library.Music.Add(new AudioMusic { MusicID = music, ClipsData = new[] { new ClipData { Clip = Named<AudioClip>(music.ToString()) } } });
            return library;
        }

        /// <summary>Six colours a role, one for each twenty levels.</summary>
        private static ThemeColor Theme()
        {
            var theme = ScriptableObject.CreateInstance<ThemeColor>();
            // Shades keeps red, lowers green by 0.1 and raises blue by 0.1 per step, with blue
            // capped at 1. For example, Shades(0.2, 0.6, 0.4) gives (0.2, 0.3, 0.7) at step 3.
            Color[] Shades(float r, float g, float b)
            {
                var shades = new Color[6];
                for (int i = 0; i < 6; i++) shades[i] = new Color(r, g - i * 0.1f, b + i * 0.1f > 1 ? 1 : b + i * 0.1f);
                return shades;
            }

            theme.backgroundColor = Shades(0.2f, 0.6f, 0.4f);
            theme.partColor = Shades(0.9f, 0.9f, 0.5f);
            theme.typeColor = Shades(0.4f, 0.8f, 0.3f);
            theme.lineColor = Shades(1f, 0.6f, 0.2f);
            theme.lineActivateBySideColor = Shades(0.3f, 0.7f, 0.2f);
            theme.canNotActivateCurrentPart = Shades(0.6f, 0.6f, 0.6f);
            return theme;
        }

        private static GameObject MainMenu(Transform scene, MenuController menu, UnityAction openSettings, UnityAction openGallery)
        {
            var mainMenu = Node("MainMenuUI", scene);
            var controller = mainMenu.AddComponent<MainMenuButtonsController>();
            controller.MenuController = menu;
            // names and clicks are read by the same index: Start calls StartButton, Gallery opens
            // the gallery, Settings opens the panel, and Exit calls ExitButton.
            string[] names = { "Start", "Gallery", "Settings", "Exit" };
            UnityAction[] clicks = { () => controller.StartButton(), openGallery, openSettings, () => controller.ExitButton() };
            for (int i = 0; i < names.Length; i++)
            {
                // Each button gets a label and two flower images, both starting transparent, and
                // fills slot i of controller.Buttons.
                var button = Button(names[i], mainMenu.transform, clicks[i]).gameObject.AddComponent<MainMenuButtons>();
                button.ButtonText = Text(names[i] + "Text", button.transform, names[i]);
                button.TextTransform = button.ButtonText.transform;
                button.NearButtonImg = Image(names[i] + "Near", button.transform, "Flower");
                button.NearButtonImg2 = Image(names[i] + "Near2", button.transform, "Flower");
                button.NearButtonImg.color = button.NearButtonImg2.color = Color.clear;
                controller.Buttons[i] = button;

                // A separate flower for each button sits under the main menu, with five positions,
                // as many as Languages has names.
                var flower = Node(names[i] + "Flower", mainMenu.transform).AddComponent<RightButtonFlower>();
                flower.CurrentRect = (RectTransform)flower.transform;
                flower.LanguagePosition = new[] { 300f, 360f, 340f, 380f, 320f };
                controller.FlowerForButtons[i] = flower;
            }

            controller.TextLocalizationScale = Node("Title", mainMenu.transform).AddComponent<TextLocalizationScale>();
            controller.TextLocalizationScale.CurrentText = Text("TitleText", controller.TextLocalizationScale.transform, "One Line");
            // Five title sizes, as many as Languages has names.
            controller.TextLocalizationScale.LanguageScale = new[] { 72f, 56f, 64f, 60f, 66f };

            var blob = Node("Blob", mainMenu.transform).AddComponent<BlobEffect>();
            blob.Holder = Image("BlobHolder", blob.transform, "Blob").transform;
            // The button is created without a click because QuitButton does not exist yet. Its
            // Quit is added as the listener once the component is on the object.
            var quit = Button("Quit", mainMenu.transform, null).gameObject.AddComponent<QuitButton>();
            quit.GetComponent<Button>().onClick.AddListener(quit.Quit);
            return mainMenu;
        }

        private static SettingsUI Settings(Transform scene, MainMenuButtonsController buttons)
        {
            var panel = Node("SettingsPanel", scene);
            var settings = panel.AddComponent<SettingsUI>();
            settings.MenuButtons = buttons;
            // The panel starts hidden, and its CanvasGroup also makes Host report every button on
            // it as blocked.
            settings.CanvasGroup = Hidden(panel);

            settings.Sound = Node("SoundVolume", panel.transform).AddComponent<Slider>();
            settings.Music = Node("MusicVolume", panel.transform).AddComponent<Slider>();
            // Both sliders start at full value.
            settings.Sound.value = settings.Music.value = 1;
            // The listeners drop the new value and just call SettingsUI's handlers.
            settings.Sound.onValueChanged.AddListener(value => settings.ChangeSoundVolume());
            settings.Music.onValueChanged.AddListener(value => settings.ChangeMusicVolume());

            settings.ScreenSize = Node("ScreenSize", panel.transform).AddComponent<TMP_Dropdown>();
            settings.ScreenSize.onValueChanged.AddListener(value => settings.ChangeScreenSize());
            settings.Language = Node("Language", panel.transform).AddComponent<TMP_Dropdown>();
            settings.Language.onValueChanged.AddListener(value =>
            {
                // The dropdown index selects the language by its position in Languages, and then
                // the flowers are repositioned.
                LocalizationManager.CurrentLanguage = Languages[value];
                settings.UpdateFlowerPos();
            });

            settings.WindowedButton = SettingsButton("Windowed", panel.transform, () => settings.SetFullScreen(false));
            settings.FullScreenButton = SettingsButton("FullScreen", panel.transform, () => settings.SetFullScreen(true));
            // AudioManager.instance is read when the button is clicked, not while building.
            Button("MuteSound", panel.transform, () => AudioManager.instance.MuteSoundsState());
            Button("MuteMusic", panel.transform, () => AudioManager.instance.MuteMusicState());
            Button("CloseSettings", panel.transform, () => settings.ShowHide(false));
            return settings;
        }

        private static SettingsButton SettingsButton(string name, Transform parent, UnityAction click)
        {
            var button = Button(name, parent, click).gameObject.AddComponent<SettingsButton>();
            button.Img = button.gameObject.AddComponent<Image>();
            button.Text = Text(name + "Text", button.transform, name);
            // The on colours are the off colours swapped between button and text.
            button._buttonOnColor = new Color(0.53f, 0.51f, 1);
            button._buttonOffColor = Color.white;
            button._textOnColor = Color.white;
            button._textOffColor = new Color(0.53f, 0.51f, 1);
            return button;
        }

        /// <summary>Levels that ship in src/Resources/Levels, four an art.</summary>
        private static ArtHolder Art(int i)
        {
            var art = ScriptableObject.CreateInstance<ArtHolder>();
            art.name = ArtNames[i];
            art.Name = ArtNames[i];
            art.Description = ArtNames[i] + "_Description";
            // Sprites are named Art1 to Art10 and NakedArt1 to NakedArt10, one-based while i is
            // zero-based.
            art.Art = Named<Sprite>("Art" + (i + 1));
            art.NakedArt = Named<Sprite>("NakedArt" + (i + 1));
            // Each art gets four level numbers wrapped into 1 to ShippedLevels. For example, art
            // 2, slot 3 gives (2 * 4 + 3) % 7 + 1 = 5, and art 0 gives 1, 2, 3, 4.
            for (int j = 0; j < 4; j++) art.LevelNumbers[j] = (i * 4 + j) % ShippedLevels + 1;
            return art;
        }

        private static LevelMapButton MapButton(Transform map, int i)
        {
            // Map buttons get no click listener here; _btn keeps a reference to the Button.
            var button = Button("MapArt" + (i + 1), map, null).gameObject.AddComponent<LevelMapButton>();
            button._btn = button.GetComponent<Button>();
            button.Art = Image("MapArt" + (i + 1) + "Picture", button.transform, null);
            button.ArtRect = (RectTransform)button.Art.transform;
            button.NameStory = Text("MapArt" + (i + 1) + "Name", button.transform, "");
            button.Locker = Image("MapArt" + (i + 1) + "Locker", button.transform, "Locker");
            return button;
        }

        private static ArtLevelHolder ArtPopup(Transform parent)
        {
            var popup = Node("ArtLevelHolder", parent);
            var holder = popup.AddComponent<ArtLevelHolder>();
            // The popup starts hidden and also gets its own Canvas.
            holder.CanvasGroup = Hidden(popup);
            holder.Canvas = popup.AddComponent<Canvas>();
            holder.Art = Image("PopupArt", popup.transform, null);
            holder.ArtRect = (RectTransform)holder.Art.transform;
            holder.Name = Text("ArtName", popup.transform, "");
            holder.NameLocalize = holder.Name.gameObject.AddComponent<Localize>();
            holder.Description = Text("ArtDescription", popup.transform, "");
            holder.DescriptionLocalize = holder.Description.gameObject.AddComponent<Localize>();
            holder.Progress = Text("Progress", popup.transform, "");

            holder.LevelButtonsHolder = Node("LevelButtons", popup.transform).AddComponent<LevelButtonsHolder>();
            // Four level buttons, numbered 1 to 4, one for each of the four level numbers an art
            // holds.
            for (int i = 1; i <= 4; i++)
            {
                var button = Node("Level" + i, holder.LevelButtonsHolder.transform).AddComponent<LevelButton>();
                button.LevelBut = button.gameObject.AddComponent<Button>();
                button.LevelNumber = Text("Level" + i + "Number", button.transform, i.ToString());
                button.CenterFill = Image("Level" + i + "Fill", button.transform, null);
                button.Locked = Named<Sprite>("Locked");
                button.Unlocked = Named<Sprite>("Unlocked");
                holder.LevelButtonsHolder.LevelButtons.Add(button);
            }

            holder.ShowArtButton = Node("ShowArt", popup.transform).AddComponent<ShowArtLevelButton>();
            holder.ShowArtButton.ShowArtButton = holder.ShowArtButton.gameObject.AddComponent<Button>();
            holder.ShowArtButton.CenterFill = Image("ShowArtFill", holder.ShowArtButton.transform, null);
            holder.ShowArtButton.Locked = Named<Sprite>("ArtLocked");
            holder.ShowArtButton.Unlocked = Named<Sprite>("ArtUnlocked");
            // Both close buttons are stored without listeners.
            holder.HideButtons[0] = Button("ClosePopup", popup.transform, null);
            holder.HideButtons[1] = Button("ClosePopupOutside", popup.transform, null);
            return holder;
        }

        private static T LevelArtView<T>(Transform parent, string name, ArtLevelMap map) where T : LevelArt
        {
            var go = Node(name, parent, false);
            var view = go.AddComponent<T>();
            view.ArtLevelMap = map;
            view.ArtImage = Image(name + "Image", go.transform, null);
            view.ArtRect = (RectTransform)view.ArtImage.transform;
            // The art image starts 1080 units up rather than centred.
            view.ArtRect.anchoredPosition = new Vector2(0, 1080);
            view.GifRect = (RectTransform)Node(name + "Gif", go.transform, false).transform;
            view.ImgClickBlocker = Image(name + "ClickBlocker", go.transform, null);
            // The click blocker catches no raycasts at start.
            view.ImgClickBlocker.raycastTarget = false;
            view.ButtonHolder = Node(name + "Buttons", go.transform, false);
            // Passing view.HideImage binds the listener to this particular view instance.
            Button(name + "Close", view.ButtonHolder.transform, view.HideImage);
            Button(name + "HideButtons", view.ButtonHolder.transform, view.HideButtons);
            // The show-buttons button also calls HideButtons, and it starts inactive.
            view.HideInvisibleButton = Button(name + "ShowButtons", go.transform, view.HideButtons);
            view.HideInvisibleButton.gameObject.SetActive(false);
            return view;
        }

        private static void GalleryParts(ArtGallery gallery)
        {
            // The gallery opens on the first art's picture.
            gallery.ArtImage.sprite = gallery.ArtLevelMap.Levels[0].Art;
            gallery.RightImageArt = Image("GalleryRight", gallery.transform, null);
            gallery.RightRectArt = (RectTransform)gallery.RightImageArt.transform;
            // The side images wait 1920 units to the right and left of the centre image.
            gallery.RightRectArt.anchoredPosition = new Vector2(1920, 0);
            gallery.LeftImageArt = Image("GalleryLeft", gallery.transform, null);
            gallery.LeftRectArt = (RectTransform)gallery.LeftImageArt.transform;
            gallery.LeftRectArt.anchoredPosition = new Vector2(-1920, 0);
            // Next is wired to MoveLeftEffect and Previous to MoveRightEffect.
            Button("GalleryNext", gallery.ButtonHolder.transform, gallery.MoveLeftEffect);
            Button("GalleryPrevious", gallery.ButtonHolder.transform, gallery.MoveRightEffect);
            // Ten dots, one per art, each with locked, plain and current sprites.
            for (int i = 1; i <= 10; i++)
            {
                var dot = Button("Dot" + i, gallery.ButtonHolder.transform, null).gameObject.AddComponent<ArtGalleryDownButtons>();
                dot.Btn = dot.GetComponent<Button>();
                dot.Img = dot.gameObject.AddComponent<Image>();
                dot.LockIcon = Named<Sprite>("DotLocked");
                dot.Ellipse = Named<Sprite>("Dot");
                dot.CurrentImage = Named<Sprite>("DotCurrent");
                gallery.DownButtons.Add(dot);
            }
        }

        private static GameObject Gameplay(Transform scene, GameController game)
        {
            var background = Node("BackgroundGameplay", scene, false);
            var backgroundUI = background.AddComponent<BackgroundUI>();
            backgroundUI.backgroundImage = background.AddComponent<Image>();
            // Six backgrounds, Background1 to Background6, with the first shown at start.
            backgroundUI.back = new Sprite[6];
            for (int i = 0; i < 6; i++) backgroundUI.back[i] = Named<Sprite>("Background" + (i + 1));
            backgroundUI.backgroundImage.sprite = backgroundUI.back[0];

            // GridBuilder.instance is looked up when Hint is clicked.
            Button("Hint", background.transform, () => GridBuilder.instance.LoadPassingLevel());

            var list = Node("LevelList", background.transform).AddComponent<LevelController>();
            // One list button per shipped level, labelled 1 to 7, with its rectangle stored in a
            // private field.
            for (int level = 1; level <= ShippedLevels; level++)
            {
                var button = Button("LevelList" + level, list.transform, null).gameObject.AddComponent<LevelButtonLogic>();
                Set(button, "rectangle", Image("LevelList" + level + "Rect", button.transform, null));
                Text("LevelList" + level + "Label", button.transform, level.ToString());
                list.buttons.Add(button);
            }

            var finish = Button("FinishPanel", background.transform, null).gameObject.AddComponent<FinishVisualEffect>();
            finish.GetComponent<Button>().onClick.AddListener(finish.OnClick);
            // The finish panel starts invisible. With its raycaster disabled, Host reports it as
            // not clickable until something enables the raycaster.
            finish.CanvasGroup = finish.gameObject.AddComponent<CanvasGroup>();
            finish.CanvasGroup.alpha = 0;
            finish.GraphicRaycaster = finish.gameObject.AddComponent<GraphicRaycaster>();
            finish.GraphicRaycaster.enabled = false;
            Text("FinishText", finish.transform, "Level complete");
            game.FinishVisualEffect = finish;
            return background;
        }

        /// <summary>
        /// Held under an inactive object so that they never wake; each root is active so that its
        /// clones do.
        /// </summary>
        private static void CellPrefabs(Transform scene, GridBuilder grid)
        {
            var prefabs = Node("CellPrefabs", scene, false).transform;
            // Each prefab field receives the cell's GameObject, built with the matching GridPart
            // subtype.
            grid.gridPartForBuild = Cell<GridPart>(prefabs, "Cell");
            grid.gridPartCasual = Cell<GridPartCasual>(prefabs, "Casual");
            grid.gridPartTeleport = Cell<GridPartTeleport>(prefabs, "Teleport");
            grid.gridPartSideLine = Cell<GridPartSideLine>(prefabs, "SideLine");
            grid.gridPartLock = Cell<GridPartLock>(prefabs, "Lock");
            grid.gridPartKey = Cell<GridPartKey>(prefabs, "Key");
            grid.gridPartUpDown = Cell<GridPartUpDown>(prefabs, "UpDown");
            grid.gridPartLeftRight = Cell<GridPartLeftRight>(prefabs, "LeftRight");
            grid.gridPartTwoTimes = Cell<GridpartTwoTimes>(prefabs, "TwoTimes");

            // The dots sit under one holder: with the three images it makes four children, and
            // the second pass's cloned line becomes the fifth.
            var twoTimes = grid.gridPartTwoTimes.GetComponent<GridpartTwoTimes>();
            var dots = Node("Dots", twoTimes.transform);
            string[] sides = { "Down", "Right", "Up", "Left" };
            // Slots 0 to 3 hold Down, Right, Up and Left, in that order.
            for (int i = 0; i < 4; i++) twoTimes.dots[i] = Image("Dot" + sides[i], dots.transform, "Dot");
        }

        private static GameObject Cell<T>(Transform parent, string name) where T : GridPart
        {
            var go = Node(name, parent);
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
            var part = go.AddComponent<T>();
            // Children are added in the order Rectangle, Type, Line, the three images counted in
            // CellPrefabs.
            part.Rectangle = Image("Rectangle", go.transform, "Rectangle");
            part.typeImage = Image("Type", go.transform, null);
            part.visualLine = Image("Line", go.transform, "Line");
            return go;
        }

        private static GameObject Node(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            // The active flag is set before parenting. Passing false to SetParent keeps the local
            // position, rotation and scale instead of adjusting them to hold the world pose.
            go.SetActive(active);
            go.transform.SetParent(parent, false);
            return go;
        }

        private static Image Image(string name, Transform parent, string sprite)
        {
            var image = Node(name, parent).AddComponent<Image>();
            // A null sprite name leaves the image without a sprite.
            if (sprite != null) image.sprite = Named<Sprite>(sprite);
            return image;
        }

        private static TextMeshProUGUI Text(string name, Transform parent, string text)
        {
            var label = Node(name, parent).AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        private static Button Button(string name, Transform parent, UnityAction click)
        {
            var button = Node(name, parent).AddComponent<Button>();
            if (click != null) button.onClick.AddListener(click);
            return button;
        }

        private static CanvasGroup Hidden(GameObject go)
        {
            var group = go.AddComponent<CanvasGroup>();
            group.alpha = 0;
            group.interactable = false;
            group.blocksRaycasts = false;
            return group;
        }

        private static T Named<T>(string name) where T : UnityEngine.Object, new()
        {
            // A bare instance carrying only its name, so output can show which asset is meant.
            return new T { name = name };
        }

        /// <summary>Each sprite of the asset is a placeholder named after its field.</summary>
        private static void NameSprites(object asset)
        {
            // Only public fields are visited, since GetFields without flags returns only public
            // ones.
            foreach (var field in asset.GetType().GetFields())
                if (field.FieldType == typeof(Sprite)) field.SetValue(asset, Named<Sprite>(field.Name));
        }

        /// <summary>A [SerializeField] private field, as the inspector sets it.</summary>
        private static void Set(object target, string field, object value)
        {
            // Only non-public instance fields are searched. A wrong name makes GetField return
            // null, and the SetValue call then throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
