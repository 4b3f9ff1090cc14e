/*
 * Runs stages and checks scrolling, hazards, swipes, the wolves and the debug keys. Hazards()
 * gathers the active HazardScript components at the moment it is called, so tests call it again
 * after each wait. Most tests use EnterStage to get past the gift and the intro. WaitUntil then
 * polls frame by frame up to a time limit and fails if the condition is still false at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : SceneTest
{
    private static HazardScript[] Hazards()
    {
        return GameObject.FindAll().Select(o => o.GetComponent<HazardScript>()).Where(h => h != null && h.gameObject.activeInHierarchy).ToArray();
    }

    [Fact]
    public void StageScrollsAfterTheIntroAndTheHudCountsDistance()
    {
        Start();
        CloseGift();
        Player.firstPlay = 1;
        host.TapOn(Game.mainScreen.playButton);
        // Half a second in, the intro is still running: level music plays, the pack shows
        // IntroStart, the distance is 0 and swipes are blocked.
        host.Wait(0.5f);

        Assert.Contains("sound: LevelMusic", output.ToString());
        Assert.Equal(WolfPackLWFSprite.Animations.IntroStart, WolfModel.instance.wolfPackLWF.currentAnimation);
        Assert.Equal(0f, Distance);
        Assert.False(Character.CanSwipe());
        host.Wait(1.5f);
        Assert.True(Distance > 0f);
        Assert.True(Character.CanSwipe());
        // The HUD uses the same rule as the level end: distance / 10, cut down to a whole number.
        Assert.Equal(((int)(Distance / 10)).ToString(), HudManager.instance.scoreText.Text);
        Assert.True(IsIn(HudManager.instance.pauseButton));
        Assert.Equal(WolfPackLWFSprite.Animations.Run, WolfModel.instance.wolfPackLWF.currentAnimation);
    }

    [Fact]
    public void OnAndroidTheStartSignsInAndTheNextStageIsReported()
    {
        Start(android: true);
        // An Android start signs in to Play Games before any tap.
        Assert.Contains("play games: signed in", output.ToString());
        EnterStage();
        Assert.True(Distance > 0f, "touches start the stage");
        // a finger with an id past the two touch slots is ignored
        Input.touches.Add(new Touch { fingerId = 2, position = new Vector2(480, 300), phase = TouchPhase.Began });
        host.Wait(Host.frameTime);
        // The errors writer catches any exception text the frame prints.
        Assert.DoesNotContain("Exception", errors.ToString());

        // Past 1000 distance, the stage turns into Skateboard and the character reaches level 2.
        WaitUntil(() => Distance > 1000f, 40f);
        Assert.Equal(StageID.Skateboard, StageController.instance.currentStage);
        Assert.Equal(2, Character.currentLevel);
        float before = Distance;
        host.Wait(1f);
        // Precision 0 rounds both sides, so about 33.5 to 34.5 units in the second pass.
        Assert.Equal(34f, Distance - before, 0);
        Assert.Contains("achievement achievement_skateboard", output.ToString());
    }

    [Fact]
    public void HazardsOfTheRunChunksScrollAndGoPastTheLeftEdge()
    {
        Start();
        EnterStage();
        WaitUntil(() => Hazards().Length > 0, 3f);

        HazardScript first = Hazards()[0];
        Assert.Contains(first.hazardType, new[] { HazardID.Jump, HazardID.Dive, HazardID.BreakAll });
        // A hazard's name is its type, so for example a Jump hazard is named "Jump".
        Assert.Equal(first.hazardType.ToString(), first.name);
        float x = first.transform.position.x;
        host.Wait(0.5f);
        Assert.True(first.transform.position.x < x);
        // The hazard that scrolled left is gone within 3 seconds.
        WaitUntil(() => first == null, 3f);
    }

    [Fact]
    public void ZeroGapNodesOfAFlyingStageSpawnAsOneWave()
    {
        Start();
        EnterStage();
        HazardManager.instance.UpgradeStage(StageID.Plane);
        // After the switch to Plane, the old hazards are cleared so that only plane ones are
        // counted.
        foreach (var hazard in Hazards()) Object.Destroy(hazard.gameObject);

        // the plane gap is 135, and each plane chunk holds a zero-gap wave
        host.Wait(135f / 30f - 0.5f);
        Assert.Empty(Hazards());
        // A wave is two or more hazards that share one x.
        WaitUntil(() => Hazards().GroupBy(h => h.transform.position.x).Any(wave => wave.Count() > 1), 4f);
        Assert.All(Hazards(), h => Assert.StartsWith("Fly", h.name));
    }

    [Fact]
    public void ADragMovesTheCharacterAndAPressOnTheHudDoesNot()
    {
        Start();
        EnterStage();
        float y = SpritePosition.y;

        // A 40-pixel drag is too short to count and a 100-pixel one counts, so the threshold lies
        // in between.
        host.Swipe(480, 300, 480, 340);
        Assert.Empty(Character.swipeHistory);
        host.Swipe(480, 300, 480, 400);
        Assert.True(SpritePosition.y > y);
        Assert.Equal(new[] { "up" }, Character.swipeHistory);
        Assert.Contains("sound: Swipe", output.ToString());

        // the larger axis wins
        host.Swipe(480, 300, 300, 380);
        Assert.Equal("left", Character.swipeHistory.Last());
        Assert.Contains("sound: Punch", output.ToString());

        Vector3 pause = Host.PixelOf(HudManager.instance.pauseButton.gameObject);
        // A drag that starts on the pause button only presses it, so the swipe count stays at 2.
        host.Swipe(pause.x, pause.y, pause.x, pause.y - 200);
        Assert.Equal(2, Character.swipeHistory.Count);
        Assert.True(IsIn(Game.pausePanel));
    }

    [Fact]
    public void AFinishedWolfAttackCostsALifeAndALeftSwipeKnocksTheWolfOut()
    {
        Start();
        EnterStage();
        WolfLWFSprite wolf = WolfModel.instance.wolfLWF;

        // The wolf reaches its Attack animation within 22 seconds, and the life is only lost when
        // the attack ends, within 1.1 seconds.
        WaitUntil(() => wolf.currentAnimation == WolfLWFSprite.Animations.Attack, 22f);
        Assert.Equal(3, Character.lives);
        WaitUntil(() => Character.lives == 2, 1.1f);
        Assert.Contains("sound: soundDogBark", output.ToString());

        output.GetStringBuilder().Clear();
        // The growl comes before the next attack, and a left swipe then knocks the wolf out, so no
        // life is lost in the next 5 seconds.
        WaitUntil(() => output.ToString().Contains("soundDogGrowl"), 17f);
        host.Swipe(480, 300, 300, 300);
        Assert.Equal(WolfLWFSprite.Animations.Knockout, wolf.currentAnimation);
        host.Wait(5f);
        Assert.Equal(2, Character.lives);
    }

    [Fact]
    public void LosingTheLastLifePausesTheLevelAndTheWolves()
    {
        Start();
        EnterStage();
        host.Wait(2f);
        Assert.True(WolfModel.instance.wolfPackLWF.isPlaying);

        Die();
        float distance = Distance;
        host.Wait(1f);
        // The distance stays the same after the last life, the pack stops and swipes are blocked.
        Assert.Equal(distance, Distance);
        Assert.False(WolfModel.instance.wolfPackLWF.isPlaying);
        Assert.False(Character.CanSwipe());
    }

    [Fact]
    public void GoingHomeTweensTheBlackBoxAcrossAndStopsTheWolves()
    {
        Start();
        EnterStage();
        host.Wait(1f); // the pack's intro is over: the wolves run
        host.TapOn(HudManager.instance.pauseButton);
        host.TapOn(Game.pausePanel.homeButton);
        Transform blackBox = Game.blackBox.transform;

        host.Wait(0.45f);
        // Precision 0, so the box is at about x 1000 after 0.45 seconds and 30 to the left of that
        // 0.7 seconds later.
        Assert.Equal(1000f, blackBox.position.x, 0);
        host.Wait(0.7f);
        Assert.Equal(1000f - 30f, blackBox.position.x, 0); // a view width left: off screen
        Assert.True(IsIn(Game.mainScreen));
        Assert.False(IsIn(HudManager.instance.pauseButton));

        // no wolf attack reaches the menu player
        host.Wait(60f);
        Assert.False(IsIn(Game.revivePanel) || IsIn(Game.levelEndPanel));
        Assert.Equal(3, Character.lives);

        // home again before the pack's intro is over
        host.TapOn(Game.mainScreen.playButton);
        host.Wait(1.2f);
        host.TapOn(HudManager.instance.pauseButton);
        host.TapOn(Game.pausePanel.homeButton);
        // Leaving during the intro must stop the attacks too.
        host.Wait(60f);
        Assert.False(IsIn(Game.revivePanel) || IsIn(Game.levelEndPanel));
        Assert.Equal(3, Character.lives);

        // the next stage's intro lets them run again
        host.TapOn(Game.mainScreen.playButton);
        // 2.5 seconds cover the intro, so the pack is back to Run.
        host.Wait(2.5f);
        Assert.True(WolfModel.instance.wolfPackLWF.isPlaying);
        Assert.Equal(WolfPackLWFSprite.Animations.Run, WolfModel.instance.wolfPackLWF.currentAnimation);
    }

    [Fact]
    public void DebugKeysReachTheCharacterAndItsLevelStopsAtSix()
    {
        Start();
        EnterStage();
        float y = SpritePosition.y;
        // The UpArrow debug key acts as a swipe up.
        host.Key(KeyCode.UpArrow);
        host.Wait(0.1f);
        Assert.True(SpritePosition.y > y);
        host.Wait(0.5f);

        // Seven presses of P from level 1 would reach 8, but the level stops at 6, where the
        // control scheme is on a vehicle.
        for (int i = 0; i < 7; i++) host.Key(KeyCode.P);
        Assert.Equal(6, Character.currentLevel);
        Assert.Equal(ControlScheme.OnVehicle, Character.controlScheme);

        // on a vehicle a swipe up changes lane and stays there
        host.Wait(0.5f);
        host.Key(KeyCode.UpArrow);
        host.Wait(1f);
        // On the vehicle the move up is a lane change of 3 units, which holds after a second,
        // checked to 2 decimals.
        Assert.Equal(y + 3f, SpritePosition.y, 2);
    }
}
