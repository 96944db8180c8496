/*
 * Tests GameDataController through typed lines: each test starts a scene, runs commands with Play,
 * and checks the text Play returns and the values left in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

// GameDataController: coins, bullets and enemy kills, saved, shown and turned into achievements.
public class DataTests : Session
{
    [Fact]
    public void CoinsAreSavedAndShownAndEachCoinAchievementUnlocksOnce(){
        Start();
        // 60 + 60 + 60 - 30 = 150; the total passes 100 on the second add and stays above it, yet
        // the 100-coin achievement must appear only once.
        string shown = Play("GameDataController AddCoin 60", "GameDataController AddCoin 60", "GameDataController AddCoin 60", "GameDataController SubCoin 30");
        Assert.Contains("txtCoin: 150", shown);
        Assert.Equal(150, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(1, Count(shown, "ACHIEVEMENT_ID_100_COINS_COLLECTED"));
        shown = Play("GameDataController AddCoin 900", "GameDataController AddCoin 100");
        Assert.Equal(1, Count(shown, "ACHIEVEMENT_ID_1000_COINS_COLLECTED"));
    }

    [Fact]
    public void BulletsAreSavedAndShown(){
        Start();
        string shown = Play("GameDataController AddBullet 3", "GameDataController SubBullet 1");
        Assert.Contains("txtBullet: 3", shown);
        Assert.Contains("txtBullet: 2", shown);
        Assert.Equal(2, PlayerPrefs.GetInt("Bullet"));
    }

    [Theory]
    [InlineData(10, "ACHIEVEMENT_ID_10_ENEMIES_KILLED")]
    [InlineData(100, "ACHIEVEMENT_ID_100_ENEMIES_KILLED")]
    [InlineData(1000, "ACHIEVEMENT_ID_1000_ENEMIES_KILLED")]
    public void EnemyKillAchievementUnlocksAtItsCount(int kills, string achievement){
        // Seeded two below the target: for 10, the first kill makes 9 and shows no achievement,
        // and the second makes 10 and unlocks it.
        PlayerPrefs.SetInt("EnemyKilled", kills - 2);
        Start();
        Assert.DoesNotContain(achievement, Play("GameDataController AddEnemyKill"));
        Assert.Contains(achievement, Play("GameDataController AddEnemyKill"));
        Assert.Equal(kills, PlayerPrefs.GetInt("EnemyKilled"));
    }
}
