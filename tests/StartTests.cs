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
        Assert.Equal("x0", Game.giftPanel.countText.Text);

        host.Wait(1.1f);
        Assert.Equal("x1", Game.giftPanel.countText.Text);
        Assert.True(IsIn(Game.giftPanel));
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
        Start();

        Assert.True(IsIn(Game.giftPanel));
        Assert.Equal(3, Player.heart);
        Assert.Equal("x2", Game.giftPanel.countText.Text);
    }
}
