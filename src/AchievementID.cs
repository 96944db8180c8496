using UnityEngine;

/// <summary>
/// Only the static fields are used. Each value is the string passed to
/// LeaderboardController.UnlockAchievement, and the two coin awards are also flagged in PlayerPrefs
/// under keys spelled like their field names.
/// </summary>
public class AchievementID : MonoBehaviour
{
    public static string achievement_100_coins_collected = "ACHIEVEMENT_ID_100_COINS_COLLECTED";
    public static string achievement_10_enemies_killed = "ACHIEVEMENT_ID_10_ENEMIES_KILLED";
    public static string achievement_100_enemies_killed = "ACHIEVEMENT_ID_100_ENEMIES_KILLED";
    public static string achievement_1000_enemies_killed = "ACHIEVEMENT_ID_1000_ENEMIES_KILLED";
    public static string achievement_world_1_unlocked = "ACHIEVEMENT_ID_WORLD_1_UNLOCKED"; //kiếm 10 sao world 1
    public static string achievement_world_2_unlocked = "ACHIEVEMENT_ID_WORLD_2_UNLOCKED"; //kiếm 10 sao world 2
    public static string achievement_world_3_unlocked = "ACHIEVEMENT_ID_WORLD_3_UNLOCKED"; //kiếm 10 sao world 3
    public static string achievement_world_4_unlocked = "ACHIEVEMENT_ID_WORLD_4_UNLOCKED"; // kiếm 10 sao world 4
    public static string achievement_world_5_unlocked = "ACHIEVEMENT_ID_WORLD_5_UNLOCKED"; // kiếm 10 sao world 5
    public static string achievement_game_finished = "ACHIEVEMENT_ID_GAME_FINISHED"; //giết đc boss trong game
    public static string achievement_1000_coins_collected = "ACHIEVEMENT_ID_1000_COINS_COLLECTED"; //kiếm 1000 đồng coin
}
