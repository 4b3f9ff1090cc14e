/*
 * Checks what a start shows and loads. It looks at the title and menu positions, the daily gift
 * panel and its count, the values kept over a restart and the two-minute autosave. It also checks
 * where the layout code places the HUD pause button for different anchors and aspects.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void StartWithoutSaveShowsTheMenuAndAGiftThatClosesByItself()
    {
        Start();

        Assert.Equal(6f, Game.titleGO.transform.position.y, 2);
        Assert.Equal(-3f, Game.mainScreen.transform.position.y, 2);
        Assert.NotNull(Character);
        Assert.Contains("sound: MenuMusic", output.ToString());
        Assert.True(IsIn(Game.giftPanel));
        Assert.Equal(1, Player.heart);
        // The heart is already 1 while the counter starts at x0 and shows x1 after about a second.
        Assert.Equal("x0", Game.giftPanel.countText.Text);

        host.Wait(1.1f);
        Assert.Equal("x1", Game.giftPanel.countText.Text);
        Assert.True(IsIn(Game.giftPanel));
        // With no tap, the gift panel leaves within 3.7 seconds in all.
        host.Wait(2.6f);
        Assert.False(IsIn(Game.giftPanel));
    }

    [Fact]
    public void GiftClosesByItsButton()
    {
        Start();
        CloseGift();
        Assert.False(IsIn(Game.giftPanel));
        Assert.Equal(1, Player.heart);
    }

    [Fact]
    public void NewStartLoadsTheSavedValuesAndNoGiftOnTheSameDay()
    {
        Start();
        AudioManager.instance.ToggleSound();
        Restart();

        Assert.False(IsIn(Game.giftPanel));
        // A start on the same day gives no gift, so the heart stays at 1.
        Assert.Equal(1, Player.heart);
        Assert.False(AudioManager.instance.isSoundOn);
        Assert.True(AudioManager.instance.isMusicOn);
    }

    [Fact]
    public void GiftIsDueOnTheFirstDayOfANewYear()
    {
        // stored 31 December of last year: a later month of an earlier year
        var saveFile = new SaveFile { playerSavedString = MiniJSON2.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>
        {
            ["playerSavedString"] = new System.Collections.Generic.Dictionary<string, object> { ["heart"] = 2, ["year"] = DateTime.Today.Year - 1, ["month"] = 12, ["day"] = 31 }
        }) };
        saveFile.Save();
        // Start loads the save written just above, with 2 hearts and a date in the past year.
        Start();

        Assert.True(IsIn(Game.giftPanel));
        // The 2 saved hearts plus the gift give 3.
        Assert.Equal(3, Player.heart);
        Assert.Equal("x2", Game.giftPanel.countText.Text);
    }

    [Fact]
    public void TheGameSavesEveryTwoMinutes()
    {
        Start();
        host.Wait(118f);
        // No save file after 118 seconds, and one after 120.
        Assert.Empty(System.IO.Directory.GetFiles(".", "BJs_SAVE_FILE_*.adat"));
        host.Wait(2f);
        Assert.Single(System.IO.Directory.GetFiles(".", "BJs_SAVE_FILE_*.adat"));
    }

    [Fact]
    public void LayoutFollowsScreenFractionsTheAspectRuleAndAnchors()
    {
        Start();
        GameObject pause = HudManager.instance.pauseButton.gameObject;
        // At the default screen size and anchor, this is where the pause button is baked.
        Assert.Equal(new Vector3(1013.5f, 8.5f, -1f), ToolScript.GetBakedPosition(pause, true));

        // the collider's top left corner on the spot
        pause.GetComponent<UILocationInfo>().anchor = UILocationInfo.Anchor.TopLeft;
        // The TopLeft anchor moves it 2 right and 1 down, to the collider's top left corner.
        Assert.Equal(new Vector3(1015.5f, 7.5f, -1f), ToolScript.GetBakedPosition(pause, true));

        // below an aspect of 1.5 the vertical unit shrinks
        Screen.width = 800;
        Screen.height = 600;
        pause.GetComponent<UILocationInfo>().anchor = UILocationInfo.Anchor.Center;
        // 800 by 600 is an aspect of 4/3, below 1.5, so y = 0.85 × 10 × (4/3) / 1.5 ≈ 7.56.
        Assert.Equal(new Vector3(1012f, 0.85f * 10f * (4f / 3f) / 1.5f, -1f), ToolScript.GetBakedPosition(pause, true));
    }
}
