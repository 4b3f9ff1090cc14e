/*
 * Checks saving and loading. SaveFile writes rotating files to the working folder, and their text
 * does not show the saved strings. SaveManager loads the newest readable file. PlayerManager and
 * AudioManager turn their values into JSON strings and read them back. The wolf test plays every
 * animation of both wolf sprites at levels 1 to 6. It then empties their private animation tables
 * by reflection to see what happens with no rows.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests : SceneTest
{
    private static SaveFile Latest()
    {
        // A new SaveManager on a new object reads the files afresh on each call.
        return new GameObject("Saves").AddComponent<SaveManager>().GetLatestSaveFile();
    }

    [Fact]
    public void SaveRotatesThreeEncryptedFilesAndTheNewestLoads()
    {
        SaveFile saveFile = new SaveFile { soundStatesSaveString = "sound" };
        // Four saves into three slots: one slot gets overwritten and the save count reaches 4.
        for (int i = 1; i <= 4; i++)
        {
            saveFile.playerSavedString = "player " + i;
            saveFile.Save();
        }

        Assert.Equal(3, Directory.GetFiles(".", "BJs_SAVE_FILE_*.adat").Length);
        Assert.DoesNotContain("player", File.ReadAllText(SaveManager.GetSaveFileName(1)));
        SaveFile latest = Latest();
        Assert.Equal(4, latest.saveCount);
        Assert.Equal("player 4", latest.playerSavedString);
        Assert.Equal("sound", latest.soundStatesSaveString);

        // a corrupt file counts as no save, so the next newest loads
        File.WriteAllText(SaveManager.GetSaveFileName(1), "not a save");
        // Save 4 went back into slot 1, so with that file corrupt, save 3 is the newest readable
        // one.
        Assert.Equal("player 3", Latest().playerSavedString);

        foreach (string file in Directory.GetFiles(".", "BJs_SAVE_FILE_*.adat")) File.Delete(file);
        // With no files, no save loads.
        Assert.Null(Latest());

        // on a phone the files go to the data folder, whose name may hold "app"
        Directory.CreateDirectory("com.example.app");
        // These are shared statics, so the finally block puts them back for the tests that run
        // after this one.
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = "com.example.app/";
        try
        {
            saveFile.Save();
            Assert.Equal("player 4", Latest().playerSavedString);
            // On Android the single file goes under persistentDataPath and not the working folder.
            Assert.Single(Directory.GetFiles("com.example.app"));
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxEditor;
            Application.persistentDataPath = string.Empty;
        }
    }

    [Fact]
    public void PlayerAndSoundValuesReadBackFromTheirJson()
    {
        Start();
        Player.SetCoinsTo(120);
        Player.SetScoreTo(45);
        Player.firstPlay = 1;
        GooglePlayGamesController.instance.SignIn();
        AudioManager.instance.ToggleMusic();
        string playerJson = Player.GetJSONString();
        string soundJson = AudioManager.instance.GetJSONString();

        // Passing null resets to the starting values: no coins and music on.
        Player.SetPlayerSaveVars(null);
        AudioManager.instance.SetSaveVars(null);
        Assert.Equal(0, Player.coins);
        Assert.True(AudioManager.instance.isMusicOn);

        Player.SetPlayerSaveVars(playerJson);
        AudioManager.instance.SetSaveVars(soundJson);
        // The heart is the starting 1, and signIn is 1 because of the SignIn call above.
        Assert.Equal(new[] { 120, 45, 1, 1, 1 }, new[] { Player.coins, Player.score, Player.heart, Player.firstPlay, Player.signIn });
        // ToggleMusic turned music off and left sound as it was.
        Assert.False(AudioManager.instance.isMusicOn);
        Assert.True(AudioManager.instance.isSoundOn);
    }

    [Fact]
    public void WolfSpritesFindEveryAnimationAtEveryLevel()
    {
        Start();
        WolfModel wolves = WolfModel.instance;
        // Each pass ends with UpgradePlayer, so the level checked at the top of the loop goes 1,
        // 2, … 6.
        for (int level = 1; level <= 6; level++)
        {
            Assert.Equal(level, Character.currentLevel);
            foreach (var animation in System.Enum.GetValues<WolfLWFSprite.Animations>())
            {
                wolves.wolfLWF.Stop();
                wolves.wolfLWF.PlayAnimation(animation);
                Assert.True(wolves.wolfLWF.isPlaying && wolves.wolfLWF.currentAnimation == animation);
            }
            foreach (var animation in System.Enum.GetValues<WolfPackLWFSprite.Animations>())
            {
                wolves.wolfPackLWF.Stop();
                wolves.wolfPackLWF.PlayAnimation(animation);
                Assert.True(wolves.wolfPackLWF.isPlaying && wolves.wolfPackLWF.currentAnimation == animation);
            }
            Character.UpgradePlayer();
        }

        // with no rows for the level, as when the flags file fails to load, nothing plays
        foreach (System.Type sprite in new[] { typeof(WolfLWFSprite), typeof(WolfPackLWFSprite) })
            ((System.Collections.IDictionary)sprite.GetField("allAnimations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        wolves.wolfLWF.PlayAnimation(WolfLWFSprite.Animations.Run);
        wolves.wolfPackLWF.PlayAnimation(WolfPackLWFSprite.Animations.Run);
        // With the tables empty, Run does not take over: the wolf stays at PostAttack and the pack
        // at IntroStart.
        Assert.Equal(WolfLWFSprite.Animations.PostAttack, wolves.wolfLWF.currentAnimation);
        Assert.Equal(WolfPackLWFSprite.Animations.IntroStart, wolves.wolfPackLWF.currentAnimation);
    }
}
