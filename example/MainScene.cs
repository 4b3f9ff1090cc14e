// Plays the Unity player's part: builds the game's main scene in code, as Unity would load it, with
// every field set before any Awake. Placeholder art: a SpriteRenderer marks what the screen shows.
using System;
using UnityEngine;

public static class MainScene
{
    /// <summary>
    /// The StageID names in declaration order; the piece loop uses the first six of them in prefab
    /// names.
    /// </summary>
    private static readonly string[] stageNames = Enum.GetNames(typeof(StageID));

    public static void Load(bool android)
    {
        Engine.Clear();
        // Fixes the 960 by 640 screen that WorldToScreenPoint maps into and that Host.Screen clips
        // against.
        Screen.width = 960;
        Screen.height = 640;
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxEditor;
        Application.isEditor = !android;
        // On Android, saves go under device/, the folder Program creates before Start.
        Application.persistentDataPath = android ? "device/" : string.Empty;

        // cameras
        GameObject mainCameraGO = Make("Main Camera", null, new Vector3(0, 3.8f, -10));
        // This tag is what lets Camera.main find this camera.
        mainCameraGO.tag = "MainCamera";
        Camera mainCamera = mainCameraGO.AddComponent<Camera>();
        mainCamera.orthographicSize = 10;
        mainCameraGO.AddComponent<MainCameraScript>();
        // The HUD camera stands at x 1000, far from the world, so HUD objects built near x 1000
        // are seen only by it; Host.PixelOf relies on this.
        Camera hudCamera = Make("Hud Camera", null, new Vector3(1000, 0, -10)).AddComponent<Camera>();
        hudCamera.orthographicSize = 10;

        // prefabs, under an inactive holder
        GameObject prefabs = Make("Prefabs", null, Vector3.zero);
        // An inactive holder leaves the prefabs and their children out of activeInHierarchy, so
        // Host.Screen skips them, while Copy can still instantiate them.
        prefabs.SetActive(false);
        GameObject player = Make("Player", prefabs.transform, Vector3.zero);
        CharacterModel characterModel = player.AddComponent<CharacterModel>();
        // CharacterModel.Awake reads this local position as its rest place, so it has to be set
        // before Awake runs.
        characterModel.lwfSprite = Make("Sprite", player.transform, new Vector3(-8, -4, -1)).AddComponent<LWFSprite>();
        characterModel.lives = 3;
        GameObject hazard = Sprite("Hazard", prefabs.transform, Vector3.zero);
        hazard.AddComponent<HazardScript>();
        // Indexed [piece][stage]: five kinds of piece for each of six stages, 30 sprites, each
        // named as the kind followed by the stage name.
        GameObject[][] pieces = new GameObject[5][];
        string[] pieceNames = { "BG1", "BG2", "BG2 transition", "Ground", "Ground transition" };
        for (int piece = 0; piece < 5; piece++)
        {
            pieces[piece] = new GameObject[6];
            for (int stage = 0; stage < 6; stage++)
                pieces[piece][stage] = Sprite(pieceNames[piece] + " " + stageNames[stage], prefabs.transform, new Vector3(0, 0, 1));
        }

        // game manager
        GameObject gameManagerGO = Make("GameManager", null, Vector3.zero);
        GameManager gameManager = gameManagerGO.AddComponent<GameManager>();
        gameManagerGO.AddComponent<SaveManager>();
        gameManagerGO.AddComponent<PlayerManager>();
        gameManagerGO.AddComponent<InputManager>();
        AudioManager audioManager = gameManagerGO.AddComponent<AudioManager>();
        audioManager.musicSource = gameManagerGO.AddComponent<AudioSource>();
        audioManager.soundSource = gameManagerGO.AddComponent<AudioSource>();
        // One placeholder clip per enum name, in enum order, so musicClips[(int)clip] lines up
        // with the index AudioManager uses.
        audioManager.musicClips = Clips(typeof(MusicClip));
        audioManager.soundClips = Clips(typeof(SoundClip));
        gameManagerGO.AddComponent<GooglePlayGamesController>();
        // Placed 60 to the right of the HUD camera's x; BlackBoxScript.TweenAcross sets its
        // position again, relative to the HUD camera and this parent, each time it runs.
        Sprite("BlackBox", gameManagerGO.transform, new Vector3(1060, 0, -9)).AddComponent<BlackBoxScript>();
        gameManager.playerPrefab = player;
        gameManager.mainCamera = mainCamera;
        gameManager.swipes = new SoundClip[] { SoundClip.Swipe };
        gameManager.punchs = new SoundClip[] { SoundClip.Punch };

        // HUD
        HudManager hudManager = Make("HudManager", null, Vector3.zero).AddComponent<HudManager>();
        hudManager.hudCamera = hudCamera;
        // Starts at its out position: x is 0.9 of the half width 15 (size 10 times aspect
        // 960/640), that is 13.5, and y is 3 times 10 = 30, above the view, which spans y −10 to
        // 10.
        hudManager.pauseButton = Button("PauseButton", null, new Vector3(1013.5f, 30, -1), "||");
        Locate(hudManager.pauseButton.gameObject, new Vector3(0.9f, 0.85f), new Vector3(0.9f, 3));
        hudManager.distanceGO = Make("Distance", null, new Vector3(1000, 30, -1));
        // The distance object's text is what the HUD uses as its score text.
        hudManager.scoreText = hudManager.distanceGO.AddComponent<SpriteText>();
        Locate(hudManager.distanceGO, new Vector3(0, 0.85f), new Vector3(0, 3));

        // stage
        StageController stageController = Make("StageController", null, Vector3.zero).AddComponent<StageController>();
        stageController.camera = mainCameraGO;
        stageController.stageBG1Prefabs = pieces[0];
        stageController.stageBG2Prefabs = pieces[1];
        stageController.stageBG2TransPrefabs = pieces[2];
        stageController.stageGroundPrefabs = pieces[3];
        stageController.stageGroundTransPrefabs = pieces[4];
        // Each Copy gives one active instance of a first-stage piece with no parent; the prefab
        // arrays are kept for the later stages.
        stageController.bgSprite1 = Copy(pieces[0][0]);
        stageController.bgSprite2 = Copy(pieces[1][0]);
        stageController.groundSprite = Copy(pieces[3][0]);
        // Each of these arrays holds six values, one per stage, in stage order.
        stageController.stageDistances = new float[] { 1000, 1200, 1400, 1600, 1800, 2000 };
        stageController.scrollSpeeds = new float[] { 30, 34, 38, 42, 46, 50 };
        HazardManager hazardManager = Make("HazardManager", null, Vector3.zero).AddComponent<HazardManager>();
        hazardManager.hazardPrefab = hazard;
        // Per-stage gaps between hazards; in every column min is no more than mid, and mid no more
        // than max.
        hazardManager.distanceMin = new float[] { 40, 40, 45, 50, 50, 55 };
        hazardManager.distanceMid = new float[] { 60, 60, 70, 75, 75, 80 };
        hazardManager.distanceMax = new float[] { 90, 90, 100, 105, 105, 110 };

        // wolves
        GameObject wolves = Make("Wolves", null, new Vector3(0, 2, 0));
        WolfModel wolfModel = wolves.AddComponent<WolfModel>();
        wolfModel.wolfLWF = Make("Wolf", wolves.transform, Vector3.zero).AddComponent<WolfLWFSprite>();
        wolfModel.wolfLWF.animationBytesPath = "Chars/Wolf/wolf";
        wolfModel.wolfPackLWF = Make("WolfPack", wolves.transform, Vector3.zero).AddComponent<WolfPackLWFSprite>();
        wolfModel.wolfPackLWF.animationBytesPath = "Chars/WolfPack/wolfpack";

        // title and main screen
        gameManager.titleGO = Sprite("Title", null, new Vector3(1000, 30, 0));
        Locate(gameManager.titleGO, new Vector3(0, 0.6f), new Vector3(0, 3));
        // z 0 is the farthest of the panels; it starts at y −3 times 10 = −30, below the HUD
        // camera's view.
        MainScreen mainScreen = Panel<MainScreen>("MainScreen", 0, new Vector3(0, -0.3f), new Vector3(0, -3));
        // A button under a panel is placed relative to it and gets its own in and out locations of
        // zero from Button.
        mainScreen.playButton = Button("Play", mainScreen.transform, Vector3.zero, "Play");
        mainScreen.musicButton = Button("Music", mainScreen.transform, new Vector3(-8, -4), "Music");
        mainScreen.soundButton = Button("Sound", mainScreen.transform, new Vector3(8, -4), "Sound");
        mainScreen.heartText = Text("Hearts", mainScreen.transform, new Vector3(-8, 2));
        mainScreen.scoreText = Text("BestScore", mainScreen.transform, new Vector3(8, 2));
        gameManager.mainScreen = mainScreen;

        // panels: upper ones nearer the HUD camera
        GiftPanel giftPanel = Panel<GiftPanel>("GiftPanel", -2, Vector3.zero, new Vector3(0, 3));
        // ShopPanel at −3 is the nearest, so it draws over LevelEndPanel, which stays shown when
        // its shop button opens the shop.
        giftPanel.ExceptButton = Button("Except", giftPanel.transform, new Vector3(0, -4), "OK");
        giftPanel.countText = Text("Count", giftPanel.transform, Vector3.zero);
        giftPanel.autoExceptTime = 3;
        gameManager.giftPanel = giftPanel;

        TutorialPanel tutorialPanel = Panel<TutorialPanel>("TutorialPanel", -1, Vector3.zero, new Vector3(0, 3));
        tutorialPanel.okButton = Button("OK", tutorialPanel.transform, new Vector3(0, -4), "OK");
        // The help text has no field; it shows only as a child of the tutorial panel.
        Text("Help", tutorialPanel.transform, Vector3.zero).Text = "Swipe up to jump, down to dive, left to punch the wolf";
        gameManager.tutorialPanel = tutorialPanel;

        RevivePanel revivePanel = Panel<RevivePanel>("RevivePanel", -1, Vector3.zero, new Vector3(0, 3));
        revivePanel.reviveButton = Button("Revive", revivePanel.transform, new Vector3(-5, -4), "Revive");
        revivePanel.noButton = Button("No", revivePanel.transform, new Vector3(5, -4), "No");
        revivePanel.heartText = Text("Hearts", revivePanel.transform, Vector3.zero);
        gameManager.revivePanel = revivePanel;

        LevelEndPanel levelEndPanel = Panel<LevelEndPanel>("LevelEndPanel", -1, Vector3.zero, new Vector3(0, 3));
        levelEndPanel.restartButton = Button("Restart", levelEndPanel.transform, new Vector3(-8, -4), "Restart");
        levelEndPanel.homeButton = Button("Home", levelEndPanel.transform, new Vector3(0, -4), "Home");
        levelEndPanel.shopButton = Button("Shop", levelEndPanel.transform, new Vector3(8, -4), "Shop");
        levelEndPanel.distanceText = Text("Distance", levelEndPanel.transform, new Vector3(0, 3));
        levelEndPanel.coinsText = Text("Coins", levelEndPanel.transform, Vector3.zero);
        gameManager.levelEndPanel = levelEndPanel;

        ShopPanel shopPanel = Panel<ShopPanel>("ShopPanel", -3, Vector3.zero, new Vector3(0, 3));
        shopPanel.buyButton = Button("Buy", shopPanel.transform, new Vector3(-5, -4), "Buy 3 hearts: 100");
        shopPanel.closeButton = Button("Close", shopPanel.transform, new Vector3(5, -4), "Close");
        shopPanel.coinsText = Text("Coins", shopPanel.transform, new Vector3(-5, 2));
        shopPanel.heartText = Text("Hearts", shopPanel.transform, new Vector3(5, 2));
        gameManager.shopPanel = shopPanel;

        PausePanel pausePanel = Panel<PausePanel>("PausePanel", -1, Vector3.zero, new Vector3(0, 3));
        // Moved to ConstScript's out position at y 100, replacing the y 30 that Panel gave it.
        pausePanel.transform.position = ConstScript.PAUSE_POS_OUT;
        pausePanel.resumeButton = Button("Resume", pausePanel.transform, new Vector3(-5, -4), "Resume");
        pausePanel.homeButton = Button("Home", pausePanel.transform, new Vector3(5, -4), "Home");
        gameManager.pausePanel = pausePanel;
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so the position is taken relative to the parent,
        // or as a world position when there is no parent.
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Sprite(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = Make(name, parent, localPosition);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Copy(GameObject prefab)
    {
        GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
        // Unity adds "(Clone)" to an instantiated object's name; putting back the prefab's name
        // keeps the screen listing plain.
        copy.name = prefab.name;
        return copy;
    }

    static AudioClip[] Clips(Type clipNames)
    {
        // Each clip holds one sample on one channel at 44100 Hz and is not streamed.
        return Array.ConvertAll(Enum.GetNames(clipNames), name => AudioClip.Create(name, 1, 1, 44100, false));
    }

    static void Locate(GameObject go, Vector3 posIn, Vector3 posOut)
    {
        UILocationInfo info = go.AddComponent<UILocationInfo>();
        info.Pos_IN = posIn;
        info.Pos_OUT = posOut;
    }

    // A panel starts at its out position, above or below the HUD camera's view.
    static T Panel<T>(string name, float z, Vector3 posIn, Vector3 posOut) where T : Component
    {
        // The starting y is posOut.y times 10, the HUD camera's orthographic size: (0,3) gives 30
        // and (0,−3) gives −30, both outside the view from −10 to 10.
        GameObject go = Make(name, null, new Vector3(1000, posOut.y * 10, z));
        Locate(go, posIn, posOut);
        return go.AddComponent<T>();
    }

    static SpriteText Text(string name, Transform parent, Vector3 localPosition)
    {
        return Make(name, parent, localPosition).AddComponent<SpriteText>();
    }

    static tk2dButton Button(string name, Transform parent, Vector3 localPosition, string label)
    {
        GameObject go = Make(name, parent, localPosition);
        go.tag = ConstScript.TAG_HUD;
        // The 4 by 2 box collider is the area a tap has to hit.
        go.AddComponent<BoxCollider>().size = new Vector3(4, 2, 0.2f);
        // Top-level buttons get their own locations from the caller's Locate, and child buttons
        // get zero here.
        if (parent != null) Locate(go, Vector3.zero, Vector3.zero);
        go.AddComponent<SpriteText>().Text = label;
        return go.AddComponent<tk2dButton>();
    }
}
