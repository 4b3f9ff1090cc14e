/*
 * Coordinates a Unity game as a single shared manager: startup, the title screen, stage flow, UI
 * panels, touch-to-swipe input and swipe sounds. Start restores audio and player data from the
 * latest save, loads the game, then StartGame shows the title screen and, once per new calendar
 * day, the gift panel. Stage flow runs LoadStage1 to the tutorial or LoadStage2, PlayerDead to the
 * revive panel or EndStage, and RestartStage or ShowMainScreen as coroutines that do their work
 * halfway through a black-box tween. Touch callbacks keep per-touch state in currentTouchedGO and
 * isSwiping, and turn one long enough drag into one swipe on CharacterModel.instance.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public static string appVersion = "1.0.0";

    /// <summary>
    /// Backing field for instance. Awake assigns it, so instance is null until this object's Awake
    /// has run, and the last GameManager to wake replaces any earlier one.
    /// </summary>
    private static GameManager sharedInstance;
    public static GameManager instance
    {
        get
        {
            return sharedInstance;
        }
    }

    // models
    public GameObject playerPrefab;
    /// <summary>
    /// Holds the one live copy of playerPrefab. Every path that creates a new copy destroys the old
    /// one first, so only one player object exists.
    /// </summary>
    private GameObject playerGO;

    // others
    public GameObject titleGO;
    /// <summary>
    /// These properties are written only inside this class: mainCameraScript in Start, isGameLoaded
    /// in LoadGame, saveMan and blackBox in Awake.
    /// </summary>
    public MainCameraScript mainCameraScript { get; private set; }
    public bool isGameLoaded { get; private set; }
    public SaveManager saveMan { get; private set; }
    public BlackBoxScript blackBox { get; private set; }
    public Camera mainCamera;

    // screens
    public MainScreen mainScreen;
    public GiftPanel giftPanel;
    public TutorialPanel tutorialPanel;
    public LevelEndPanel levelEndPanel;
    public ShopPanel shopPanel;
    public PausePanel pausePanel;
    public RevivePanel revivePanel;
    private GameObject currentPanelGO;

    // input
    private GameObject[] currentTouchedGO;
    /// <summary>
    /// Becomes true once the current drag has fired its swipe, so a drag fires at most one swipe.
    /// TouchBegan clears it for non-HUD touches.
    /// </summary>
    private bool isSwiping;

    /// <summary>
    /// Allows one revive per stage attempt. PlayerDead checks it, and LoadStage2 and
    /// RestartStageEnum reset it.
    /// </summary>
    public bool hasUsedHeart;
    public bool useMultiplier; // for double watching ad

    // audio
    public SoundClip[] swipes;
    public SoundClip[] punchs;

    /// <summary>
    /// Full length of the black-box tween. The coroutines wait half of it, swap the scene content,
    /// then wait the other half before finishing.
    /// </summary>
    float blackTweenTime = 1f;



    // awake
    void Awake()
    {
        sharedInstance = this;
        // Expects SaveManager on this same GameObject and BlackBoxScript on it or on a child. Both
        // are fetched here because Start and the coroutines use them.
        saveMan = gameObject.GetComponent<SaveManager>();
        blackBox = gameObject.GetComponentInChildren<BlackBoxScript>();

        hasUsedHeart = false;
    }



    // start
    void Start()
    {
        // load sound settings and player data
        SaveFile saveFile = GetLatestSaveFile();
        // With no save file, a new SaveFile is used, so the audio and player setters below receive
        // its default strings instead of null.
        if (saveFile == null)
            saveFile = new SaveFile();
        // Player data must be applied before StartGame runs, because StartGame reads the stored
        // year, month and day from PlayerManager.
        AudioManager.instance.SetSaveVars(saveFile.soundStatesSaveString);
        PlayerManager.instance.SetPlayerSaveVars(saveFile.playerSavedString);

        // load game
        LoadGame();

        // input
        currentTouchedGO = new GameObject[2];

        // main camera
        mainCameraScript = mainCamera.GetComponent<MainCameraScript>();

        // others
        useMultiplier = false;

        // start game
        StartGame();
    }



    // app quit
    void OnApplicationQuit()
    {
        // Writes the current state through SaveManager when the application quits.
        SaveGame();
    }




    // game functions ================================================================
    private void StartGame()
    {
        // always start at the title
        HudManager.instance.HideLevelHud();
        // Hides every panel first, so the gift panel shown below is the only one left on screen.
        SetUpPanels();

        // for daily gift
        int currYear = System.DateTime.Today.Year;
        int currMonth = System.DateTime.Today.Month;
        int currDay = System.DateTime.Today.Day;
        int prevYear = PlayerManager.instance.year;
        int prevMonth = PlayerManager.instance.month;
        int prevDay = PlayerManager.instance.day;

        // Compares the stored date with today field by field: year, then month, then day. For
        // example, stored month 3 day 28 against today month 4 day 1 in the same year gives true
        // on the month test. A stored date later than today gives false.
        bool giftTime = false;
        if (prevYear < currYear)
            giftTime = true;
        else if (prevYear == currYear && prevMonth < currMonth)
            giftTime = true;
        else if (prevYear == currYear && prevMonth == currMonth && prevDay < currDay)
            giftTime = true;

        if (giftTime)
        {
            ShowGiftPanel();
            // The stored date moves to today after the panel is shown, so the gift is offered at
            // most once per day.
            PlayerManager.instance.UpdateDate();
        }

        // title screen
        if (playerGO)
            Destroy(playerGO);
        // The player object is created before mainScreen.Init runs.
        playerGO = Instantiate(playerPrefab);
        ToolScript.MoveIn(titleGO);
        ToolScript.MoveIn(mainScreen.gameObject);
        mainScreen.Init();

        // audio
        AudioManager.instance.PlayMusic(MusicClip.MenuMusic);

        // login google play
        if (Application.platform == RuntimePlatform.Android)
        {
            // Sign-in is attempted only on Android builds.
            GooglePlayGamesController.instance.SignIn();
        }
    }

    // show main screen
    public void ShowMainScreen()
    {
        StartCoroutine(ShowMainScreenEnum());
    }
    /// <summary>
    /// Starts the tween, then after half of blackTweenTime tears down the level, rebuilds the title
    /// screen and player, and switches to menu music. With the default 1 second, the swap happens
    /// at 0.5 s and the coroutine ends at 1 s.
    /// </summary>
    public IEnumerator ShowMainScreenEnum()
    {
        blackBox.TweenAcross(blackTweenTime);
        yield return new WaitForSeconds(blackTweenTime / 2f);

        // game stuff
        StageController.instance.DestroyLevel();
        HudManager.instance.HideLevelHud();

        // title screen
        ToolScript.MoveIn(titleGO);
   
        if (playerGO)
            Destroy(playerGO);
        playerGO = Instantiate(playerPrefab);

        ToolScript.MoveIn(mainScreen.gameObject);
        mainScreen.Init();

        // audio
        AudioManager.instance.PlayMusic(MusicClip.MenuMusic);

        yield return new WaitForSeconds(blackTweenTime / 2f);
    }

    // hide main screen
    public void HideMainScreen()
    {
        ToolScript.MoveOut(titleGO);
        ToolScript.MoveOut(mainScreen.gameObject);
    }

    /// <summary>
    /// Entry point for playing. A firstPlay value of 0 sends the player through the tutorial, and
    /// any other value loads the stage directly.
    /// </summary>
    public void LoadStage1()
    {
        if (PlayerManager.instance.firstPlay == 0)
        {
            // The static flag is set before ShowTutPanel, so tutorialPanel.Init can already see
            // it.
            TutorialPanel.startGame = true;
            ShowTutPanel();
        }
        else
        {
            LoadStage2();
        }
    }

    // stage select
    public void LoadStage2()
    {
        // game stuff
        hasUsedHeart = false;
        // Resets the revive allowance, shows the HUD and loads the level before the intros play.
        HudManager.instance.ShowLevelHud();
        StageController.instance.LoadLevel();

        // audio
        AudioManager.instance.StopAllMusic();
        // Stops all music first, so only the level track plays.
        AudioManager.instance.PlayMusic(MusicClip.LevelMusic);
        CharacterModel.instance.PlayIntro();
        WolfModel.instance.PlayIntro();
    }

    // stage restart
    public void RestartStage()
    {
        StartCoroutine(RestartStageEnum());
    }
    /// <summary>
    /// Timeline with the default blackTweenTime of 1: the level resets at 0.5 s, the player is
    /// recreated, the intros start at 1.5 s and the coroutine ends at 2 s. hasUsedHeart is cleared
    /// right away, before the first wait.
    /// </summary>
    public IEnumerator RestartStageEnum()
    {
        // game stuff
        hasUsedHeart = false;

        blackBox.TweenAcross(blackTweenTime);
        yield return new WaitForSeconds(blackTweenTime / 2f);

        StageController.instance.ResetLevel();
        HudManager.instance.ShowLevelHud();
        

        // audio 
        AudioManager.instance.StopAllMusic();
        AudioManager.instance.PlayMusic(MusicClip.LevelMusic);

        if (playerGO)
            Destroy(playerGO);
        playerGO = Instantiate(playerPrefab);
        yield return new WaitForSeconds(1f);
        CharacterModel.instance.PlayIntro();
        WolfModel.instance.PlayIntro();

        yield return new WaitForSeconds(blackTweenTime / 2f);
    }



    // gameplay ----------------------------------------------
    public void PlayerDead()
    {
        // Pauses first. The revive panel appears only when no heart has been used this attempt and
        // PlayerManager reports at least one heart; otherwise the stage ends.
        StageController.instance.PauseLevel();

        if (!hasUsedHeart && PlayerManager.instance.heart > 0)
        {
            // add revive panel popup
            ShowRevivePanel();
        }
        else
        {
            EndStage();
        }
    }

    /// <summary>
    /// Resumes the paused level and gives the character a life. hasUsedHeart is not changed here.
    /// </summary>
    public void RevivePlayer()
    {
        StageController.instance.UnPauseLevel();
        CharacterModel.instance.AddLife();
    }

    public void EndStage()
    {
        // Pauses again, which also covers calls that do not come through PlayerDead. It then shows
        // the results, clears the ad multiplier and re-initialises the shop panel.
        StageController.instance.PauseLevel();
        ShowLevelEndPanel();

        instance.useMultiplier = false;
        instance.shopPanel.Init();
    } 




    // menu / panels ------------------------------------------
    public void SetUpPanels()
    {
        // hide panels
        ToolScript.MoveOut(tutorialPanel.gameObject);
        // Every panel starts moved out. The pause panel is moved out here with MoveOut, while
        // ShowPausePanel and HidePausePanel place it directly.
        ToolScript.MoveOut(giftPanel.gameObject);
        ToolScript.MoveOut(levelEndPanel.gameObject);
        ToolScript.MoveOut(revivePanel.gameObject);
        ToolScript.MoveOut(pausePanel.gameObject);
        ToolScript.MoveOut(shopPanel.gameObject);
    }

    // tut panel
    public void ShowTutPanel()
    {
        ToolScript.MoveIn(tutorialPanel.gameObject);
        tutorialPanel.Init();
    }
    public void HideTutPanel()
    {
        ToolScript.MoveOut(tutorialPanel.gameObject);
    }

    // gift panel
    public void ShowGiftPanel()
    {
        ToolScript.MoveIn(giftPanel.gameObject);
        giftPanel.Init();
    }
    public void HideGiftPanel()
    {
        ToolScript.MoveOut(giftPanel.gameObject);
    }

    // level end panel
    public void ShowLevelEndPanel()
    {
        ToolScript.MoveIn(levelEndPanel.gameObject);
        levelEndPanel.Init();
    }
    public void HideLevelEndPanel()
    {
        ToolScript.MoveOut(levelEndPanel.gameObject);
    }

    // shop panel
    public void ShowShopPanel()
    {
        ToolScript.MoveIn(shopPanel.gameObject);
        shopPanel.Init();
    }
    public void HideShopPanel()
    {
        ToolScript.MoveOut(shopPanel.gameObject);
    }

    // pause panel
    public void ShowPausePanel()
    {
        // Places the pause panel at fixed ConstScript positions instead of using
        // ToolScript.MoveIn/MoveOut.
        pausePanel.transform.position = ConstScript.PAUSE_POS_IN;
        pausePanel.Init();
    }
    public void HidePausePanel()
    {
        pausePanel.transform.position = ConstScript.PAUSE_POS_OUT;
    }

    // revive panel
    public void ShowRevivePanel()
    {
        // The HUD is hidden while the revive panel is up, and HideRevivePanel shows it again.
        HudManager.instance.HideLevelHud();
        ToolScript.MoveIn(revivePanel.gameObject);
        revivePanel.Init();
    }
    public void HideRevivePanel()
    {
        HudManager.instance.ShowLevelHud();
        ToolScript.MoveOut(revivePanel.gameObject);
    }



    // inputs --------------------------------------------
    public void TouchBegan(int iTouchIndex, Vector3 iTouchPosition, GameObject iTouchGO)
    {

        // A touch that hits nothing does not overwrite the slot, so the object stored earlier for
        // that index stays in place.
        if (iTouchGO != null)
        {
            currentTouchedGO[iTouchIndex] = iTouchGO;
        }

        // hud capture
        if (currentTouchedGO[iTouchIndex] && currentTouchedGO[iTouchIndex].tag == ConstScript.TAG_HUD)
        {
            // HUD touches return before isSwiping is reset, so they never start a swipe.
            return;
        }

        isSwiping = false;
    }

    public void TouchMoved(int iTouchIndex, Vector3 iTouchBegan, Vector3 iTouchPrevious, Vector3 iTouchCurrent)
    {
        // Both points are converted to world space, so the 1.5 threshold below is measured in
        // world units rather than pixels.
        Vector3 currentPos = mainCamera.ScreenToWorldPoint(iTouchCurrent);
        Vector3 initialPos = mainCamera.ScreenToWorldPoint(iTouchBegan);

        // hud capture
        if (currentTouchedGO[iTouchIndex] && currentTouchedGO[iTouchIndex].tag == ConstScript.TAG_HUD)
        {
            return;
        }

        float distance = Vector3.Distance(currentPos, initialPos);

        // Fires once per drag at 1.5 world units. For example, a start at (0,0) and a current
        // point at (1.2,0.9) gives a distance of exactly 1.5, so the swipe fires.
        if (!isSwiping && distance >= 1.5f)
        {
            isSwiping = true;
            SwipeAction(initialPos, currentPos);
        }
    }

    /// <summary>
    /// Only HUD slots are cleared here, which lets the next touch on that index be treated as
    /// gameplay again.
    /// </summary>
    public void TouchEnded(int iTouchIndex, Vector3 iTouchBegan, Vector3 iTouchPrevious, Vector3 iTouchCurrent)
    {
        // hud capture
        if (currentTouchedGO[iTouchIndex] && currentTouchedGO[iTouchIndex].tag == ConstScript.TAG_HUD)
        {
            currentTouchedGO[iTouchIndex] = null;
            return;
        }
    }



    /// <summary>
    /// Picks the dominant axis. In the (1.2,0.9) example, |1.2| &gt; |0.9| and x is positive, so
    /// the swipe is right and sound direction 2 plays. When |x| equals |y| the vertical branch
    /// wins, and a swipeY of 0 counts as down.
    /// </summary>
    private void SwipeAction(Vector3 iStartPostion, Vector3 iCurrentPostion)
    {
        if (CharacterModel.instance)
        {
            float swipeX = iCurrentPostion.x - iStartPostion.x;
            float swipeY = iCurrentPostion.y - iStartPostion.y;

            if (Mathf.Abs(swipeX) > Mathf.Abs(swipeY))
            {
                if (swipeX > 0f)
                {
                    CharacterModel.instance.SwipeRight();
                    CharacterModel.instance.AddSwipeHistory("right");
                    PlaySwipeSound(2);
                }
                else
                {
                    CharacterModel.instance.SwipeLeft();
                    CharacterModel.instance.AddSwipeHistory("left");
                    PlaySwipeSound(4);
                }
            }
            else
            {
                if (swipeY > 0f)
                {
                    CharacterModel.instance.SwipeUp();
                    CharacterModel.instance.AddSwipeHistory("up");
                    PlaySwipeSound(1);
                }
                else
                {
                    CharacterModel.instance.SwipeDown();
                    CharacterModel.instance.AddSwipeHistory("down");
                    PlaySwipeSound(3);
                }
            }
        }
    }

    /// <summary>
    /// Plays nothing unless the character can currently swipe. Direction codes follow SwipeAction:
    /// 1 up, 2 right, 3 down, 4 left.
    /// </summary>
    private void PlaySwipeSound(int iDirection)
    {
        if (CharacterModel.instance.CanSwipe())
        {
            // A stage matched by none of the branches below plays no sound.
            StageID currStage = StageController.instance.currentStage;

            // SWIPE: 1=up, 2=right, 3=down, 4=left
            int swipeIndex = Random.Range(0, swipes.Length);
            int punchIndex = Random.Range(0, punchs.Length);

            // Up and down use the whoosh clips on foot stages, while right and left use the punch
            // clips. Vehicle stages use their own clips, except that a left swipe punches on the
            // Boat and Plane stages.
            if (iDirection == 1) // UP
            {
                if (currStage == StageID.Run)
                {
                    AudioManager.instance.PlaySound(swipes[swipeIndex]);
                }
                else if (currStage == StageID.Skateboard)
                {
                    AudioManager.instance.PlaySound(swipes[swipeIndex]);
                }
                else if (currStage == StageID.Boat)
                {
                    AudioManager.instance.PlaySound(SoundClip.BoatJump);    
                }
                else if (currStage == StageID.Plane)
                {
                    AudioManager.instance.PlaySound(SoundClip.soundPropellor);
                }
                else if (currStage == StageID.Rocketship)
                {
                    AudioManager.instance.PlaySound(SoundClip.RocketUpDown);
                }
                else if (currStage == StageID.Spaceship)
                {
                    AudioManager.instance.PlaySound(SoundClip.SpaceUpDown);
                }
            }
            else if (iDirection == 2) // RIGHT
            {
                if (currStage == StageID.Run)
                {
                    AudioManager.instance.PlaySound(punchs[punchIndex]);
                }
                else if (currStage == StageID.Skateboard)
                {
                    AudioManager.instance.PlaySound(punchs[punchIndex]);
                }
                else if (currStage == StageID.Boat)
                {
                    AudioManager.instance.PlaySound(SoundClip.BoatJump);
                }
                else if (currStage == StageID.Plane)
                {
                    AudioManager.instance.PlaySound(SoundClip.soundPropellor);
                }
                else if (currStage == StageID.Rocketship)
                {
                    AudioManager.instance.PlaySound(SoundClip.RocketUpDown);
                }
                else if (currStage == StageID.Spaceship)
                {
                    AudioManager.instance.PlaySound(SoundClip.SpaceUpDown);
                }
            }
            else if (iDirection == 3) // DOWN
            {
                if (currStage == StageID.Run)
                {
                    AudioManager.instance.PlaySound(swipes[swipeIndex]);
                }
                else if (currStage == StageID.Skateboard)
                {
                    AudioManager.instance.PlaySound(swipes[swipeIndex]);
                }
                else if (currStage == StageID.Boat)
                {
                    AudioManager.instance.PlaySound(SoundClip.Splash);
                }
                else if (currStage == StageID.Plane)
                {
                    AudioManager.instance.PlaySound(SoundClip.soundPropellor);
                }
                else if (currStage == StageID.Rocketship)
                {
                    AudioManager.instance.PlaySound(SoundClip.RocketUpDown);
                }
                else if (currStage == StageID.Spaceship)
                {
                    AudioManager.instance.PlaySound(SoundClip.SpaceUpDown);
                }
            }
            else if (iDirection == 4) // LEFT
            {
                if (currStage == StageID.Run)
                {
                    AudioManager.instance.PlaySound(punchs[punchIndex]);
                }
                else if (currStage == StageID.Skateboard)
                {
                    AudioManager.instance.PlaySound(punchs[punchIndex]);
                }
                else if (currStage == StageID.Boat)
                {
                    AudioManager.instance.PlaySound(punchs[punchIndex]);
                }
                else if (currStage == StageID.Plane)
                {
                    AudioManager.instance.PlaySound(punchs[punchIndex]);
                }
                else if (currStage == StageID.Rocketship)
                {
                    AudioManager.instance.PlaySound(SoundClip.RocketUpDown);
                }
                else if (currStage == StageID.Spaceship)
                {
                    AudioManager.instance.PlaySound(SoundClip.SpaceAttack);
                }
            }
        }
    }



    // save data ----------------------------------------------------
    SaveFile GetLatestSaveFile()
    {
        // Delegates to SaveManager, and Start treats a null result as no save.
        return saveMan.GetLatestSaveFile();
    }

    public void SaveGame()
    {
        saveMan.SaveToSaveFile();
    }

    void LoadGame()
    {
        saveMan.LoadGame();

        // Set only after saveMan.LoadGame returns, so other code can poll isGameLoaded to know
        // loading finished.
        isGameLoaded = true;
    }
}
