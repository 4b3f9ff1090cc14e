/*
 * Handles the pause panel, whose Start points both buttons at the HUD camera; Init does nothing.
 * Each handler first sets the time scale back to 1. Resume hides the panel and unpauses the stage.
 * Home stops the wolves' coroutines and pauses them, then goes to the main screen without
 * unpausing the stage.
 */
using UnityEngine;

/// <summary>
/// Opened by the HUD's pause button, which stops the time; both buttons let it run again.
/// </summary>
public class PausePanel : MonoBehaviour
{
    public tk2dButton resumeButton;
    public tk2dButton homeButton;

    private void Start()
    {
        Camera hudCamera = HudManager.instance.hudCamera;
        resumeButton.viewCamera = hudCamera;
        resumeButton.ButtonPressedEvent += ResumeButtonPressedHandler;
        homeButton.viewCamera = hudCamera;
        homeButton.ButtonPressedEvent += HomeButtonPressedHandler;
    }

    public void Init()
    {
    }

    private void ResumeButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        Time.timeScale = 1;
        GameManager.instance.HidePausePanel();
        StageController.instance.UnPauseLevel();
    }

    private void HomeButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        Time.timeScale = 1;
        WolfModel.instance.StopAllCoroutines();
        WolfModel.instance.PauseWolves(true);
        GameManager.instance.HidePausePanel();
        GameManager.instance.ShowMainScreen();
    }
}
