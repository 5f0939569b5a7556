/*
 * Builds the road-crossing level in code. Build first makes the camera, the service and pool
 * managers and the parallax scenery. It then calls BuildRunner, BuildMenus and BuildMessages, and
 * last fills in the GameManager's characters. Helpers such as Obj, Prefab, Label, Button,
 * NavButton and Tweened create objects and attach components with fixed settings. Order matters:
 * BuildMessages finds UI Root, MainMenu, Settings, ConstantMessages and Main Camera by name, and
 * Build finds the runner by its GameController tag, so each builder runs only after the objects it
 * looks up exist.
 */
using System.Collections.Generic;
using RoadCrossing;
using RoadCrossing.Types;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene, built in code as Unity's scene file would hold it: the managers, the road-crossing
/// runner, the NGUI menus and the debug screens, with inspector values set as a designer would.
/// Prefabs are made outside the scene; Instantiate copies them.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Name under which the host registers Build and then loads it; Build itself never reads it.
    /// </summary>
    public const string Level = "MainMenu";

    /// <summary>
    /// Creates a named object, optionally under a parent, at a local position, and leaves it active
    /// or inactive as asked; components can still be added to an inactive object.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        // The parent is set before the position, so x, y and z are relative to the parent; with no
        // parent they are world coordinates.
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// MakingPrefabs is raised only around the constructor, so it covers this one GameObject and is
    /// cleared before any component or child is added to it.
    /// </summary>
    static GameObject Prefab(string name)
    {
        Engine.MakingPrefabs = true;
        GameObject g = new GameObject(name);
        Engine.MakingPrefabs = false;
        return g;
    }

    /// <summary>
    /// When a key is given, a UILocalize carrying that key is attached beside the label.
    /// </summary>
    static UILabel Label(string name, Transform parent, string text, string key = null)
    {
        UILabel label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        if (key != null) label.gameObject.AddComponent<UILocalize>().key = key;
        return label;
    }

    /// <summary>
    /// A 10 by 10 by 1 box collider receives touches for the UIButton. A target's method, named by
    /// string, is added to onClick through EventDelegate; with no target the caller adds the
    /// handlers afterwards.
    /// </summary>
    static UIButton Button(string name, Transform parent, MonoBehaviour target = null, string method = null)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        UIButton button = g.AddComponent<UIButton>();
        if (target != null) button.onClick.Add(new EventDelegate(target, method));
        // The name is used both as the label's text and as its localization key, e.g.
        // Button("Continue", ...) gets a label keyed "Continue".
        Label("Label", g.transform, name, name);
        return button;
    }

    /// <summary>
    /// The click is routed by name to GUIButton.SetAction, which holds the actions and the back
    /// flag. The back buttons (Back, CharBack, Home) pass null actions with back set to true.
    /// </summary>
    static GUIButton NavButton(string name, Transform parent, GUIActions action, bool back = false)
    {
        UIButton button = Button(name, parent);
        GUIButton nav = button.gameObject.AddComponent<GUIButton>();
        nav.BackButton = back;
        nav.MyGUIAction = action;
        button.onClick.Add(new EventDelegate(nav, "SetAction"));
        return nav;
    }

    /// <summary>
    /// Bundles a message string with the objects it applies to, e.g. Do("Deactive", screens) covers
    /// all six menu screens in one entry.
    /// </summary>
    static GUISingleAction Do(string message, params GameObject[] actors)
    {
        return new GUISingleAction { MessageToSetAction = message, MyGUIObjects = new List<GameObject>(actors) };
    }

    /// <summary>
    /// Keeps the actions in the order given. Where both appear, the menus list Deactive before
    /// Active; in InitGUIAction the Deactive group includes main itself, which the following Active
    /// entry then names.
    /// </summary>
    static GUIActions Actions(params GUISingleAction[] actions)
    {
        return new GUIActions { MyGUIObjects = new List<GUISingleAction>(actions) };
    }

    /// <summary>
    /// Adds two disabled TweenPosition components: in goes from hidden to shown and out goes back,
    /// each taking 0.3 s. Both are handed to an ActivateTween set to transform tweening, with tween
    /// status checking and collider toggling on. The character screen passes shown (0,-200,0) and
    /// hidden (0,-600,0), a 400-unit slide.
    /// </summary>
    static ActivateTween Tweened(GameObject g, Vector3 shown, Vector3 hidden, bool check = true)
    {
        TweenPosition tin = g.AddComponent<TweenPosition>(), tout = g.AddComponent<TweenPosition>();
        tin.from = hidden; tin.to = shown; tin.duration = 0.3f; tin.enabled = false;
        tout.from = shown; tout.to = hidden; tout.duration = 0.3f; tout.enabled = false;
        ActivateTween act = g.AddComponent<ActivateTween>();
        act.type = TweenType.TransformTween;
        act.inTween = tin; act.outTween = tout;
        act.CheckTweenStatus = check;
        act.ActDeacCollider = true;
        return act;
    }

    /// <summary>
    /// Scales between 0.8 and 1 in x and y, with z kept at 1, taking 0.2 s each way. Unlike
    /// Tweened, it leaves CheckTweenStatus and ActDeacCollider at their defaults.
    /// </summary>
    static ActivateTween ScaleTweened(GameObject g)
    {
        TweenScale tin = g.AddComponent<TweenScale>(), tout = g.AddComponent<TweenScale>();
        tin.from = new Vector3(0.8f, 0.8f, 1); tin.to = Vector3.one; tin.duration = 0.2f; tin.enabled = false;
        tout.from = Vector3.one; tout.to = new Vector3(0.8f, 0.8f, 1); tout.duration = 0.2f; tout.enabled = false;
        ActivateTween act = g.AddComponent<ActivateTween>();
        act.type = TweenType.ScaleTween;
        act.inScaleTween = tin; act.outScaleTween = tout;
        return act;
    }

    /// <summary>
    /// Sprite named Blank on a new 1×1 texture, its size field set to width by height, e.g. 64×64
    /// for character thumbnails and 20×10 for world skies.
    /// </summary>
    static Sprite Blank(float width = 1, float height = 1)
    {
        return new Sprite { name = "Blank", texture = new Texture2D(1, 1), size = new Vector2(width, height) };
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    public static void Build()
    {
        // Camera
        GameObject camObject = Obj("Main Camera");
        // Camera.main looks up this tag. BuildMessages later fetches this object's AudioListener
        // for the audio setting.
        camObject.tag = "MainCamera";
        Camera cam = camObject.AddComponent<Camera>();
        camObject.AddComponent<AudioListener>();
        camObject.AddComponent<RCGInputCam>();

        // First in the script execution order: its Start makes the character thumbnails.
        GameManager game = Obj("GameManager").AddComponent<GameManager>();

        // Services
        AdsManager ads = Obj("AdsManager").AddComponent<AdsManager>();
        ads.ChartboostLocationAds = new List<AdsManager.TypeOfLocAds> { AdsManager.TypeOfLocAds.Default };
        // The chained assignment sets all three debug flags to true.
        ads.ChartboostDebug = ads.UnityAdsDebug = ads.AdColonyDebug = true;
        ads.UnityAdsGameidAndroid = "game-android";
        ads.AdColonyAndroid = "app-android";
        ads.AdColonyAdZonesAndroid = new[] { "zone-video" };

        AnalyticsManager analytics = Obj("AnalyticsManager").AddComponent<AnalyticsManager>();
        analytics.ParseDebug = analytics.FacebookDebug = true;
        analytics.ParseVariables = new List<ParseVariable>
        {
            new ParseVariable { VariableID = "Score", DefaultValue = "0" },
            new ParseVariable { VariableID = "CurrentLevel", DefaultValue = "1" },
        };

        GameObject extraObject = Obj("ExtraManager");
        ExtraManager extra = extraObject.AddComponent<ExtraManager>();
        extra.TimesToSetRateUs = new List<CustomRateUsTime>
        {
            new CustomRateUsTime { SessionPlaying = 1, TimePlaying = 3f },
            new CustomRateUsTime { SessionPlaying = 3, AndGreatherThanThisSession = true, TimePlaying = 3f },
        };
        extra.RateUsCallImmediately = false;
        // Uses the camera created at the top of Build, so that camera must already exist here.
        extra.SSCameraToUse = cam;
        Obj("Diffusion", extraObject.transform).AddComponent<Diffusion>();

        GameServicesManager services = Obj("GameServicesManager").AddComponent<GameServicesManager>();
        // The store entries link by ItemID: the pack and CatNip both name tequila_currency,
        // declared first. A pack holds 100 of that currency and CatNip costs 30, so one pack buys
        // three CatNips with 10 left over.
        services.StoreServicesLocalCurrencys.Add(new GameServicesManager.StoreServicesCurrency { Name = "Tequila", ItemID = "tequila_currency" });
        services.StoreServicesCurrencysPacks.Add(new GameServicesManager.StoreServicesCurrencyPack { Name = "Tequila pack", ItemID = "com.android.tequilago", CurrencyAssociated = "tequila_currency", AmountInPack = 100, ItemIDInStore = "com.android.tequilago", Price = 0.99 });
        services.StoreServicesVirtualGoods.Add(new GameServicesManager.StoreServicesVirtualGood { Name = "CatNip", ItemID = "com.android.catnip", PurchaseCurrency = "tequila_currency", Price = 30 });
        // This entry has its own store ID and no currency link, unlike CatNip.
        services.StoreServicesLifeTimes.Add(new GameServicesManager.StoreServicesLifeTime { Name = "UltimateCat", ItemID = "com.android.ultimatecat", ItemIDInStore = "com.android.ultimatecat", Price = 2.99 });

        // Pools
        ObjectManager objects = Obj("ObjectManager").AddComponent<ObjectManager>();
        // The pools take the PoolObjectSimple component that Pooled returns, not its GameObject.
        objects.OM_listPools = new List<ObjectPool> { new ObjectPool("Feather", Pooled("Feather"), 2, false, 0, false, null) };

        PoolData pools = Obj("PoolData").AddComponent<PoolData>();
        pools.MyPool = new List<ObjectPoolData>();
        pools.CoinPool = new ObjectPoolData("Coin", Pooled("Coin"), 3, false, 0, false, null);
        pools.AccornPool = new ObjectPoolData("Accorn", Pooled("Accorn"), 0, false, 0, false, null);
        pools.AnimatedPropPool = new ObjectPoolData("AnimatedProp", Pooled("Butterfly"), 0, true, 5, false, null);
        // The two probabilities sum to 100.
        pools.CoinProb = 70;
        pools.AnimatedPropProb = 30;

        // Scenery: two worlds of parallax stacks and the sky
        GameObject skyObject = Obj("Sky", null, true, 0, 0, 20);
        ChangeSky sky = skyObject.AddComponent<ChangeSky>();
        sky.SkyRender = skyObject.AddComponent<SpriteRenderer>();
        // ChangeSky gets the SpriteRenderer on its own object and a new material named SkyBlend.
        sky.SkyMaterial = new Material { name = "SkyBlend" };

        TilingParallxing tiling = Obj("TilingParallxing").AddComponent<TilingParallxing>();
        tiling.SkyManager = sky;
        tiling.RefCam = camObject.transform;
        // Each scenery ID gets a pool keyed by that same ID. The near and far names passed to
        // World below are these IDs: Forest uses Trees and Hills, City uses Houses and Towers.
        foreach (string id in new[] { "Trees", "Hills", "Houses", "Towers" })
        {
            tiling.AllPoolsForParalax.Add(new ParalaxSpecificPool { ID = id, ParalaxPool = new ObjectPoolData(id, Scenery(id), 0, false, 0, false, null) });
        }
        tiling.AllParalaxStacks.Add(World("Forest", "Trees", "Hills"));
        tiling.AllParalaxStacks.Add(World("City", "Houses", "Towers"));
        // Forest, the first world added, starts as the current one.
        tiling.CurrentID = "Forest";

        ParallaxLogic parallax = Obj("ParallaxLogic").AddComponent<ParallaxLogic>();
        // Both parallax scripts follow the same camera transform.
        parallax.cam = camObject.transform;

        // Before the GameController: the start sound asks for the audio setting that its Start reads.
        Obj("ConstantMessages");
        // BuildRunner must come before the GameController lookup below. BuildMenus must come
        // before BuildMessages, which finds the menu objects by name.
        BuildRunner(camObject.transform);
        // BuildMenus receives the GameManager's object so that the Play actions and the Continue
        // and NoThanks buttons can target it.
        GUIManager gui = BuildMenus(game.gameObject);
        BuildMessages(gui);

        // FindGameObjectWithTag returns only active objects; the runner made by BuildRunner is
        // created active and carries this tag.
        game.CurrentRunner = GameObject.FindGameObjectWithTag("GameController");
        game.XFinalPixelUnit = 0.16f;
        game.YFinalPixelUnit = 0.16f;
        game.PriceForContinues = 10;
        // Chicken has price 0 and availability 1, while Duck (50) and Cow (100) have availability
        // 0.
        game.AllChar = new List<CustomChar>
        {
            Character("Chicken", 0, 1),
            Character("Duck", 50, 0),
            Character("Cow", 100, 0),
        };
        // Chicken is the entry with price 0 and availability 1.
        game.CurrentVisual = "Chicken";

        // Debug screens
        GameObject debug = Obj("DebugScreens");
        debug.AddComponent<ChartboostUIDemo>();
        debug.AddComponent<ParseUIDemo>();
        debug.AddComponent<RateUsDemoUI>();
        debug.AddComponent<StoreUIDemo>();
    }

    /// <summary>
    /// Builds a model template whose InternalChar repeats the ID and price, and a CustomChar entry
    /// pointing at that model. The entry gets a 64×64 sprite and a unit initial size; the available
    /// value goes into checkAv unchanged.
    /// </summary>
    static CustomChar Character(string id, int price, int available)
    {
        GameObject model = Prefab(id + "Model");
        InternalChar data = model.AddComponent<InternalChar>();
        data.NameToSet = id;
        data.Price = price;
        return new CustomChar { ID = id, Name = id, Price = price, checkAv = available, RefObject = model, RefSprite = Blank(64, 64), InitSize = Vector3.one };
    }

    /// <summary>
    /// Returns the PoolObjectSimple component rather than the GameObject, since that is what the
    /// pool constructors take.
    /// </summary>
    static PoolObjectSimple Pooled(string name)
    {
        GameObject g = Prefab(name);
        g.AddComponent<SpriteRenderer>().sprite = Blank();
        return g.AddComponent<PoolObjectSimple>();
    }

    /// <summary>
    /// ParallaxPoolObject root with Left and Right sprite children at x -1 and +1. The children are
    /// made with plain new GameObject, after Prefab has already cleared MakingPrefabs.
    /// </summary>
    static ParallaxPoolObject Scenery(string name)
    {
        GameObject g = Prefab(name);
        ParallaxPoolObject obj = g.AddComponent<ParallaxPoolObject>();
        GameObject left = new GameObject("Left"), right = new GameObject("Right");
        left.transform.parent = g.transform;
        right.transform.parent = g.transform;
        left.transform.localPosition = new Vector3(-1, 0, 0);
        right.transform.localPosition = new Vector3(1, 0, 0);
        left.AddComponent<SpriteRenderer>().sprite = Blank();
        right.AddComponent<SpriteRenderer>().sprite = Blank();
        return obj;
    }

    /// <summary>
    /// Sky sprite of 20×10 and two stacks. The near stack has z 5, y 0 to 1 and x 3 to 6; the far
    /// stack has z 10, y 1 to 2 and x 6 to 10.
    /// </summary>
    static ParalaxWorld World(string id, string near, string far)
    {
        return new ParalaxWorld
        {
            ID = id,
            SkyToSet = Blank(20, 10),
            ParalaxPool = new List<ParalaxStack>
            {
                new ParalaxStack { ZPos = 5, MinYPos = 0, MaxYPos = 1, MinXPos = 3, MaxXPos = 6, ParalaxPoolID = near },
                new ParalaxStack { ZPos = 10, MinYPos = 1, MaxYPos = 2, MinXPos = 6, MaxXPos = 10, ParalaxPoolID = far },
            },
        };
    }

    /// <summary>
    /// The lane template gets an RCGRemoveAfterDistance of 25. carDirection 0 gives a lane with no
    /// car, as for Grass. Otherwise the sign of carDirection picks the car's starting z: -7 for
    /// positive, +7 for negative.
    /// </summary>
    static Transform Lane(string name, int carDirection, float carSpeed)
    {
        GameObject lane = Prefab(name);
        RCGRemoveAfterDistance remove = lane.AddComponent<RCGRemoveAfterDistance>();
        remove.distance = 25;
        if (carDirection != 0)
        {
            GameObject car = new GameObject("Car");
            car.transform.parent = lane.transform;
            car.transform.localPosition = carDirection > 0 ? new Vector3(0, 0, -7) : new Vector3(0, 0, 7);
            BoxCollider body = car.AddComponent<BoxCollider>();
            // A trigger collider reports overlaps without physical pushing. The car's is 0.8 wide
            // and 1.6 long in z.
            body.isTrigger = true;
            body.size = new Vector3(0.8f, 1, 1.6f);
            car.AddComponent<Renderer>();
            RCGMovingObject moving = car.AddComponent<RCGMovingObject>();
            moving.LaneTrans = lane.transform;
            moving.moveDirection = carDirection;
            // Both components of moveSpeed get carSpeed, e.g. Road's 3 gives (3, 3).
            moving.moveSpeed = new Vector2(carSpeed, carSpeed);
            // Each car's RCGRandomizeColor gets a list of red, blue and white.
            car.AddComponent<RCGRandomizeColor>().colorList = new[] { Color.red, Color.blue, Color.white };
        }
        return lane.transform;
    }

    /// <summary>
    /// Builds the tagged runner object with its AudioSource, RCGGameController and RCGPlaySound,
    /// then its lanes, drops, reference points, sections, player, tutorial hands and canvases.
    /// </summary>
    static void BuildRunner(Transform cam)
    {
        GameObject runnerObject = Obj("GameController");
        runnerObject.tag = "GameController";
        runnerObject.AddComponent<AudioSource>();
        RCGGameController runner = runnerObject.AddComponent<RCGGameController>();
        RCGPlaySound sound = runnerObject.AddComponent<RCGPlaySound>();
        sound.audioList = new[] { Clip("Start") };

        runner.cameraObject = cam;
        runner.swipeControls = true;
        // Grass has no car, Road has cars in direction 1 at speed 3, and Highway in direction -1
        // at speed 5. itemChance is 0.3 on grass and 0.1 on both roads.
        runner.lanes = new[]
        {
            new Lane { laneObject = Lane("Grass", 0, 0), itemChance = 0.3f },
            new Lane { laneObject = Lane("Road", 1, 3f), itemChance = 0.1f },
            new Lane { laneObject = Lane("Highway", -1, 5f), itemChance = 0.1f },
        };
        GameObject drop = Prefab("CoinDrop");
        // The dropped coin template gets the same removal distance of 25 as the lanes.
        drop.AddComponent<RCGRemoveAfterDistance>().distance = 25;
        runner.objectDrops = new[] { new ObjectDrop { droppedObject = drop.transform } };
        runner.soundLevelUp = Clip("LevelUp");
        runner.soundGameOver = Clip("GameOver");

        GameObject limits = Obj("MoveLimits");
        // The move limits object is scaled to 2000 by 1 by 9.
        limits.transform.localScale = new Vector3(2000, 1, 9);
        runner.MoveLimits = limits.transform;
        runner.ResetPoint = Obj("ResetPoint").transform;
        runner.TutoPoint = Obj("TutoPoint").transform;
        // ResetPointDeath and DeathLine both start at x -3; the other points sit at the origin.
        runner.ResetPointDeath = Obj("ResetPointDeath", null, true, -3).transform;
        runner.ParentLane = Obj("Lanes").transform;
        runner.deathLineObject = Obj("DeathLine", null, true, -3).transform;

        // Both sections start inactive. The Ground under StartSection is active itself but stays
        // hidden in the hierarchy until its parent is switched on.
        runner.TutoSection = Obj("TutoSection", null, false);
        runner.StartSection = Obj("StartSection", null, false);
        // Sits at y -1 under StartSection, with a 4×1 sprite for RepeatSpriteBoundary.
        GameObject ground = Obj("Ground", runner.StartSection.transform, true, 0, -1);
        ground.AddComponent<SpriteRenderer>().sprite = Blank(4, 1);
        ground.AddComponent<RepeatSpriteBoundary>();

        // The player starts inactive, with a 0.8 by 1 by 0.8 collider.
        GameObject player = Obj("Player", null, false);
        player.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1, 0.8f);
        player.AddComponent<RCGPlayer>();
        player.AddComponent<MainPlayer>();
        player.AddComponent<ResizeColl>();
        runner.currentPlayer = player.transform;

        // One Finger template, with removeAfter set to 1.5, is shared by all three hands.
        GameObject finger = Prefab("Finger");
        finger.AddComponent<RCGRemoveAfter>().removeAfter = 1.5f;
        runner.TapHand = Hand("TapHand", finger);
        runner.SwipeLeftHand = Hand("SwipeLeftHand", finger);
        runner.SwipeRightHand = Hand("SwipeRightHand", finger);

        // The game canvas holds the score text, starting at "0", and the powerup icon. The pause
        // canvas starts inactive with a PAUSED text.
        GameObject gameCanvas = Obj("GameCanvas");
        Text score = Obj("Score", gameCanvas.transform).AddComponent<Text>();
        score.text = "0";
        runner.gameCanvas = gameCanvas.transform;
        runner.scoreText = score.transform;
        GameObject pauseCanvas = Obj("PauseCanvas", null, false);
        Obj("Paused", pauseCanvas.transform).AddComponent<Text>().text = "PAUSED";
        runner.pauseCanvas = pauseCanvas.transform;

        GameObject icon = Obj("PowerupIcon", gameCanvas.transform, false);
        Obj("FillAmount", icon.transform).AddComponent<Image>();
        // A single powerup with duration 5, using the inactive icon whose FillAmount child holds
        // the Image.
        runner.powerups = new[] { new Powerup { icon = icon.transform, duration = 5, startFunctionB = string.Empty, endFunctionB = string.Empty } };
    }

    /// <summary>
    /// Makes an inactive hand whose SwipeHand gets the shared finger and the hand's own transform
    /// as the place.
    /// </summary>
    static GameObject Hand(string name, GameObject finger)
    {
        GameObject hand = Obj(name, null, false);
        SwipeHand swipe = hand.AddComponent<SwipeHand>();
        swipe.thing = finger;
        swipe.thingPlace = hand.transform;
        return hand;
    }

    /// <summary>
    /// Builds the six screens under UI Root and wires them into GUIManager. Characters is created
    /// active and the others inactive; InitGUIAction then switches all six off and main on. Returns
    /// the GUIManager for BuildMessages.
    /// </summary>
    static GUIManager BuildMenus(GameObject game)
    {
        GUIManager gui = Obj("GUIManager").AddComponent<GUIManager>();
        GameObject root = Obj("UI Root");
        GameObject main = Obj("MainMenu", root.transform, false);
        GameObject settings = Obj("Settings", root.transform, false);
        GameObject chars = Obj("Characters", root.transform);
        GameObject hud = Obj("HUD", root.transform, false);
        GameObject cont = Obj("ContinueScreen", root.transform, false);
        GameObject winLose = Obj("WinLose", root.transform, false);
        // The six screens, used wherever an action must switch every screen off.
        GameObject[] screens = { main, settings, chars, hud, cont, winLose };

        // Main menu
        Label("Title", main.transform, "", "Title");
        // Coin label of type Coin, the same type as the HUD's Coins label.
        CustomLabelData menuCoins = Label("MenuCoins", main.transform, "0").gameObject.AddComponent<CustomLabelData>();
        menuCoins.MyType = LabelDatType.Coin;
        // The one-world init action gets the same value as InitGUIAction.
        gui.InitGUIAction = Actions(Do("Deactive", screens), Do("Active", main));
        gui.InitGUIActionOneWorld = gui.InitGUIAction;
        // One Play entry, sent to the GameManager's object, is shared by both the Play and
        // CharPlay buttons.
        GUISingleAction play = Do("Play", game);
        // Hides every screen, shows the HUD and adds the Play entry. This is the only menu button
        // given a ResizeColl.
        NavButton("Play", main.transform, Actions(Do("Deactive", screens), Do("Active", hud), play)).gameObject.AddComponent<ResizeColl>();
        NavButton("CharactersButton", main.transform, Actions(Do("Deactive", main), Do("Active", chars)));
        NavButton("SettingsButton", main.transform, Actions(Do("Deactive", main), Do("Active", settings)));
        // Holds the same two steps as CharactersButton, in a separate list.
        gui.CharSelectAction = Actions(Do("Deactive", main), Do("Active", chars));

        // Settings: switches and language
        ChangeLanguage language = gui.gameObject.AddComponent<ChangeLanguage>();
        gui.LanguageManager = language;
        Button("Language", settings.transform, language, "NextLanguage");
        NavButton("Back", settings.transform, null, true);
        // These titles label the two switchers that BuildMessages later adds under Settings.
        Label("NotificationsTitle", settings.transform, "", "Notifications");
        Label("AudioTitle", settings.transform, "", "Audio");

        // Characters
        GameObject selector = Obj("CharSelector", chars.transform);
        GameObject scroll = Obj("ScrollView", selector.transform);
        gui.ScrollView = scroll.AddComponent<UIScrollView>();
        GameObject grid = Obj("CharView", scroll.transform);
        gui.CharView = grid.AddComponent<UIGrid>();
        UICenterOnChild center = grid.AddComponent<UICenterOnChild>();
        CharSelection selection = selector.AddComponent<CharSelection>();
        gui.CharSelector = selection;
        selection.CheckChild = center;
        selection.PriceLabel = Label("Price", chars.transform, "");
        // The name label gets a UILocalize with no key, and CharSelection holds that UILocalize as
        // CurrentName.
        selection.CurrentName = Label("CharName", chars.transform, "").gameObject.AddComponent<UILocalize>();
        UIButton charPlay = NavButton("CharPlay", chars.transform, Actions(Do("Deactive", screens), Do("Active", hud), play)).GetComponent<UIButton>();
        // The play and buy buttons slide between the same positions, shown at y -200 and hidden at
        // y -600.
        selection.PlayButton = Tweened(charPlay.gameObject, new Vector3(0, -200, 0), new Vector3(0, -600, 0));
        UIButton blocked = Button("Buy", chars.transform, selection, "BuyCurrentChar");
        selection.BlockedButton = Tweened(blocked.gameObject, new Vector3(0, -200, 0), new Vector3(0, -600, 0));
        NavButton("CharBack", chars.transform, null, true);

        // Thumbnail template with a collider and UIScrollSprite on the root and a UI2DSprite child
        // that scales in. The child is made after Prefab has returned.
        GameObject thumb = Prefab("Thumb");
        thumb.AddComponent<BoxCollider>();
        thumb.AddComponent<UIScrollSprite>();
        GameObject thumbSprite = new GameObject("Sprite");
        thumbSprite.transform.parent = thumb.transform;
        thumbSprite.AddComponent<UI2DSprite>();
        ScaleTweened(thumbSprite);
        gui.ThumbViewPrefab = thumb;

        // In-game HUD, world banner and countdown
        gui.StartPlaying = hud;
        // The HUD labels use CustomLabelData types Mts, Coin and Accorn.
        CustomLabelData meters = Label("Meters", hud.transform, "0").gameObject.AddComponent<CustomLabelData>();
        meters.MyType = LabelDatType.Mts;
        CustomLabelData coins = Label("Coins", hud.transform, "0").gameObject.AddComponent<CustomLabelData>();
        coins.MyType = LabelDatType.Coin;
        // CoinIcon sits at the HUD origin and is set as the object beside the coin label.
        coins.SetObjectBesides = Obj("CoinIcon", hud.transform, true, 0, 0, 0);
        CustomLabelData acorns = Label("Acorns", hud.transform, "0").gameObject.AddComponent<CustomLabelData>();
        acorns.MyType = LabelDatType.Accorn;
        UILabel world = Label("World", hud.transform, "", "EnterWorld");
        // The banner is anchored with an 800-pixel y offset and slides between y 300 shown and y
        // 800 hidden. WaitForReturnEnterWorld is set to 1.5.
        world.gameObject.AddComponent<UIAnchor>().pixelOffset = new Vector2(0, 800);
        gui.EnterWorldLocalize = world.GetComponent<UILocalize>();
        gui.TweenForEnterWorld = Tweened(world.gameObject, new Vector3(0, 300, 0), new Vector3(0, 800, 0));
        gui.WaitForReturnEnterWorld = 1.5f;
        // The countdown sits under UI Root, not under the HUD, and starts inactive; TimerGUIAction
        // switches it on as the continue screen goes off.
        UILabel timer = Label("Countdown", root.transform, "");
        timer.gameObject.SetActive(false);
        timer.gameObject.AddComponent<TimerReturnGame>().LocalizeGo = "Go";
        gui.SetTimer = timer;

        // Continue, win/lose
        CustomLabelData price = Label("ContinuePrice", cont.transform, "").gameObject.AddComponent<CustomLabelData>();
        // Price label of type PriceContinues; Build sets GameManager.PriceForContinues to 10.
        price.MyType = LabelDatType.PriceContinues;
        gui.ContinuesPrice = new List<UILabel> { price.GetComponent<UILabel>() };
        // game is the object BuildMenus received, so GetComponent returns the GameManager that
        // Build added.
        Button("Continue", cont.transform, game.GetComponent<GameManager>(), "Continue");
        Button("NoThanks", cont.transform, game.GetComponent<GameManager>(), "NoThanks");
        // The continue action only switches its screen on, while the timer and win/lose actions
        // switch screens off first.
        gui.ContinueGUIAction = Actions(Do("Active", cont));
        gui.TimerGUIAction = Actions(Do("Deactive", cont), Do("Active", timer.gameObject));
        gui.WinLoseScreen = winLose;
        gui.ScoreLabels = new List<UILabel> { Label("FinalScore", winLose.transform, "") };
        gui.CoinsLabels = new List<UILabel> { Label("FinalCoins", winLose.transform, "") };
        gui.AcornsLabels = new List<UILabel> { Label("FinalAcorns", winLose.transform, "") };
        gui.NewDistanceLabel = Label("NewDistance", winLose.transform, "", "NewRecord");
        // One share button with no target; its handler is added next.
        gui.ButtonRecord = new[] { Button("ShareRecord", winLose.transform) };
        // ExtraManager adds its EveryplayFuncs in Awake, after the scene is built.
        gui.ButtonRecord[0].onClick.Add(new EventDelegate(() => Singleton<ExtraManager>.Instance.Everyplay.ShareModRecording()));
        NavButton("Home", winLose.transform, null, true);
        // RCGLoadLevel goes on the WinLose screen object itself, and Restart calls RestartLevel on
        // it.
        Button("Restart", winLose.transform, winLose.AddComponent<RCGLoadLevel>(), "RestartLevel");
        // Both end actions have the same steps but are built as separate lists.
        gui.WinLoseGUIAction = Actions(Do("Deactive", hud, cont), Do("Active", winLose));
        gui.WinLoseRecordGUIAction = Actions(Do("Deactive", hud, cont), Do("Active", winLose));
        gui.AllActions = new List<GUIActions>();
        return gui;
    }

    /// <summary>
    /// Adds the MainMenu message lines, the ConstantMessages settings and the mission manager,
    /// finding earlier objects by name. It must therefore run after BuildMenus and after Build has
    /// made ConstantMessages.
    /// </summary>
    static void BuildMessages(GUIManager gui)
    {
        // MainMenu is inactive, so GameObject.Find cannot reach it; Transform.Find on the active
        // UI Root also finds inactive children.
        GameObject main = GameObject.Find("UI Root").transform.Find("MainMenu").gameObject;
        MessageScreen screen = Obj("MessageScreen").AddComponent<MessageScreen>();
        int[][] counts = { new[] { 1, 2, 3 }, new[] { 2, 3 }, new[] { 3 } };
        for (int i = 0; i < 3; i++)
        {
            // The lines stack 80 units apart, at y 100, 20 and -60, and all start inactive under
            // MainMenu.
            GameObject line = Obj("Line" + (i + 1), main.transform, false, 0, 100 - i * 80);
            UILabel text = Label("Line" + (i + 1) + "Text", line.transform, "");
            // Each label is registered under ID Main, the CustomLabelID that Message gives every
            // show data entry.
            screen.Lines.Add(new LineShow
            {
                ParentObject = line,
                TweensToAct = new List<ActivateTween> { ScaleTweened(line) },
                LabelToSet = new List<CustomUILabel> { new CustomUILabel { IDLabel = "Main", Label = text } },
                ShowWhenActive = new List<int>(counts[i]),
                CenterButton = Obj("Line" + (i + 1) + "Button", line.transform).transform,
            });
        }

        GameObject messagesObject = GameObject.Find("ConstantMessages");
        // Added here because the object was made empty in Build, before BuildRunner.
        ConstantMessages messages = messagesObject.AddComponent<ConstantMessages>();
        messages.RateUsData = Message("RateUs", 3, TypeOfCustomButton.RateUs);
        messages.RateUsLocalizationDataShow = "RateUsMessage";
        messages.CompleteRateUsLocalizationDataShow = "RateUsThanks";
        messages.RateUsLocalizationTitle = "RateUsTitle";
        messages.RateUsLocalizationDesc = "RateUsDesc";
        messages.RateUSLocalizationOk = "RateUsOk";
        messages.RateUSLocalizationCancel = "RateUsCancel";
        messages.WatchData = Message("Watch", 2, TypeOfCustomButton.Watch);
        messages.WatchLocalizationDataShow = "WatchMessage";
        messages.CompleteWatchLocalizationDataShow = "CoinsWon";
        messages.TotalTimesForShowCLAds = 2;
        messages.TotalDeathsToShowCLAds = 3;
        messages.GiftData = Message("Gift", 4, TypeOfCustomButton.Gift);
        // GiftTime and RunningMission pass a null type, so they get no button prefab.
        messages.GiftTimeForData = Message("GiftTime", 1, null);
        messages.GiftLocalizationTitleNot = "GiftNotTitle";
        messages.GiftLocalizationDescNot = "GiftNotDesc";
        messages.GiftLocalizationDataShow = "GiftMessage";
        messages.CompleteGiftLocalizationDataShow = "GiftWait";
        // Short runs from 0 to 600 with its first gift at 60, and Long runs from 600 to 7200 with
        // its first gift at 900. Short's stop equals Long's start, so the two ranges meet at 600.
        messages.CurrentTimesForGifts = new List<TimeForGift>
        {
            new TimeForGift { IDOfTimer = "Short", TimeToStart = 0, TimeToStop = 600, FirstGiftTime = 60, MultiplierForTime = 2, CoinsToMultiplie = 10, MinCoins = 1, MaxCoins = 5 },
            new TimeForGift { IDOfTimer = "Long", TimeToStart = 600, TimeToStop = 7200, FirstGiftTime = 900, MultiplierForTime = 1.5f, CoinsToMultiplie = 20, MinCoins = 2, MaxCoins = 6 },
        };
        messages.CharacterData = Message("Character", 2, TypeOfCustomButton.Char);
        messages.CharacterLocalizationDataShow = "CharacterMessage";
        messages.RunningMissionData = Message("RunningMission", 1, null);
        messages.CompleteMissionData = Message("CompleteMission", 5, TypeOfCustomButton.Mission);
        messages.CompleteMissionLocalization = "MissionCoins";
        // Takes the AudioListener that Build added to the camera, found by its name.
        messages.AudioTuTurnOff = GameObject.Find("Main Camera").GetComponent<AudioListener>();
        GameObject settings = GameObject.Find("UI Root").transform.Find("Settings").gameObject;
        // Each switcher sends its on or off message to ConstantMessages, e.g. SetAudTrue and
        // SetAudFalse for audio.
        messages.SwtitcherForNot = Switcher("Notifications", settings.transform, messagesObject, "SetNotTrue", "SetNotFalse");
        messages.SwtitcherForAudio = Switcher("Audio", settings.transform, messagesObject, "SetAudTrue", "SetAudFalse");

        MissionManager missions = Obj("MissionManager").AddComponent<MissionManager>();
        missions.TotalOfMissions = 2;
        // Two missions in total, drawn from three types. The Coins type is locked, and the second
        // meters type is marked Acomulative, with a range of 30 to 60.
        missions.TypeOfMissions = new List<TypeMission>
        {
            new TypeMission { MissionID = "Mts", LocalizationID = "MissionMeters", MinFor = 10, MaxFor = 20, CoinsToMultiplie = 5, MinCoins = 2, MaxCoins = 5 },
            new TypeMission { MissionID = "Mts", LocalizationID = "MissionMetersTotal", MinFor = 30, MaxFor = 60, Acomulative = true, CoinsToMultiplie = 10, MinCoins = 2, MaxCoins = 5 },
            new TypeMission { MissionID = "Coins", LocalizationID = "MissionCoinsTotal", MinFor = 20, MaxFor = 40, Locked = true, CoinsToMultiplie = 10, MinCoins = 1, MaxCoins = 3 },
        };
    }

    /// <summary>
    /// Every entry is button-available and uses label ID Main. With a type, a prefab named after
    /// the id plus Button gets a collider, a CustomButtons of that type and a UIButton calling
    /// Click. With null, ButtonToCheck is left unset.
    /// </summary>
    static CustomShowData Message(string id, int importance, TypeOfCustomButton? type)
    {
        CustomShowData data = new CustomShowData { ID = id, Importance = importance, ButtonAvailable = true, CustomLabelID = "Main" };
        if (type.HasValue)
        {
            GameObject prefab = Prefab(id + "Button");
            prefab.AddComponent<BoxCollider>();
            CustomButtons custom = prefab.AddComponent<CustomButtons>();
            custom.MyType = type.Value;
            UIButton button = prefab.AddComponent<UIButton>();
            button.onClick.Add(new EventDelegate(custom, "Click"));
            data.ButtonToCheck = button;
        }
        return data;
    }

    /// <summary>
    /// The On and Off buttons both call SwitchButtons on the switcher and send to receiver. button1
    /// carries the on message and starts with IsActive set; button2 carries the off message.
    /// </summary>
    static ButtonSwitcher Switcher(string name, Transform parent, GameObject receiver, string onMessage, string offMessage)
    {
        ButtonSwitcher switcher = Obj(name + "Switch", parent).AddComponent<ButtonSwitcher>();
        UIButton on = Button(name + "On", switcher.transform, switcher, "SwitchButtons");
        UIButton off = Button(name + "Off", switcher.transform, switcher, "SwitchButtons");
        switcher.button1 = new ObjectMessage { button = on.gameObject, SendTo = receiver, MessageToSend = onMessage, IsActive = true };
        switcher.button2 = new ObjectMessage { button = off.gameObject, SendTo = receiver, MessageToSend = offMessage };
        return switcher;
    }
}
