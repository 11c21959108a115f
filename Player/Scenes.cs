// The host's scene builder: for each scene the plainest objects that the scripts look up or that
// carry them, with the fields that the engine's scene files would set. The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Maps a scene name to the code that builds it; Host.Start hands Get to the engine as
    /// Engine.scenes. The static constructor adds the stage scenes to this table.
    /// </summary>
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        { "Init", Init },
        { "00.InitGame", InitGame },
        { "01.Title", Title },
        { "02.StageSelect", StageSelect },
        { "03.ScoreAttack", ScoreAttack },
        { "04.Help", Help },
        { "05.OptionNGUI", Option },
        { "Stage-bar-demo", Demo },
        { "TrialEnding", TrialEnding },
    };

    /// <summary>
    /// The order matters: a place's index times ten plus the stage number names that stage's
    /// SBAppend script, so bar 10 gives SBAppend10 and airport 1 gives SBAppend11.
    /// </summary>
    static readonly string[] places = { "bar", "airport", "forest", "europe", "kairou" };

    static Scenes()
    {
        // 4 fixed names plus 5 places × 10 stages, 54 stage scenes in all, named like
        // "Stage-bar-01".
        var stages = new List<string> { "Stage-scoreattack-easy", "Stage-scoreattack-normal", "Stage-scoreattack-hard", "Ending" };
        foreach (string place in places)
            for (int no = 1; no <= 10; no++) stages.Add("Stage-" + place + "-" + no.ToString("00"));
        // Since C# 5, foreach gives each pass a new variable, so every lambda keeps its own stage
        // name.
        foreach (string stage in stages) builders[stage] = () => Stage(stage);
    }

    /// <summary>The builder of a scene, or null where the host has no such scene.</summary>
    public static Action Get(string name)
    {
        // Unknown names give null; any name not in the table has no builder here.
        return builders.TryGetValue(name, out Action build) ? build : null;
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new()
    {
        // Returns the new component; its object is reached through .gameObject.
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>An NGUI button: a tap on it sends functionName to target.</summary>
    static GameObject Button(GameObject button, GameObject target, string functionName)
    {
        var message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = functionName;
        // Returns the button's object, not the component, so calls can nest, as the result window
        // does.
        return button;
    }

    /// <summary>A GUITexture with its inset in the units that its script scales.</summary>
    static GUITexture Gui(string name, float x, float y, float width, float height)
    {
        var gui = Make<GUITexture>(name);
        gui.pixelInset = new Rect(x, y, width, height);
        return gui;
    }

    static void Init()
    {
        // Only the scripts: the first scene carries no art or UI.
        Make<InitScript>("InitScript");
        Make<StoreKitScript>("StoreKitObject");
    }

    static void InitGame()
    {
        Make<AdScript>("AdScript");
        Make<LobiScript>("LobiScript");
        Make<SNSScript>("SNSScript");
        Gui("GUI_defaultTitle", 0, 0, 288, 512);
        Gui("GUI_Loading", 0, 0, 0, 0);
        Gui("background_loading", 0, 0, 288, 512);
        // Sound sources for the title music and menu effects; they play nothing unless a script
        // starts them.
        Make<AudioSource>("BGM_Title");
        Make<AudioSource>("SE_Menu");
        // The scene's script is made last, once every object above exists.
        Make<InitGameScript>("InitGameScript");
    }

    static void Title()
    {
        Gui("GUI_background", 0, 0, 340, 512);
        Gui("GUI_Title", 24, 330, 240, 80);
        Gui("GUI_Title2", -120, 300, 240, 30);
        Gui("GUI_logoTrial", -30, 280, 60, 20);
        // The buttons' x and y are screen pixels; TitleScript scales only their size.
        Gui("GUI_btnPlay", 188, 560, 100, 40);
        Gui("GUI_btnHighscore", 188, 450, 100, 40);
        Gui("GUI_btnHelp", 188, 340, 100, 40);
        Gui("GUI_btnOption", 188, 230, 100, 40);
        Gui("GUI_btnMoreGames", 0, 40, 60, 30);
        Make<TitleScript>("TitleScript");
    }

    /// <summary>The background, title and Back of a menu screen; its script scales them by height / 512.</summary>
    static void MenuFrame()
    {
        Gui("GUI_background", 0, 0, 288, 512);
        Gui("GUI_title", 44, 460, 200, 40);
        Gui("GUI_titleLine", 0, 450, 288, 4);
        Gui("GUI_btnBack", 10, 20, 60, 30);
    }

    /// <summary>
    /// maxValue 4 gives pages 0 to 4, which matches ImageDisplay's five slots. Only page 0 gets a
    /// texture here, and ImageDisplay draws nothing for an empty slot.
    /// </summary>
    static ImageDisplay Swipe(int maxValue)
    {
        var swipe = Make<SwipeControl>("SwipeControlJS");
        swipe.maxValue = maxValue;
        var display = swipe.gameObject.AddComponent<ImageDisplay>();
        display.img[0] = new Texture2D("page0");
        return display;
    }

    static void StageSelect()
    {
        MenuFrame();
        Gui("GUI_btnUnlock", -40, 20, 60, 30);
        Swipe(4);
        var script = Make<StageSelectScript>("StageSelectScript");
        string[] kinds = { "btnUnlocked", "btnLocked", "btnCleared", "btnOffer" };
        // Prefab slot i takes kinds[i]: 0 unlocked, 1 locked, 2 cleared, 3 offer.
        for (int i = 0; i < 4; i++)
        {
            var button = Gui(kinds[i], 0, 0, 40, 40);
            script.buttonPrefab[i] = Engine.Prefab(button.gameObject);
        }
        // These five textures go to the script's own array; the swipe display keeps only page 0,
        // so other pages draw nothing.
        for (int i = 0; i < 5; i++) script.imageTexture[i] = new Texture2D("page" + i);
    }

    static void ScoreAttack()
    {
        MenuFrame();
        Gui("GUI_btnRanking", 218, 20, 60, 30);
        Gui("GUI_btnSelectEasy", 94, 340, 100, 40);
        Gui("GUI_btnSelectNormal", 94, 280, 100, 40);
        Gui("GUI_btnSelectHard", 94, 220, 100, 40);
        Gui("GUI_frame", 20, 200, 248, 200);
        Make<ScoreAttackScript>("ScoreAttackScript");
    }

    static void Help()
    {
        MenuFrame();
        ImageDisplay pages = Swipe(4);
        // Fills pages 1 to 4, which Swipe left empty, so each Help page has an image to draw.
        for (int i = 1; i < 5; i++) pages.img[i] = new Texture2D("page" + i);
        Make<HelpScript>("HelpScript");
    }

    static void Option()
    {
        MenuFrame();
        Make<UICheckbox>("SoundCheckbox");
        Make<UICheckbox>("NotificationCheckbox");
        var controls = Make("ControlType");
        foreach (string name in new[] { "Checkbox-Swing", "Checkbox-Flick", "Checkbox-Both" })
            Make<UICheckbox>(name, controls).radioButtonRoot = controls.transform;
        Make<UILabel>("AddonLabel").text = "Remove ads";
        Make<UILabel>("AddonBuyLabel").text = "Buy";
        Make<UILabel>("AddonRestoreLabel").text = "Restore";
        // The handler object comes before the buttons so they can target it; its script is added
        // last, once every object of the screen exists.
        var handler = Make("OptionScriptNGUI");
        Button(Make("AddonBuyButton"), handler, "OnPurchaseProduct");
        Make("AddonBuyButtonDisabled");
        Button(Make("AddonRestoreButton"), handler, "OnRestoreProduct");
        Make<Camera>("2D Camera");
        handler.AddComponent<OptionScriptNGUI>();
    }

    /// <summary>
    /// A flat Collider with a facing normal and a layer; stages use layer 8 for the throw screen, 9
    /// for the floor and 0 for the glass.
    /// </summary>
    static Collider Plane(string name, Vector3 position, Vector3 normal, int layer, GameObject parent = null)
    {
        var plane = Make<Collider>(name, parent);
        plane.transform.position = position;
        plane.normal = normal;
        plane.gameObject.layer = layer;
        return plane;
    }

    /// <summary>The common layout of a stage: camera and its intro path, the throw screen, the
    /// floor, the glass, the ball and the game's UI.</summary>
    static void Stage(string scene)
    {
        // Only names beginning "Stage-scoreattack" count as score attack.
        bool scoreAttack = scene.StartsWith("Stage-scoreattack");
        var camera = Make<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 20, 0);
        camera.gameObject.AddComponent<AudioSource>();
        var path = Make<iTweenPath>("StartCameraPath");
        path.pathName = "StartCameraPath";
        path.nodes.Add(new Vector3(0, 60, 80));
        // The intro path ends at the camera's own position, so the camera comes to rest where it
        // started.
        path.nodes.Add(camera.transform.position);
        Plane("BallPositionScreen", new Vector3(0, 0, 10), new Vector3(0, 0, -1), 8);
        Plane("Floor", Vector3.zero, Vector3.up, 9);
        // Only airport and europe have their own glass; bar, forest, kairou, score attack and
        // Ending all use GlassBar.
        var glass = Make(scene.Contains("airport") ? "GlassAirport" : scene.Contains("europe") ? "GlassEurope" : "GlassBar");
        glass.transform.position = new Vector3(0, 0, 100);
        // Both glass planes are children of the glass object, so moving it moves them.
        Plane("Glass", new Vector3(0, 0, 100), new Vector3(0, 0, -1), 0, glass);
        Plane("GlassPoint", new Vector3(0, 5, 100), Vector3.up, 0, glass);
        // The UI is built before InputManager is added, so the objects it looks up already exist.
        GameUI();

        var input = camera.gameObject.AddComponent<InputManager>();
        input.ballOBJ = Ball();
        input.ballNo = 5;
        input.isScoreAttack = scoreAttack;
        // Score-attack stages and Ending get no super ball.
        if (!scoreAttack && scene != "Ending") input.superBall = SuperBall();
        string[] parts = scene.Split('-');
        // "Stage-forest-03" splits into three parts and gives place forest, number 3.
        // "Stage-scoreattack-easy" fails the number parse and "Ending" has a single part, so
        // neither gets pieces.
        if (parts.Length == 3 && int.TryParse(parts[2], out int no)) Pieces(camera.gameObject, parts[1], no);
    }

    /// <summary>What a stage of that place and number holds beside the common layout; SBAppendNN
    /// goes on the Main Camera of stage NN.</summary>
    static void Pieces(GameObject camera, string place, int no)
    {
        var targets = new List<GameObject>();
        if (place == "airport")
        {
            Conveyor();
            if (no == 1) Make<Airport01Script>("Airport01Script");
            if (no == 5) Make<Airport05Script>("Airport05Script");
            if (no == 9) Make<Airport09Script>("Airport09Script");
            if (no == 10) Make<Airport10Script>("Airport10Script");
            if (no == 2 || no == 8) targets.Add(Elevator());
            // The suitcases are found by name, which works because Conveyor made them at the start
            // of this branch.
            if (no == 10) targets.AddRange(new[] { Make("Barrier"), GameObject.Find("suitcase01"), GameObject.Find("suitcase02"), GameObject.Find("suitcase03") });
        }
        else if (place == "forest")
        {
            var reduce = Make<ForestReduceScript>("ForestReduce");
            reduce.targetObjects = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var tree = Make<ForestObjScript>("ForestObj" + (i + 1));
                tree.gameObject.AddComponent<Rigidbody>();
                tree.transform.position = new Vector3(i * 20 - 20, 10, 60);
                reduce.targetObjects[i] = tree.gameObject;
            }
        }
        else if (place == "europe")
        {
            // moveFrom is set after the position, so the mover goes from (-20, 0, 0) to (20, 0, 0)
            // and, with isRepeat, back again.
            var mover = Mover("GlassMover", new Vector3(20, 0, 0), true);
            mover.transform.position = new Vector3(-20, 0, 0);
            mover.moveFrom = mover.transform.position;
            mover.gameObject.AddComponent<MoveGlassScript>().glass = GameObject.Find("GlassEurope");
        }
        else if (place == "kairou")
        {
            // The kairou pieces are linked: the door holds its open and closed objects and sends
            // "Show" to the notice, which holds the wall that moves.
            Make<Kairou01Script>("Turner").delay = 0.5f;
            var notice = Make<Kairou03Script>("Notice");
            notice.objects[0] = Mover("Wall", new Vector3(0, 0, 30), false).gameObject;
            var door = Make<Kairou02Script>("Door");
            door.@object[0] = Make("DoorOpen", door.gameObject);
            door.@object[1] = Make("DoorClosed", door.gameObject);
            door.noticeObject = notice.gameObject;
            door.noticeMessage = "Show";
            var lantern = Mover("Lantern", new Vector3(20, 30, 50), true);
            lantern.transform.position = new Vector3(0, 30, 50);
            lantern.moveFrom = lantern.transform.position;
            lantern.gameObject.AddComponent<ShadowScript>().shadow = Make("LanternShadow");
        }
        // The same arithmetic as in places: airport 5 looks up SBAppend15. GetType gives null when
        // no such script exists, and the stage then has no extra script.
        Type append = typeof(InputManager).Assembly.GetType("SBAppend" + ((Array.IndexOf(places, place)) * 10 + no));
        if (append == null) return;
        Component script = camera.AddComponent(append);
        var field = append.GetField("targetObjects");
        var array = (GameObject[])field.GetValue(script);
        // Targets are padded up to the length of the array that the script starts with. Airport 2
        // has [EvPole]; if that array holds three, Block2 and Block3 are added. A longer target
        // list is kept whole.
        for (int i = targets.Count; i < array.Length; i++)
        {
            var block = Make<Rigidbody>("Block" + (i + 1));
            targets.Add(block.gameObject);
        }
        field.SetValue(script, targets.ToArray());
    }

    /// <summary>
    /// Every mover waits 0.5 and uses 1 for both repeat intervals.
    /// </summary>
    static MoveOjbectScript Mover(string name, Vector3 moveTo, bool repeat)
    {
        var mover = Make<MoveOjbectScript>(name);
        mover.moveTo = moveTo;
        mover.delay = 0.5f;
        mover.isRepeat = repeat;
        mover.repeatInterval1 = 1;
        mover.repeatInterval2 = 1;
        return mover;
    }

    static void Conveyor()
    {
        var conveyor = Make<AirportConveyorScript>("ConveyorStartPos");
        for (int i = 0; i < 3; i++)
        {
            conveyor.texBelt1[i] = new Material("belt1-" + i);
            conveyor.texBelt2[i] = new Material("belt2-" + i);
        }
        Make<Renderer>("AIR-BELT01");
        Make<Renderer>("AIR-BELT02");
        // All ten suitcases, suitcase01 to suitcase10, start at the path's first node.
        for (int i = 1; i <= 10; i++) Make("suitcase" + i.ToString("00")).transform.position = new Vector3(-40, 5, 70);
        var path = Make<iTweenPath>("ConveyorPath");
        path.pathName = "ConveyorPath";
        // The four corners form a closed rectangle, so a suitcase that reaches the last node is
        // one side away from the first.
        path.nodes.AddRange(new[] { new Vector3(-40, 5, 70), new Vector3(40, 5, 70), new Vector3(40, 5, 90), new Vector3(-40, 5, 90) });
    }

    /// <summary>The elevator pole, its button and doors.</summary>
    static GameObject Elevator()
    {
        var pole = Make<AirportElevatorScript>("EvPole").gameObject;
        pole.AddComponent<AudioSource>();
        Make<Collider>("EvButton", pole);
        Make("EvDoor01");
        Make("EvDoor02");
        // The pole is returned so it can fill a slot in the stage's SBAppend targets.
        return pole;
    }

    static void Demo()
    {
        // The demo has a camera, floor and ball only: no glass, UI or InputManager, and the camera
        // sits higher.
        var camera = Make<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 80, 50);
        camera.gameObject.AddComponent<AudioSource>();
        Plane("Floor", Vector3.zero, Vector3.up, 9);
        camera.gameObject.AddComponent<DemoStageScript>().ballOBJ = Ball();
    }

    static void TrialEnding()
    {
        Gui("GUI_trialEndingBG", 0, 0, 288, 512);
        Gui("GUI_btniTunesLink", 94, 200, 100, 40);
        Gui("GUI_btnBack", 10, 20, 60, 30);
        Make<TrialEndingScript>("TrialEndingScript");
    }

    static GameObject Ball()
    {
        var ball = Make<BallScript>("ball");
        ball.gameObject.AddComponent<Rigidbody>();
        ball.gameObject.AddComponent<AudioSource>();
        var shadow = Make<Renderer>("shadow");
        shadow.sharedMaterial = new Material("shadow");
        // The shadow becomes a prefab of its own, which each ball holds as shadowPrefab.
        ball.shadowPrefab = Engine.Prefab(shadow.gameObject);
        var material = new Material("ball");
        for (int i = 0; i < 3; i++)
        {
            var lod = Make<Renderer>("ball_lod" + (i + 1), ball.gameObject);
            // All three LOD renderers share one material.
            lod.sharedMaterial = material;
            ball.lodObject[i] = lod.gameObject;
        }
        ball.luckyBall = Make("luckyBall", ball.gameObject);
        // The ball becomes a prefab, which InputManager keeps as ballOBJ.
        return Engine.Prefab(ball.gameObject);
    }

    static GameObject SuperBall()
    {
        var ball = Make<BallScript2>("SuperBall");
        ball.gameObject.AddComponent<Rigidbody>();
        for (int i = 0; i < 4; i++) ball.subObjects[i] = Make("SuperBallPart" + i, ball.gameObject);
        // The super ball is an object in the scene, not a prefab, and starts inactive, so "click"
        // and "collide" ignore it until a script activates it.
        ball.gameObject.active = false;
        return ball.gameObject;
    }

    static void GameUI()
    {
        var ui = Make<GameUIScript>("GameUI").gameObject;
        Make("GameHeader", ui);
        foreach (string effect in new[] { "Ready", "Start", "NewRecord", "Good", "Great", "Wonderful", "Excellent", "Amazing", "BuzzerBeater", "2Combo", "3Combo", "4Combo", "5Combo", "10Combo" })
            Make<TweenColor>("Effect" + effect, ui);
        foreach (string se in new[] { "GlassIn", "ClapHands", "BonusPoint", "GlassHit", "Tick", "Buzzer" })
            Make<AudioSource>("SE_" + se, ui);
        Button(Make("PauseButton", ui), ui, "OnPauseButton");
        var pause = Make("PauseWindow", ui);
        foreach (string button in new[] { "ResumeButton", "RetryButton", "MenuButton", "TopButton" })
            Button(Make(button, pause), ui, "On" + button);
        var result = Make("ResultWindow", ui);
        foreach (string sprite in new[] { "SpriteStageClear", "SpriteStageFailed", "SpriteStageResult" }) Make(sprite, result);
        foreach (string button in new[] { "NextButton", "TwitterButton", "FacebookButton" })
        {
            // Button returns the button, so the UISlicedSprite becomes its child, and a
            // "…Disabled" object sits beside it in the result window.
            Make("UISlicedSprite", Button(Make(button, result), ui, "On" + button));
            Make(button + "Disabled", result);
        }
        var addon = Make("AddonWindow", ui);
        Button(Make("AddonButton", addon), ui, "OnAddonButton");
        Button(Make("RestoreButton", addon), ui, "OnRestoreButton");
        Button(Make("SniperBallButton", ui), ui, "OnSniperBallButton");
        Make<UILabel>("SniperBallRemainTime", ui);
        Make("BallImage", ui);
        foreach (string label in new[] { "StageNoLabel", "BallNoLabel", "ScoreLabel", "HiScoreLabel", "TimerLabel", "ResultHighScoreLabel", "ResultScoreLabel" })
            Make<UILabel>(label, ui);
        // The 2D Camera is made at the top level, not under the UI object.
        Make<Camera>("2D Camera");
    }
}
