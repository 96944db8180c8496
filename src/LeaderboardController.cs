/*
 * Singleton, set in Awake, that forwards achievement unlocks and the level and star totals to
 * GooglePlayManager, fetched through Singleton<GooglePlayManager>.instance on each call.
 */
using UnityEngine;
using SA.Common.Pattern;

public class LeaderboardController : MonoBehaviour
{
    public static string leaderboard_level = "LEADERBOARD_ID_LEVEL";
    public static string leaderboard_star = "LEADERBOARD_ID_STAR";

    //--Singleton

    private static LeaderboardController instance;

    public static LeaderboardController Instance{
        get{
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void UnlockAchievement(string achievementId){
        Singleton<GooglePlayManager>.instance.UnlockAchievement(achievementId);
    }

    /// <summary>
    /// The level is posted as a score on leaderboard_level; submitStar does the same for stars on
    /// leaderboard_star.
    /// </summary>
    public void submitLevel(int level){
        Singleton<GooglePlayManager>.instance.SubmitScore(leaderboard_level, level);
    }

    public void submitStar(int stars){
        Singleton<GooglePlayManager>.instance.SubmitScore(leaderboard_star, stars);
    }
}
