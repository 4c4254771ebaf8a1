/*
 * Builds every scene in code. Register pairs each scene path with a builder method. Each builder
 * makes its objects through the shared helpers at the bottom, then wires the new components'
 * fields and button listeners to one another. The three difficulties share Game and differ only in
 * card count and the hints flag. The helpers return what they make, so a builder can both place an
 * object and store it in a script's field. Order matters wherever a field or listener needs an
 * object made earlier.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// The scene files, built in code: each builder makes what its scene holds (objects, components,
/// inspector values, button wiring). AR scenes have their camera at the origin looking along z.
/// </summary>
public static class Scenes
{
    public const string Folder = "Assets/Resources/Scenes/";
    /// <summary>
    /// Host.Start loads this path first, and every button built by Back returns to it.
    /// </summary>
    public const string MainMenuPath = Folder + "MainMenu.unity";
    public const string WebsiteURL = "https://example.com/";

    public static void Register()
    {
        // Each path is paired with the method that builds that scene's contents.
        SceneManager.Register(MainMenuPath, MainMenu);
        SceneManager.Register(Folder + "1.Sorting Tutorial.unity", Tutorial);
        SceneManager.Register(Folder + "FreeMode.unity", FreeMode);
        // One builder serves all three difficulties: Easy is 2 cards with hints, Normal 4 with
        // hints, Hard 4 without.
        SceneManager.Register(Folder + "Game - Easy.unity", () => Game(2, true));
        SceneManager.Register(Folder + "Game - Normal.unity", () => Game(4, true));
        SceneManager.Register(Folder + "Game - Hard.unity", () => Game(4, false));
        SceneManager.Register(Folder + "Results.unity", Results);
    }

    static void MainMenu()
    {
        // The menu script is made first and filled in at the end, once every object its fields
        // point to exists.
        MenuExploration menu = Obj("MenuExploration").AddComponent<MenuExploration>();
        MakeCamera(false);
        GameHandler handler = Obj("GameHandler").AddComponent<GameHandler>();
        GameObject bg = Obj("BG");
        // The background is scaled to 5 by 3, and its BGResizer is handed to AndroidSettings.
        bg.transform.localScale = new Vector3(5f, 3f, 1f);
        Obj("AndroidSettings").AddComponent<AndroidSettings>().BG = bg.AddComponent<BGResizer>();
        Transform canvas = Canvas();
        FoxAnimations fox = Fox(Obj("FoxRoot").transform, new Vector3(0f, -1f, 6f));
        WritingEffect speech = Speech(canvas, "Welcome!");

        GameObject main = Obj("MainMenu", canvas);
        SlidingMenu sliding = main.AddComponent<SlidingMenu>();
        sliding.sliding = 100f;
        // The options stand 100 units apart, from y 200 down to -300. Their order matters, because
        // index 4 is the Website button wired below.
        sliding.options = new[] {
            Button("Math", main.transform, menu.Math_pressed, 0, 200),
            Button("Tutorial", main.transform, menu.Tutorial_pressed, 0, 100),
            Button("FreeMode", main.transform, menu.FreeMode_pressed, 0, 0),
            Button("Other", main.transform, menu.Other_pressed, 0, -100),
            Button("Website", main.transform, null, 0, -200),
            Button("Quit", main.transform, menu.Quit_pressed, 0, -300) };
        // Website was made with no listener because its URLOpener has to exist before Open can be
        // added.
        URLOpener website = sliding.options[4].AddComponent<URLOpener>();
        website.URL = WebsiteURL;
        sliding.options[4].GetComponent<Button>().onClick.AddListener(website.Open);
        // Up starts hidden and Down shown; both call the sliding menu's own methods.
        sliding.upb = Button("Up", main.transform, sliding.Pushup, 300, 250, false);
        sliding.downb = Button("Down", main.transform, sliding.Pushdown, 300, -50);

        // Both submenus start inactive, so only the main list shows at first.
        GameObject math = Obj("MathMenu", canvas, active: false);
        // The lambdas pass the minigame index: 0 for Sorting, 1 for AddSub.
        Button("Sorting", math.transform, () => menu.MiniGame_pressed(0), 0, 100);
        Button("AddSub", math.transform, () => menu.MiniGame_pressed(1), 0, -100);

        GameObject minigame = Obj("MinigameMenu", canvas, active: false);
        Label("Minigame_name", minigame.transform, "", 0, 250);
        // Difficulty indices run from 0 for Easy to 2 for Hard.
        Button("Easy", minigame.transform, () => menu.Difficulty_pressed(0), 0, 100);
        Button("Medium", minigame.transform, () => menu.Difficulty_pressed(1), 0, 0);
        Button("Hard", minigame.transform, () => menu.Difficulty_pressed(2), 0, -100);
        menu.easyDescription = Label("EasyDescription", minigame.transform, "", 250, 100);
        // This Back calls the menu's Undo_pressed rather than loading a scene. It starts hidden at
        // (-800, 450) from the canvas centre.
        GameObject back = Button("Back", canvas, menu.Undo_pressed, -800, 450, false);

        menu.we = speech;
        menu.fa = fox;
        menu.MainMenu = main;
        menu.mathmenu = math;
        menu.minigamemenu = minigame;
        // menu.back holds the Button component, not its GameObject.
        menu.back = back.GetComponent<Button>();
        menu.gl = Loader(canvas);
        menu.GH = handler;
    }

    /// <summary>Easy has two cards, Normal and Hard four; Hard gives no hints: touching the fox
    /// shows an exclamation in its balloon instead. Key A shows one in every game.</summary>
    static void Game(int cards, bool hints)
    {
        GameObject manager = Obj("GameManager");
        // RoundHandler and PositionCheck live on one GameObject and are linked both ways below,
        // through round.game and check.RH.
        RoundHandler round = manager.AddComponent<RoundHandler>();
        PositionCheck check = manager.AddComponent<PositionCheck>();
        MakeCamera(true);
        // One set of 13 models is shared by every card in the scene.
        GameObject[] models = Models();
        GameObject[] targets = new GameObject[cards];
        // Cards are named ImageTarget_1 up to ImageTarget_<cards>, so Easy gets ImageTarget_1 and
        // ImageTarget_2.
        for (int i = 0; i < cards; i++)
            targets[i] = Card("ImageTarget_" + (i + 1), models).gameObject;

        Transform canvas = Canvas();
        FoxAnimations fox = Fox(Obj("FoxRoot").transform, new Vector3(-7f, -3.5f, 12f));
        TouchingFox touching = fox.gameObject.AddComponent<TouchingFox>();
        WritingEffect speech = Speech(canvas, "");
        GameObject popup = Obj("RoundPopup", canvas);
        Label("RoundPopupText", popup.transform, "");
        // The round window is shown from the start, at (800, 450).
        GameObject window = Obj("RoundWindow", canvas, 800, 450);
        Label("RoundWindowText", window.transform, "");
        // The Check button runs CheckPositions on the PositionCheck of the shared manager.
        Button("Check", canvas, check.CheckPositions, 800, -450);
        Back(canvas);

        // hints is the flag chosen in Register; only Hard passes false.
        touching.hints = hints;
        touching.foxdoes = fox;
        touching.foxsaysHints = speech;
        touching.game = check;
        // In the game scenes this balloon starts hidden.
        touching.foxsaysFreemode = Balloon(canvas, fox, false);
        Obj("TouchNumber").AddComponent<TouchNumber>();
        Sound("SFXButton");

        round.game = check;
        round.Targets = targets;
        round.Game_Title = Label("Title", canvas, "", 0, 480);
        round.Fox_Text = speech;
        round.RoundPopup = popup;
        round.RoundWindow = window;
        round.popSFX = Sound("popSFX");
        round.music1 = Sound("Music1");
        round.music2 = Sound("Music2");

        check.targets = targets;
        check.foxsays = speech;
        check.foxdoes = fox;
        check.SFXWin = Sound("SFXWin");
        check.SFXLose = Sound("SFXLose");
        check.ParticleWin = Obj("ParticleWin");
        // ParticleWin is a plain object that is given a ParticleSystem after it is stored.
        check.ParticleWin.AddComponent<ParticleSystem>();
        check.RH = round;
    }

    static void Results()
    {
        ResultsHandler results = Obj("ResultsHandler").AddComponent<ResultsHandler>();
        MakeCamera(false);
        Transform canvas = Canvas();
        // The header sits at the top centre. The three difficulty names all sit at the same spot,
        // 60 units under it.
        GameObject header = Obj("Header", canvas, 0, 450);
        results.TipologyName = Label("TipologyName", header.transform, "").gameObject;
        results.EasyName = Label("EasyName", header.transform, "Easy", 0, -60).gameObject;
        results.MediumName = Label("MediumName", header.transform, "Medium", 0, -60).gameObject;
        results.HardName = Label("HardName", header.transform, "Hard", 0, -60).gameObject;
        results.GUI = Obj("GUI", canvas);
        // The success and fail stars share one place, and both start hidden.
        results.STARSuccess = Obj("STARSuccess", results.GUI.transform, -500, 150, active: false);
        results.STARFail = Obj("STARFail", results.GUI.transform, -500, 150, active: false);

        results.Foxdoes = Fox(Obj("FoxRoot").transform, new Vector3(0f, -1f, 6f));
        results.Foxsays = Speech(canvas, "");
        results.MinigameMenu = Obj("MinigameMenu", canvas, active: false);
        Transform menu = results.MinigameMenu.transform;
        // Retry passes -1 and the others pass their difficulty index. Medium and Hard start hidden
        // at the same place, below Retry.
        results.RetryButton = Button("Retry", menu, () => results.RetryPressed(-1), 0, 100);
        results.MediumButton = Button("Medium", menu, () => results.RetryPressed(1), 0, 0, false);
        results.HardButton = Button("Hard", menu, () => results.RetryPressed(2), 0, 0, false);
        // The Home button lies inside the hidden minigame menu, so it shows only when that menu
        // does.
        Back(menu, "Home");

        results.PopSound = Sound("PopSound");
        results.WinSound = Sound("WinSound");
        results.LostSound = Sound("LostSound");
        results.GL = Loader(canvas);
    }

    static void Tutorial()
    {
        TutorialScript tutorial = Obj("Tutorial").AddComponent<TutorialScript>();
        MakeCamera(true);
        TrackableBehaviour foxCard = Obj("ImageTarget_Fox").AddComponent<TrackableBehaviour>();
        // The tutorial fox is a child of its card, placed at the card's origin, so it moves with
        // that card.
        FoxAnimations fox = Fox(foxCard.transform, Vector3.zero);
        tutorial.Fox = foxCard;
        tutorial.FoxAnim = fox;
        tutorial.ZeroBalloon = Model("ZeroBalloon", foxCard.transform, false);
        // The out argument writes each card's balloon straight into the tutorial's field.
        tutorial.Num1 = NumberCard("ImageTarget_1", 1, out tutorial.OneBalloon, "OneBalloon");
        tutorial.Num2 = NumberCard("ImageTarget_2", 2, out tutorial.TwoBalloon, "TwoBalloon");
        // The arrow has no parent and starts hidden. Its PulseGlow gets a duration of 1 and an
        // orange target colour (1, 0.5, 0).
        tutorial.Arrow = Model("Arrow", null, false);
        PulseGlow glow = tutorial.Arrow.AddComponent<PulseGlow>();
        glow.duration = 1f;
        glow.targetColor1 = new Color(1f, 0.5f, 0f);

        Transform canvas = Canvas();
        // The tutorial's balloon starts shown, unlike the one in the game scenes.
        tutorial.FoxBalloon = Balloon(canvas, fox, true);
        // Popup1 starts shown; Popups 2 to 5 start hidden.
        tutorial.Popup1 = Obj("Popup1", canvas);
        tutorial.Popup2 = Obj("Popup2", canvas, active: false);
        tutorial.Popup3 = Obj("Popup3", canvas, active: false);
        tutorial.Popup4 = Obj("Popup4", canvas, active: false);
        tutorial.Popup5 = Obj("Popup5", canvas, active: false);
        // The tutorial takes the AudioSource components, where the other scenes store the
        // GameObjects.
        tutorial.WinSound = Sound("WinSound").GetComponent<AudioSource>();
        tutorial.PopSound = Sound("PopSound").GetComponent<AudioSource>();
        tutorial.ParticleWin = Obj("ParticleWin");
        tutorial.ParticleWin.AddComponent<ParticleSystem>();
        Obj("TouchNumber").AddComponent<TouchNumber>();
        Sound("SFXButton");
    }

    static void FreeMode()
    {
        MakeCamera(true);
        GameObject[] models = Models();
        TrackableBehaviour foxCard = Obj("ImageTarget_Fox").AddComponent<TrackableBehaviour>();
        // Free mode also seats the fox on its own card.
        FoxAnimations fox = Fox(foxCard.transform, Vector3.zero);
        PositionCheck game = Obj("Game").AddComponent<PositionCheck>();
        Transform canvas = Canvas();
        TouchingFox touching = fox.gameObject.AddComponent<TouchingFox>();
        touching.foxdoes = fox;
        touching.game = game;
        touching.foxsaysFreemode = Balloon(canvas, fox, false);
        Obj("FoxControl").AddComponent<ChangeFoxAnimation>().fox = fox;

        // Two coloured cards, each with a shown balloon model as a child that gets
        // BalloonFloating.
        foreach (string colour in new[] { "Viola", "Rosso" })
        {
            CardValue card = Card("ImageTarget_" + colour, models);
            Model(colour + "_balloon", card.transform, true).AddComponent<BalloonFloating>();
        }
        Obj("TouchNumber").AddComponent<TouchNumber>();
        Sound("SFXButton");
        Obj("SpawnNumber").AddComponent<SpawnNumber>();
        Back(canvas);
    }

    // ---- shared pieces ----

    /// <summary>An object under parent at that local position; under a canvas it has a RectTransform.</summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        // A piece gets a RectTransform whenever its parent has one: the canvas, and through it
        // every object under the canvas.
        GameObject go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // The parent is set before the local values so that they are measured from it. Rotation
        // and scale are reset to plain.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        // Deactivating here hides the object and all of its children.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        Text label = Obj(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, Transform parent, Action onClick, float x, float y, bool active = true)
    {
        GameObject go = Obj(name, parent, x, y, active);
        Button button = go.AddComponent<Button>();
        // A null onClick leaves the button without a listener, so the caller can add one, as
        // Website and Back do.
        if (onClick != null) button.onClick.AddListener(onClick);
        return go;
    }

    static GameObject Sound(string name)
    {
        GameObject go = Obj(name);
        go.AddComponent<AudioSource>();
        return go;
    }

    /// <summary>A blank 3D model: a mesh with a placeholder material.</summary>
    static GameObject Model(string name, Transform parent, bool active)
    {
        GameObject go = Obj(name, parent, active: active);
        go.AddComponent<MeshFilter>();
        // Every model shares the same material asset.
        go.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/mat_fox_details");
        return go;
    }

    static void Back(Transform parent, string name = "Back")
    {
        // Every Back button sits at (-800, 450) and returns to the main menu scene.
        PreviousScene previous = Button(name, parent, null, -800, 450).AddComponent<PreviousScene>();
        previous.SceneName = MainMenuPath;
        previous.GetComponent<Button>().onClick.AddListener(previous.UndoPressed);
    }

    static void MakeCamera(bool ar)
    {
        GameObject go = Obj(ar ? "ARCamera" : "Main Camera");
        // The MainCamera tag is what Camera.main looks for, and Host's touch input uses
        // Camera.main.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        // Only AR cameras get AutoFocusCamera.
        if (ar) go.AddComponent<AutoFocusCamera>();
    }

    /// <summary>An overlay canvas: its centre is the screen's centre.</summary>
    static Transform Canvas()
    {
        // Built without Obj, so the canvas is always a root. Its centre is fixed from the screen
        // size at build time, (960, 540) at 1920 by 1080, and a later resolution change does not
        // move it.
        GameObject go = new GameObject("Canvas", typeof(RectTransform));
        go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        return go.transform;
    }

    /// <summary>The fox, tagged for touches, with the bones that FoxAnimations drives.</summary>
    static FoxAnimations Fox(Transform parent, Vector3 position)
    {
        GameObject fox = Obj("Fox", parent);
        // Obj can only place in x and y, so the full position is set afterwards.
        fox.transform.localPosition = position;
        fox.tag = "fox";
        fox.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/mat_fox");
        fox.AddComponent<BoxCollider>();
        Transform body = Obj("Body.UP", fox.transform).transform;
        Transform face = Obj("Face.DOWN", body).transform;
        // The cheek and ear bones hang from Face.DOWN, which hangs from Body.UP.
        foreach (string bone in new[] { "Cheek.RIGHT.center", "Cheek.LEFT.center", "Ear.LEFT", "Ear.RIGHT" })
            Obj(bone, face);
        Transform tail = fox.transform;
        foreach (string bone in new[] { "Tail.1", "Tail.2", "Tail.3", "Tail.4", "Tail.5", "Tail.5_end" })
            tail = Obj(bone, tail).transform;
        Obj("Arm.LEFT", Obj("Shoulder.LEFT", body).transform);
        Obj("Arm.RIGHT", Obj("Shoulder.RIGHT", body).transform);
        // FoxAnimations is added last, after all the bones exist.
        return fox.AddComponent<FoxAnimations>();
    }

    /// <summary>The fox's words: a bobbing parent with the typed text.</summary>
    static WritingEffect Speech(Transform canvas, string text)
    {
        // The label starts empty and the words go into fullText instead; the bobbing parent sits
        // at (-500, 300).
        GameObject go = Label("FoxText", Obj("FoxSpeech", canvas, -500, 300).transform, "").gameObject;
        go.AddComponent<Outline>();
        go.AddComponent<AudioSource>();
        WritingEffect writing = go.AddComponent<WritingEffect>();
        writing.delay = 0.05f;
        writing.fullText = text;
        return writing;
    }

    /// <summary>The balloon that follows the fox on screen.</summary>
    static BalloonFollow Balloon(Transform canvas, FoxAnimations fox, bool active)
    {
        GameObject go = Label("BalloonText", Obj("Balloon", canvas, active: active).transform, "").gameObject;
        go.AddComponent<Outline>();
        go.AddComponent<AudioSource>();
        BalloonFollow balloon = go.AddComponent<BalloonFollow>();
        balloon.Fox = fox.gameObject;
        // The cast needs a RectTransform, which Canvas() always provides.
        balloon.canvasRect = (RectTransform)canvas;
        balloon.delay = 0.05f;
        balloon.fullText = "";
        return balloon;
    }

    /// <summary>The loading panel (hidden) with three hints and the Continue button.</summary>
    static GameLoader Loader(Transform canvas)
    {
        GameLoader loader = Obj("GameLoader").AddComponent<GameLoader>();
        // The panel starts hidden, and with it every hint, the load text and Continue.
        loader.loading = Obj("Loading", canvas, active: false);
        Transform panel = loader.loading.transform;
        loader.Hint = new[] {
            Label("Hint1", panel, "Keep all the cards in front of the camera.").gameObject,
            Label("Hint2", panel, "Touch a number to count its apples!").gameObject,
            Label("Hint3", panel, "Touch the fox when you need a hint!").gameObject };
        // Only the first hint starts active.
        loader.Hint[1].SetActive(false);
        loader.Hint[2].SetActive(false);
        loader.LoadText = Label("LoadText", panel, "Loading...", 0, -300);
        loader.start_button = Button("Continue", panel, loader.Loading, 0, -400);
        return loader;
    }

    /// <summary>The 13 card models (digits 0-9, ?, +, -), kept as assets under a hidden holder.</summary>
    static GameObject[] Models()
    {
        // The holder is inactive, so the models under it stay hidden even though they are active
        // themselves.
        Transform holder = Obj("Models", active: false).transform;
        GameObject[] models = new GameObject[13];
        for (int i = 0; i < 13; i++)
            models[i] = Model(i < 10 ? "Number" + i : new[] { "Question", "Plus", "Minus" }[i - 10], holder, true);
        return models;
    }

    static CardValue Card(string name, GameObject[] models)
    {
        GameObject target = Obj(name);
        target.AddComponent<TrackableBehaviour>();
        CardValue card = target.AddComponent<CardValue>();
        // Each card holds the shared array itself, not a copy.
        card.obj = models;
        card.mat = Resources.Load<Material>("Materials/mat_fox_details");
        return card;
    }

    /// <summary>A tutorial card: its number model, touchable, and its balloon (hidden).</summary>
    static TrackableBehaviour NumberCard(string name, int value, out GameObject balloon, string balloonName)
    {
        GameObject target = Obj(name);
        TrackableBehaviour trackable = target.AddComponent<TrackableBehaviour>();
        target.AddComponent<CardValue>().value = value;
        GameObject number = Model("Number" + value, target.transform, true);
        // The number model gets the card tag and a collider, so touches can hit it.
        number.tag = "card";
        number.AddComponent<BoxCollider>();
        // The balloon is a hidden child of the card.
        balloon = Model(balloonName, target.transform, false);
        return trackable;
    }
}
