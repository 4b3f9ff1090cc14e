/*
 * Runs the title menu. Start points the three buttons at the HUD camera, and Init refreshes the
 * hearts and best score from PlayerManager. Play hides the menu and loads stage 1, and the music
 * and sound buttons flip AudioManager's states, which it then marks for saving.
 */
using UnityEngine;

/// <summary>
/// Shows the hearts and the best score; starts the game and switches the music and the sound.
/// </summary>
public class MainScreen : MonoBehaviour
{
    public tk2dButton playButton;
    public tk2dButton musicButton;
    public tk2dButton soundButton;
    public SpriteText heartText;
    public SpriteText scoreText;

    private void Start()
    {
        Camera hudCamera = HudManager.instance.hudCamera;
        playButton.viewCamera = hudCamera;
        playButton.ButtonPressedEvent += PlayButtonPressedHandler;
        musicButton.viewCamera = hudCamera;
        musicButton.ButtonPressedEvent += MusicButtonPressedHandler;
        soundButton.viewCamera = hudCamera;
        soundButton.ButtonPressedEvent += SoundButtonPressedHandler;
    }

    public void Init()
    {
        // The hearts show as x followed by the count, such as x3.
        heartText.Text = "x" + PlayerManager.instance.heart;
        scoreText.Text = PlayerManager.instance.score + string.Empty;
    }

    private void PlayButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        GameManager.instance.HideMainScreen();
        GameManager.instance.LoadStage1();
    }

    private void MusicButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        AudioManager.instance.ToggleMusic();
    }

    private void SoundButtonPressedHandler(tk2dButton source)
    {
        // The click plays before the toggle, so turning the sound off still clicks but turning it
        // on is silent.
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        AudioManager.instance.ToggleSound();
    }
}
