/*
 * Drives the game's menu panels through the SceneTest helpers. Each test starts the game, taps
 * buttons through the host and waits simulated seconds so the panels can move. It then checks
 * where the panels are with IsIn, reads the PlayerManager values and looks at the printed sound
 * lines. Restart quits so the game saves and then starts again, which shows what a new start
 * keeps. Die takes lives with the debug key until none are left, so the revive or level-end panel
 * comes up depending on the hearts held.
 */
using UnityEngine;
using Xunit;

public class PanelTests : SceneTest
{
    [Fact]
    public void MusicAndSoundButtonsSwitchThemAndTheChoiceIsSaved()
    {
        Start();
        CloseGift();
        host.TapOn(Game.mainScreen.musicButton);
        host.TapOn(Game.mainScreen.soundButton);
        Assert.False(AudioManager.instance.isMusicOn);
        Assert.False(AudioManager.instance.isSoundOn);

        // Restart also clears the captured output, so the check below only sees the new start,
        // which plays no menu music while music is off.
        Restart();
        Assert.False(AudioManager.instance.isMusicOn);
        Assert.False(AudioManager.instance.isSoundOn);
        Assert.DoesNotContain("sound: MenuMusic", output.ToString());

        // Turning music back on starts the menu music at once.
        host.TapOn(Game.mainScreen.musicButton);
        Assert.Contains("sound: MenuMusic", output.ToString());
    }

    [Fact]
    public void FirstPlayGoesThroughTheTutorialAndASecondPlayDoesNot()
    {
        Start();
        CloseGift();
        host.TapOn(Game.mainScreen.playButton);
        // IsIn treats a panel as shown when its y is within 10 of zero, so this wait lets the
        // tutorial panel get there.
        host.Wait(0.6f);
        Assert.True(IsIn(Game.tutorialPanel));
        Assert.False(IsIn(HudManager.instance.pauseButton));

        host.TapOn(Game.tutorialPanel.okButton);
        host.Wait(1.5f);
        Assert.False(IsIn(Game.tutorialPanel));
        Assert.True(Distance > 0f);
        // Passing the tutorial sets firstPlay to 1, and that is why the play after the restart
        // skips it.
        Assert.Equal(1, Player.firstPlay);

        Restart();
        host.TapOn(Game.mainScreen.playButton);
        host.Wait(0.6f);
        Assert.False(IsIn(Game.tutorialPanel));
        Assert.True(IsIn(HudManager.instance.pauseButton));
    }

    [Fact]
    public void ReviveSpendsAHeartOnceARun()
    {
        Start();
        EnterStage();
        Die();
        Assert.True(IsIn(Game.revivePanel));
        // A new player holds one heart, so the revive panel offers x1.
        Assert.Equal("x1", Game.revivePanel.heartText.Text);

        host.TapOn(Game.revivePanel.reviveButton);
        float distance = Distance;
        host.Wait(0.6f);
        Assert.Equal(0, Player.heart);
        Assert.True(Distance > distance);
        Assert.True(Character.CanSwipe());
        Assert.False(IsIn(Game.revivePanel));

        // a second death in the same run ends it
        Player.Add1Heart();
        Die();
        Assert.False(IsIn(Game.revivePanel));
        Assert.True(IsIn(Game.levelEndPanel));
    }

    [Fact]
    public void NoOnTheRevivePanelEndsTheStage()
    {
        Start();
        EnterStage();
        Die();
        host.TapOn(Game.revivePanel.noButton);
        host.Wait(0.6f);
        Assert.False(IsIn(Game.revivePanel));
        Assert.True(IsIn(Game.levelEndPanel));
        // Saying no leaves the heart unspent.
        Assert.Equal(1, Player.heart);
    }

    [Fact]
    public void LevelEndKeepsBestScoreAndCoinsThenRestartsOrGoesHome()
    {
        Start();
        EnterStage();
        // With no hearts, Die leads straight to the level-end panel.
        Player.SetHeartTo(0);
        host.Wait(3f);
        Die();
        // The score is the distance divided by 10 and cut down to a whole number, so 257.3 gives
        // 25. On this first run the coins equal it.
        int distance = (int)(Distance / 10);
        Assert.True(distance > 0);
        Assert.Equal(distance.ToString(), Game.levelEndPanel.distanceText.Text);
        Assert.Equal(distance, Player.score);
        Assert.Equal(distance, Player.coins);

        host.TapOn(Game.levelEndPanel.restartButton);
        host.Wait(3f);
        Assert.False(IsIn(Game.levelEndPanel));
        // Restart begins a fresh run, so 3 seconds give less than 30 distance.
        Assert.True(Distance > 0f && Distance < 30f);

        // a shorter run keeps the best score and adds to the coins
        Die();
        Assert.Equal(distance, Player.score);
        // Coins add up over runs while the score keeps the best. For example, 25 and then 8 give
        // coins of 33 and a score of 25.
        Assert.Equal(distance + (int)(Distance / 10), Player.coins);
        host.TapOn(Game.levelEndPanel.homeButton);
        host.Wait(1.2f);
        Assert.True(IsIn(Game.mainScreen));
        // The main screen shows the best score.
        Assert.Equal(distance.ToString(), Game.mainScreen.scoreText.Text);
    }

    [Fact]
    public void ShopSellsThreeHeartsForAHundredCoins()
    {
        Start();
        EnterStage();
        Player.SetHeartTo(0);
        Die();
        host.TapOn(Game.levelEndPanel.shopButton);
        host.Wait(0.6f);
        Assert.True(IsIn(Game.shopPanel));

        Player.SetCoinsTo(100);
        host.TapOn(Game.shopPanel.buyButton);
        // One buy costs 100 coins and adds 3 hearts, from 0 to 3 here.
        Assert.Equal(0, Player.coins);
        Assert.Equal(3, Player.heart);
        Assert.Equal("x3", Game.shopPanel.heartText.Text);

        // At 99 coins, one short of the price, the buy changes nothing.
        Player.SetCoinsTo(99);
        host.TapOn(Game.shopPanel.buyButton);
        Assert.Equal(99, Player.coins);
        Assert.Equal(3, Player.heart);

        host.TapOn(Game.shopPanel.closeButton);
        host.Wait(0.6f);
        Assert.False(IsIn(Game.shopPanel));
        Assert.True(IsIn(Game.levelEndPanel));
    }

    [Fact]
    public void PauseStopsTheDistanceAndResumeLetsItGoOn()
    {
        Start();
        EnterStage();
        host.TapOn(HudManager.instance.pauseButton);
        float distance = Distance;
        host.Wait(1f);
        Assert.Equal(distance, Distance);
        // A time scale of 0 freezes the distance while paused.
        Assert.Equal(0f, Time.timeScale);

        host.TapOn(Game.pausePanel.resumeButton);
        host.Wait(0.5f);
        Assert.True(Distance > distance);
        // After resume, the pause panel is back at its off-screen spot.
        Assert.Equal(ConstScript.PAUSE_POS_OUT, Game.pausePanel.transform.position);
    }
}
