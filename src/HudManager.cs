/*
 * Shows the in-level HUD with the distance score and pause button, and handles pausing.
 * ShowLevelHud and HideLevelHud move both elements in or out and switch the score refresh and
 * pause permission together, and the HUD starts hidden from Awake.
 */
using UnityEngine;

public class HudManager : MonoBehaviour 
{
    public Camera hudCamera;
    public tk2dButton pauseButton;
    public GameObject distanceGO;
    public SpriteText scoreText;

    static HudManager sharedInstance;
    public static HudManager instance
    {
        get {return sharedInstance;}
    }

    bool stageHudShowing;
    bool canPause;

    void Awake()
    {
        sharedInstance = this;

        this.HideLevelHud();
        canPause = false;
    }

    // Use this for initialization
    void Start () 
    {
        pauseButton.viewCamera = hudCamera;
        pauseButton.ButtonPressedEvent += PauseButtonPressedHandler;
    }
	
    // Update is called once per frame
    void Update ()
    {
        if (stageHudShowing == true)
        {
            // The score is the distance divided by 10, truncated: a distance of 257.8 shows 25.
            int distance = (int)(StageController.instance.GetDistanceTravelled() / 10);
            scoreText.Text = distance + string.Empty;
        }
    }

    public void ShowLevelHud()
    {
        canPause = true;
        stageHudShowing = true;
        ToolScript.MoveIn(pauseButton.gameObject);
        ToolScript.MoveIn(distanceGO);
    }

    public void HideLevelHud()
    {
        canPause = false;
        stageHudShowing = false;
        ToolScript.MoveOut(pauseButton.gameObject);
        ToolScript.MoveOut(distanceGO);
    }

    void PauseButtonPressedHandler(tk2dButton source)
    {
        // The timeScale check makes a press while already paused do nothing, while the click sound
        // plays either way.
        if (Time.timeScale > 0 && canPause == true)
        {
            StageController.instance.PauseLevel();
            GameManager.instance.ShowPausePanel();
            Time.timeScale = 0;
        }

        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
    }
}
