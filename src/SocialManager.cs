using UnityEngine;

/// <summary>
/// Signs the player in to the games service and sends the ranking. When sign-in fails the
/// connection is blocked, and the other managers stop reporting achievements.
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    public bool blockConnection;

    void Start()
    {
        Social.localUser.Authenticate(success =>
        {
            blockConnection = !success;
            Debug.Log("Games service sign-in: " + (success ? "signed in" : "failed, connection blocked"));
        });
    }

    public void PushRanking(int score)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, BAL_Resources.leaderboard_ranking, success => { });
        }
    }

    public void ShowRanking()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }
}
