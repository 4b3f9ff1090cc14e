/*
 * Connects the scene to the Google Play Games platform. Awake publishes the instance, and SignIn
 * starts authentication and only logs whether it succeeded. ReportLevelAchievement does nothing
 * unless the player is signed in; otherwise it reports full progress on the stage's achievement,
 * which it finds by the StageID value minus one, so stage value 1 maps to the first entry.
 */
using UnityEngine;
using GooglePlayGames;

public class GooglePlayGamesController : MonoBehaviour
{
    public static GooglePlayGamesController instance;

    // one achievement a stage, indexed by StageID minus one
    private string[] levelAchievements = new string[] { "achievement_run", "achievement_skateboard", "achievement_boat", "achievement_plane", "achievement_rocketship", "achievement_spaceship" };

    void Awake()
    {
        instance = this;
    }

    public void SignIn()
    {
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            Debug.Log("Google Play Games sign in: " + success);
        });
    }

    public PlayGamesPlatform GetPlatform()
    {
        return PlayGamesPlatform.Instance;
    }

    public void ReportLevelAchievement(StageID iStage)
    {
        if (GetPlatform().IsAuthenticated())
        {
            GetPlatform().ReportProgress(levelAchievements[(int)iStage - 1], 100.0, (bool success) =>
            {
                Debug.Log("Achievement " + iStage + " reported: " + success);
            });
        }
    }
}
