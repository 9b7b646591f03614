/*
 * Keeps one persistent Google Play Games object that signs the user in shortly after start. It
 * reports the best score from Manager to a leaderboard and unlocks achievements by score tier.
 * Awake keeps the first instance across scene loads and destroys any later copy. ActivateGPG does
 * nothing once activateGPGlock is set, which happens only after a successful login. Achievement
 * ids are built from a prefix plus the index held in the shared field i.
 */
using GooglePlayGames;
using UnityEngine;
using GooglePlayGames.BasicApi;

public class GPG : MonoBehaviour {

    public static GPG instance = null;
    public Manager Manager;
    private string leaderboard;
    private string achievement;
    public bool activateGPGlock;
    /// <summary>
    /// Tier index; AchievementCheck sets it right before each AchievementGet call, which reads it.
    /// </summary>
    private int i;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (instance != null)
        {
            Destroy(this.gameObject);
            Debug.Log("One GPG Destroyed");
        }
        return;
    }

    void Start()
    {
        leaderboard = "YOUR_LEADERBOARD_ID";
        achievement = "YOUR_ACHIEVEMENT_ID_";

        Invoke("ActivateGPG", 0.2f);

    }


    private void ActivateGPG()
    {
        if (!activateGPGlock)
        {
            PlayGamesPlatform.Activate();

            // Sign in the local user
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("You've successfully logged in");
                    activateGPGlock = true;
                }
                else
                {
                    Debug.Log("Login failed for some reason");
                }
            });
        }
    }

    public void LeaderboardShow()
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        if (Social.localUser.authenticated)
        {
            // The leaderboard is shown again only after the score report succeeds.
            Social.ReportScore(Manager.scoreBest, leaderboard, (bool success) =>
            {
                if (success)
                {
                    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
                }
            });
        }
    }

    public void ScoreReport()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(Manager.scoreBest, leaderboard, (bool success) =>
            {
            });
        }
    }

    public void AchievementShow()
    {
        Social.ShowAchievementsUI();
    }

    public void AchievementCheck()
    {
        // Every tier at or below the best score is reported, not just the highest: a best of 35
        // reports tiers 0, 1 and 2.
        if (Manager.scoreBest >= 10) { i = 0; AchievementGet(); }
        if (Manager.scoreBest >= 20) { i = 1; AchievementGet(); }
        if (Manager.scoreBest >= 30) { i = 2; AchievementGet(); }
        if (Manager.scoreBest >= 40) { i = 3; AchievementGet(); }
        if (Manager.scoreBest >= 50) { i = 4; AchievementGet(); }
        if (Manager.scoreBest >= 60) { i = 5; AchievementGet(); }
        if (Manager.scoreBest >= 70) { i = 6; AchievementGet(); }
        if (Manager.scoreBest >= 80) { i = 7; AchievementGet(); }
        if (Manager.scoreBest >= 90) { i = 8; AchievementGet(); }
        if (Manager.scoreBest >= 100) { i = 9; AchievementGet(); }
    }

    private void AchievementGet()
    {
        // Unlocks achievement i, only while signed in.
        if (Social.localUser.authenticated)
        {
            // Progress 100 marks the achievement fully complete; the id is the prefix with i
            // appended, so tier 3 ends in 3.
            Social.ReportProgress(achievement + i, 100, (bool success) =>
            {
            });
        }
    }
}
