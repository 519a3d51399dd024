/*
 * Wraps the Play Games platform behind a lazily made single instance: sign-in and sign-out,
 * achievement unlocks and increments, score posts and the two built-in screens. Each report is
 * forwarded to PlayGamesPlatform.Instance and logs its id with the success flag its callback
 * receives; nothing is retried or stored here. ForceLink activates the platform, and none of the
 * other methods call it.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Play Games sign-in, achievements and leaderboards, one instance made on first use.
/// </summary>
public class PlayGamesManager {
    static PlayGamesManager __instance;

    public static PlayGamesManager Instance {
        get {
            if (__instance == null) {
                __instance = new PlayGamesManager();
            }
            return __instance;
        }
    }

    public void ForceLink() {
        PlayGamesPlatform.Activate();
    }

    public void SignIn() {
        PlayGamesPlatform.Instance.Authenticate((bool success) => {
            Debug.Log("PlayGames sign in " + success);
        });
    }

    public void SignOut() {
        PlayGamesPlatform.Instance.SignOut();
    }

    public void UnlockAchievement(string id) {
        // Progress 100.0 is full progress, which unlocks the achievement.
        PlayGamesPlatform.Instance.ReportProgress(id, 100.0, (bool success) => {
            Debug.Log("PlayGames unlock " + id + " " + success);
        });
    }

    public void IncreaseAchievement(string id, int steps) {
        PlayGamesPlatform.Instance.IncrementAchievement(id, steps, (bool success) => {
            Debug.Log("PlayGames increment " + id + " " + success);
        });
    }

    public void PostLeaderboard(string boardId, long score) {
        PlayGamesPlatform.Instance.ReportScore(score, boardId, (bool success) => {
            Debug.Log("PlayGames score " + boardId + " " + success);
        });
    }

    public void ShowLeaderboard() {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void ShowAchievement() {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }
}
