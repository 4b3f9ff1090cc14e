using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh in its own folder, as example/ does, and reads what it printed.
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter console = Console.Out, errorConsole = Console.Error;
    protected readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    protected Host host;

    protected SceneTest()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("runner").FullName);
        Console.SetOut(output);
        Console.SetError(errors);
        TutorialPanel.startGame = false;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Console.SetError(errorConsole);
    }

    protected void Start(bool android = false)
    {
        if (android) Directory.CreateDirectory("device");
        host = Host.Start(android);
    }

    // Quits, so the game saves, and starts again.
    protected void Restart()
    {
        Engine.Quit();
        output.GetStringBuilder().Clear();
        Start();
    }

    protected static GameManager Game { get { return GameManager.instance; } }
    protected static PlayerManager Player { get { return PlayerManager.instance; } }
    protected static CharacterModel Character { get { return CharacterModel.instance; } }
    protected static float Distance { get { return StageController.instance.GetDistanceTravelled(); } }
    protected static Vector3 SpritePosition { get { return Character.lwfSprite.transform.position; } }
    protected static bool IsIn(Component panel) { return Mathf.Abs(panel.transform.position.y) < 10; }

    protected void CloseGift()
    {
        host.TapOn(Game.giftPanel.ExceptButton);
        host.Wait(0.6f);
    }

    // From the first start: past the gift, Play, and through the intro.
    protected void EnterStage()
    {
        CloseGift();
        Player.firstPlay = 1;
        host.TapOn(Game.mainScreen.playButton);
        host.Wait(1.2f);
    }

    // the editor's debug key K takes a life
    protected void Die()
    {
        while (Character.lives > 0) host.Key(KeyCode.K);
        host.Wait(0.6f);
    }

    protected void WaitUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Host.frameTime) host.Wait(Host.frameTime);
        Assert.True(condition());
    }
}
