/*
 * Runs the panel shown after a run. Start sets the HUD camera on its three buttons and hooks up
 * their handlers. Init works out the figures each time the panel is shown. Restart and Home hide
 * the panel before moving on, while Shop leaves it in place under the shop panel.
 */
using UnityEngine;

/// <summary>
/// Shows the run's distance, keeps it as best score when higher and adds it to the coins.
/// </summary>
public class LevelEndPanel : MonoBehaviour
{
    public tk2dButton restartButton;
    public tk2dButton homeButton;
    public tk2dButton shopButton;
    public SpriteText distanceText;
    public SpriteText coinsText;

    private void Start()
    {
        Camera hudCamera = HudManager.instance.hudCamera;
        restartButton.viewCamera = hudCamera;
        restartButton.ButtonPressedEvent += RestartButtonPressedHandler;
        homeButton.viewCamera = hudCamera;
        homeButton.ButtonPressedEvent += HomeButtonPressedHandler;
        shopButton.viewCamera = hudCamera;
        shopButton.ButtonPressedEvent += ShopButtonPressedHandler;
    }

    public void Init()
    {
        // the distance as the HUD counts it
        int distance = (int)(StageController.instance.GetDistanceTravelled() / 10);
        distanceText.Text = distance + string.Empty;

        if (distance > PlayerManager.instance.score)
            PlayerManager.instance.SetScoreTo(distance);

        // The coins grow by the distance on every run, whether or not the run beat the best score.
        PlayerManager.instance.SetCoinsTo(PlayerManager.instance.coins + distance);
        coinsText.Text = PlayerManager.instance.coins + string.Empty;
    }

    private void RestartButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        GameManager.instance.HideLevelEndPanel();
        GameManager.instance.RestartStage();
    }

    private void HomeButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        GameManager.instance.HideLevelEndPanel();
        GameManager.instance.ShowMainScreen();
    }

    private void ShopButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        GameManager.instance.ShowShopPanel();
    }
}
