/*
 * Resolves the death prompt on the HUD. Start binds both buttons to the HUD camera, and Init
 * writes the current heart count. Reviving calls Subtract1Heart, sets GameManager.hasUsedHeart and
 * restores the player, while refusing ends the stage. Both paths first play the click and hide the
 * panel.
 */
using UnityEngine;

/// <summary>
/// Offered at death: a heart revives the player once a run, or the stage ends.
/// </summary>
public class RevivePanel : MonoBehaviour
{
    public tk2dButton reviveButton;
    public tk2dButton noButton;
    public SpriteText heartText;

    private void Start()
    {
        Camera hudCamera = HudManager.instance.hudCamera;
        reviveButton.viewCamera = hudCamera;
        reviveButton.ButtonPressedEvent += ReviveButtonPressedHandler;
        noButton.viewCamera = hudCamera;
        noButton.ButtonPressedEvent += NoButtonPressedHandler;
    }

    public void Init()
    {
        heartText.Text = "x" + PlayerManager.instance.heart;
    }

    private void ReviveButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        PlayerManager.instance.Subtract1Heart();
        // Set before RevivePlayer runs, so that call already sees the heart as used.
        GameManager.instance.hasUsedHeart = true;
        GameManager.instance.HideRevivePanel();
        GameManager.instance.RevivePlayer();
    }

    private void NoButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        GameManager.instance.HideRevivePanel();
        GameManager.instance.EndStage();
    }
}
