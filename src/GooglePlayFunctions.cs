/*
 * Button handlers for Google Play Games sign-out and the achievement and leaderboard screens. The
 * sign-in and friends buttons only print a message. At start, kill and wave counts from
 * PlayerPrefs are sent to three leaderboards.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

public class GooglePlayFunctions : MonoBehaviour
{
    static System.Action<bool> signInCallback;
    static System.Action<bool> signOutCallback;
    static System.Action<bool> achievementCallback;
    static System.Action<bool> leaderboardCallback;


    void Start()
    {


         UpdateGoogleLeaderboards();
    }



    public void Button_SignIn()
    {
        print("This buttons is disabled");
    }

    public void Button_SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        print("Sign out");
    }

    public void Button_ShowAchievements()
    {
        Social.ShowAchievementsUI();
        print("Show Achievements");
    }

    public void Button_ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
        print("Show leaderboard");
    }

    public void Button_TestAchievement()
    {

        // Progress 100 reports the achievement as complete; the callback prints whether or not it
        // succeeded.
        Social.ReportProgress("ACHIEVEMENT_KILL_20_ZOMBIES_ID", 100, (bool success) =>
        {
            print("Acheivement");

        });

    }

    /// <summary>
    /// TotalZombieKills and MostZombieKills come from enemy deaths; a missing key reads as 0 and is
    /// reported anyway. Each callback prints its message regardless of success.
    /// </summary>
    private void UpdateGoogleLeaderboards()
    {
        Social.ReportScore(PlayerPrefs.GetInt("TotalZombieKills"), "LEADERBOARD_TOTAL_KILLS_ID", (bool success) =>
        { print("Total kills Highscore saved"); });

        Social.ReportScore(PlayerPrefs.GetInt("MostZombieKills"), "LEADERBOARD_MOST_KILLS_ID", (bool success) =>
        { print("Most kills Highscore saved"); });

        Social.ReportScore(PlayerPrefs.GetInt("WaveHighscore"), "LEADERBOARD_TOP_WAVE_ID", (bool success) =>
        { print("Highest wave Highscore saved"); });
    }

    

    public void Button_ShowFriends()
    {
        print("This buttons is disabled");
    }
}
