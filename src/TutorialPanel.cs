using UnityEngine;

/// <summary>
/// Shown on the first play; its button marks the tutorial as seen and loads the waiting stage.
/// </summary>
public class TutorialPanel : MonoBehaviour
{
    // set by GameManager.LoadStage1 when a stage load waits for the tutorial
    public static bool startGame;

    public tk2dButton okButton;

    private void Start()
    {
        Camera hudCamera = HudManager.instance.hudCamera;
        okButton.viewCamera = hudCamera;
        okButton.ButtonPressedEvent += OkButtonPressedHandler;
    }

    public void Init()
    {
    }

    private void OkButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        GameManager.instance.HideTutPanel();
        PlayerManager.instance.firstPlay = 1;
        GameManager.instance.saveMan.NeedToSavePlayerVars();

        if (startGame)
        {
            startGame = false;
            GameManager.instance.LoadStage2();
        }
    }
}
