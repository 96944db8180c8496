/*
 * Drives one level scene through the Session helpers. Each test seeds PlayerPrefs, calls Start to
 * build the scene, then types GameController and GameDataController commands through Play. It then
 * checks the printed lines, the PlayerPrefs left behind and the live objects. Each Start or Play
 * returns only what was printed since the previous call, so an assertion sees a single step's
 * output. Typed "wait" lines let game time pass, which is how delayed menus, countdowns and star
 * reveals become visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level's jobs: GameController with the player, sound, loading screen and ads of its scene.
public class LevelTests : Session
{
    [Fact]
    public void LevelStartReadsLevelAndWorldAndShowsSavedCoinsAndBullets(){
        // The scene reads these saved values as it starts, so they are written before Start. Level
        // 4 and world 2 come back as the world label and the analytics view name.
        PlayerPrefs.SetInt("CurrentLevel", 4);
        PlayerPrefs.SetInt("World", 2);
        PlayerPrefs.SetInt("Coin", 7);
        PlayerPrefs.SetInt("Bullet", 2);
        string shown = Start("level4");
        Assert.Contains("musicSource plays music1", shown);
        Assert.Contains("World 2", shown);
        Assert.Contains("analytics view: Level 4", shown);
        Assert.Contains("txtCoin: 7", shown);
        Assert.Contains("txtBullet: 2", shown);
    }

    [Fact]
    public void InstancesAreTheScenesObjectsBeforeTheirStart(){
        // Instance is compared right after AddComponent, before the component's Start can run, so
        // each singleton has to be assigned as the component is added.
        GameObject scene = new GameObject("scene");
        Assert.Same(scene.AddComponent<GameController>(), GameController.Instance);
        Assert.Same(scene.AddComponent<GameDataController>(), GameDataController.Instance);
    }

    [Fact]
    public void LevelNameIsWorldAndLevelOrBoss(){
        PlayerPrefs.SetInt("CurrentLevel", 3);
        // Start runs again after CurrentLevel changes so the name is built from the new value. A
        // negative level such as -2 is named BOSS instead of World 1-3.
        Start();
        Assert.Contains("levelInGameOver: World 1-3", Play("GameController SetLevelName levelInGameOver"));
        PlayerPrefs.SetInt("CurrentLevel", -2);
        Start();
        Assert.Contains("levelInGameOver: BOSS", Play("GameController SetLevelName levelInGameOver"));
    }

    [Fact]
    public void HeartsBleedAndHealToThreeAndTheLevelEndsAtNone(){
        Start();
        // One bleed then two heals takes Blood from 3 to 2 and back to 3, so the second AddBlood
        // cannot raise it past 3.
        string shown = Play("GameController PlayerBleed", "GameController AddBlood Player", "GameController AddBlood Player");
        Assert.Contains("blood3 shown", shown);
        Assert.Contains("heartCollected plays", shown);
        Assert.Equal(3, GameController.Instance.Blood);
        // Three more bleeds take Blood from 3 to 0. The last one hides blood1, vibrates and kills
        // the player. With no checkpoint unlocked, the continue menu is skipped.
        shown = Play("GameController PlayerBleed", "GameController PlayerBleed", "GameController PlayerBleed", "wait 1");
        Assert.Contains("blood1 hidden", shown);
        Assert.Contains("the device vibrates", shown);
        Assert.Contains("gameOverMenu shown", shown);
        Assert.DoesNotContain("continueMenu shown", shown);
        Assert.True(Find<PlayerController>().IsDead);
    }

    [Fact]
    public void KillZoneEndsTheLevelOnceHoweverOftenThePlayerFalls(){
        Start();
        // The death sound is counted once for two kill-zone hits, so falling again while already
        // dying does not start a second death.
        string shown = Play("GameController OnCollisionEnter2D Player", "GameController OnCollisionEnter2D Player", "wait 1");
        Assert.Equal(1, Count(shown, "soundSource plays playerDie"));
        Assert.Contains("gameOverMenu shown", shown);
    }

    [Fact]
    public void GameOverAfterACheckpointCountsDownTheContinueMenuThenShowsGameOver(){
        Start();
        // With a checkpoint unlocked, death opens the continue menu first. Its countdown runs from
        // 5 to 0 within the 5.5-second wait and then hides it. Game over follows only in the next
        // 1.5 seconds.
        string shown = Play("GameController CheckPointUnlock", "GameController OnCollisionEnter2D Player", "wait 5.5");
        Assert.Contains("continueMenu shown", shown);
        // With no saved coins the continue button is drawn at alpha 0.3. With 100 coins it stays
        // at alpha 1.
        Assert.Contains("buttonContinue color (1, 1, 1, 0.3)", shown);
        Assert.Contains("continueTime: 5", shown);
        Assert.Contains("continueTime: 0", shown);
        Assert.Contains("continueMenu hidden", shown);
        Assert.DoesNotContain("gameOverMenu shown", shown);
        Assert.Contains("gameOverMenu shown", Play("wait 1.5"));
    }

    [Fact]
    public void CheckpointPlaysItsSoundAndTakesThePlayerBack(){
        Start();
        string shown = Play("GameController CheckPointUnlock", "GameController ResetToCheckPoint");
        Assert.Contains("soundSource plays checkPoint", shown);
        // (20, 2, 0) is where the unlocked checkpoint of this test scene puts the player.
        Assert.Contains("Player moves to (20, 2, 0)", shown);
    }

    [Fact]
    public void ContinueCostsHundredCoinsAndDoesNothingUnderThem(){
        PlayerPrefs.SetInt("Coin", 100);
        Start();
        // Three bleeds from 3 hearts kill the player with a checkpoint unlocked, which opens the
        // continue menu.
        Play("GameController CheckPointUnlock", "GameController PlayerBleed", "GameController PlayerBleed", "GameController PlayerBleed");
        Assert.Equal(1f, GameObject.Find("buttonContinue").GetComponent<Image>().color.a);
        // At 99 coins, one under the price, UseCoin does nothing: the player stays dead and keeps
        // the 99 coins.
        Play("GameDataController SubCoin 1", "GameController UseCoin", "wait 1.5");
        Assert.True(Find<PlayerController>().IsDead);
        Assert.Equal(99, PlayerPrefs.GetInt("Coin"));
        // Back at 100 coins, UseCoin spends all of them, shows blood1, moves the player to the
        // checkpoint and clears the isBleed animator flag.
        string shown = Play("GameDataController AddCoin 1", "GameController UseCoin", "wait 1.5");
        Assert.Contains("txtCoin: 0", shown);
        Assert.Contains("blood1 shown", shown);
        Assert.Contains("Player moves to (20, 2, 0)", shown);
        Assert.False(Find<PlayerController>().IsDead);
        Assert.False(Find<PlayerController>().GetComponent<Animator>().GetBool("isBleed"));
    }

    [Fact]
    public void ContinueAfterTheRewardedVideo(){
        Start();
        Play("GameController CheckPointUnlock", "GameController PlayerBleed", "GameController PlayerBleed", "GameController PlayerBleed");
        // The rewarded video continues without coins and, unlike the coin path, leaves Blood at 3.
        string shown = Play("GameController WatchVideo", "wait 1.5");
        Assert.Contains("RewardedAd shown: ADMOB_ID_REWARDED_VIDEO", shown);
        Assert.Contains("Player moves to (20, 2, 0)", shown);
        Assert.Equal(3, GameController.Instance.Blood);
        Assert.False(Find<PlayerController>().IsDead);
    }

    [Fact]
    public void PauseStopsGameTimeUntilResume(){
        Start();
        // The kill-zone death is still pending when Pause runs. Two seconds pass with no game over
        // menu because game time is stopped. After Resume, one second brings it up.
        string shown = Play("GameController OnCollisionEnter2D Player", "GameController Pause", "wait 2");
        Assert.Contains("pauseMenu shown", shown);
        Assert.DoesNotContain("gameOverMenu shown", shown);
        shown = Play("GameController Resume", "wait 1");
        Assert.Contains("pauseMenu hidden", shown);
        Assert.Contains("gameOverMenu shown", shown);
    }

    [Fact]
    public void ReplayAndResetLoadTheLevelOrBossSceneWithThreeBullets(){
        PlayerPrefs.SetInt("CurrentLevel", 3);
        Start();
        // Replay shows the interstitial ad, sets bullets to 3 and reloads the current level's
        // scene. Reset then reloads the same scene.
        string shown = Play("GameController Replay");
        Assert.Contains("InterstitialAd shown: ADMOB_ID_INTERSTITIAL", shown);
        Assert.Contains("scene loaded: level3", shown);
        Assert.Equal(3, PlayerPrefs.GetInt("Bullet"));
        Assert.Contains("scene loaded: level3", Play("GameController Reset"));
        PlayerPrefs.SetInt("CurrentLevel", -2);
        Start();
        // Level -2 maps to the scene levelBoss2, with the boss number taken from the negated
        // level.
        Assert.Contains("scene loaded: levelBoss2", Play("GameController Replay"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void WinShowsTheStarsOneByOneAndUnlocksTheNextLevel(int stars){
        Start();
        // The stars earned are set before WinGame. Star1 appears within the first second, and
        // star2 and star3 within the next 1.5 seconds, each only if earned.
        string shown = Play("GameDataController AddStarInLevel " + stars, "GameController WinGame");
        Assert.Contains("levelInWingame: World 1-1", shown);
        Assert.Contains("winGameMenu shown", shown);
        string first = Play("wait 1");
        string rest = Play("wait 1.5");
        Assert.Equal(stars >= 1, first.Contains("star1 shown"));
        Assert.DoesNotContain("star2 shown", first);
        Assert.Equal(stars >= 2, rest.Contains("star2 shown"));
        Assert.Equal(stars >= 3, rest.Contains("star3 shown"));
        Assert.Contains("buttonsWin shown", shown + first + rest);
        // Winning level 1 writes Level2 as 1 for every star count, 0 included.
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
    }

    [Fact]
    public void AWorseWinChangesNoStarTotal(){
        Start();
        string shown = Play("GameDataController AddStarInLevel 2", "GameController WinGame");
        Assert.Contains("leaderboard LEADERBOARD_ID_STAR: 2", shown);
        Start();
        // Replaying level 1 with 1 star after a 2-star win keeps StarLevel1, TotalStars1 and
        // StarsAchievement at 2 and posts no star total.
        shown = Play("GameDataController AddStarInLevel 1", "GameController WinGame");
        Assert.DoesNotContain("LEADERBOARD_ID_STAR", shown);
        Assert.Equal(2, PlayerPrefs.GetInt("StarLevel1"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalStars1"));
        Assert.Equal(2, PlayerPrefs.GetInt("StarsAchievement"));
    }

    [Fact]
    public void LevelLeaderboardKeepsTheBestAndABossWinShowsCompleted(){
        PlayerPrefs.SetInt("CurrentLevel", 20);
        Start();
        Assert.Contains("leaderboard LEADERBOARD_ID_LEVEL: 20", Play("GameController WinGame"));
        PlayerPrefs.SetInt("CurrentLevel", -1);
        Start();
        string shown = Play("GameController WinGame");
        Assert.Contains("levelInWingame: COMPLETED", shown);
        // The level leaderboard line for boss -1 reports best 20, kept from the level-20 win.
        Assert.Contains("leaderboard LEADERBOARD_ID_LEVEL: -1, best 20", shown);
    }

    [Fact]
    public void NextLevelLoadsABossAfterEveryFifteenthAndTheMapPlaysItsMusic(){
        PlayerPrefs.SetInt("CurrentLevel", 4);
        Start();
        Assert.Contains("scene loaded: level5", Play("GameController NextLevel"));
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
        PlayerPrefs.SetInt("CurrentLevel", 15);
        Start();
        // After level 15 comes boss 1: CurrentLevel becomes -1, the scene LevelBoss1 loads and
        // bullets are set to 3.
        Assert.Contains("scene loaded: LevelBoss1", Play("GameController NextLevel"));
        Assert.Equal(-1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("Bullet"));
        // Winning boss 1 and going on loads level 16, the one after 15.
        Assert.Contains("scene loaded: level16", Play("GameController WinGame", "GameController NextLevel"));
        Assert.Equal(16, PlayerPrefs.GetInt("CurrentLevel"));
        // BackToMap shows the interstitial ad, plays music13 and loads the LevelManager scene.
        string shown = Play("GameController BackToMap");
        Assert.Contains("InterstitialAd shown: ADMOB_ID_INTERSTITIAL", shown);
        Assert.Contains("musicSource plays music13", shown);
        Assert.Contains("scene loaded: LevelManager", shown);
    }

    [Fact]
    public void BulletAndCoinParticlesPlayAndTheCoinsCopyGoes(){
        Start();
        string shown = Play("GameController BulletGun Player", "GameController CoinSelectedParticle Player");
        Assert.Contains("bulletGun plays", shown);
        Assert.Contains("coinSelected(Clone) plays", shown);
        // By 1.1 seconds after playing, the coin particle's clone has been destroyed.
        Play("wait 1.1");
        Assert.Null(GameObject.Find("coinSelected(Clone)"));
    }
}
