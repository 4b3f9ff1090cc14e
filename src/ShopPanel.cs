/*
 * Trades coins for hearts on the HUD. Start binds both buttons to the HUD camera. A buy subtracts
 * heartPrice coins and calls Add3Heart only when the balance covers the price, and Init then
 * re-reads both counts so the texts match. Closing just hides the panel.
 */
using UnityEngine;

/// <summary>
/// Sells 3 hearts for 100 coins.
/// </summary>
public class ShopPanel : MonoBehaviour
{
    public tk2dButton buyButton;
    public tk2dButton closeButton;
    public SpriteText coinsText;
    public SpriteText heartText;

    private int heartPrice = 100;

    private void Start()
    {
        Camera hudCamera = HudManager.instance.hudCamera;
        buyButton.viewCamera = hudCamera;
        buyButton.ButtonPressedEvent += BuyButtonPressedHandler;
        closeButton.viewCamera = hudCamera;
        closeButton.ButtonPressedEvent += CloseButtonPressedHandler;
    }

    public void Init()
    {
        coinsText.Text = PlayerManager.instance.coins + string.Empty;
        heartText.Text = "x" + PlayerManager.instance.heart;
    }

    private void BuyButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        // With 150 coins the check passes against 100. With 99 it fails, and the press only clicks
        // and refreshes the texts.
        if (PlayerManager.instance.coins >= heartPrice)
        {
            PlayerManager.instance.SubtractCoins(heartPrice);
            PlayerManager.instance.Add3Heart();
        }
        Init();
    }

    private void CloseButtonPressedHandler(tk2dButton source)
    {
        AudioManager.instance.PlaySound(SoundClip.ButtonClick);
        GameManager.instance.HideShopPanel();
    }
}
