/*
 * Keeps the player's coin and bullet counts, copies them to two UI texts and to PlayerPrefs after
 * each change, and reports achievements and star totals to LeaderboardController. Start loads the
 * counts from PlayerPrefs, and code that reads "Coin" or "Bullet" from PlayerPrefs sees the values
 * UpdateData writes. Stars are counted in two steps: AddStarInLevel collects them during a level,
 * and SaveStar commits the gain when the level is won.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDataController : MonoBehaviour
{
    //--Singleton

    private static GameDataController instance;

    /// <summary>
    /// As in GameController, Awake fills instance during AddComponent, so a new host is returned on
    /// first access.
    /// </summary>
    public static GameDataController Instance{
        get{
            if(instance == null){
                GameObject gObj = new GameObject("Game Data");
                gObj.AddComponent<GameDataController>();
            }
            return instance;
        }
    }

    //--Bullet

    private int bullet;

    public int _Bullet{
        get{
            return bullet;
        }
    }

    //--Coin

    private int coin;

    public int _Coin{
        get{
            return coin;
        }
    }

    public Text txtBullet;
    public Text txtCoin;

    //--STAR

    private int starsInLevel;

    public int _StarInLevel{
        get{
            return starsInLevel;
        }
    }

    private int totalStars;
    private int world;

    //--ACHIVEMENTS

    private int coinAchievement;
    private int enemyKilled;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        bullet = PlayerPrefs.GetInt("Bullet", 0);
        coin = PlayerPrefs.GetInt("Coin", 0);
        coinAchievement = PlayerPrefs.GetInt("CoinAchievement", 0);//lưu coin để unlock
        enemyKilled = PlayerPrefs.GetInt("EnemyKilled", 0);
        txtCoin.text = string.Empty + coin;
        txtBullet.text = string.Empty + bullet;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each shown change to coin or bullet ends here, which keeps the texts and the stored values
    /// in step.
    /// </summary>
    private void UpdateData(){
        txtCoin.text = string.Empty + coin;
        txtBullet.text = string.Empty + bullet;
        PlayerPrefs.SetInt("Coin", coin);
        PlayerPrefs.SetInt("Bullet", bullet);
    }

    public void AddEnemyKill(){
        // Re-reads the stored count on each call, so kills add up across scenes. Achievements fire
        // only when the count lands exactly on 10, 100 or 1000.
        enemyKilled = PlayerPrefs.GetInt("EnemyKilled", 0);
        enemyKilled ++;

        if(enemyKilled == 10){
            LeaderboardController.Instance.UnlockAchievement(AchievementID.achievement_10_enemies_killed);
        }else if(enemyKilled == 100){
            LeaderboardController.Instance.UnlockAchievement(AchievementID.achievement_100_enemies_killed);
        }else if(enemyKilled == 1000){
            LeaderboardController.Instance.UnlockAchievement(AchievementID.achievement_1000_enemies_killed);
        }

        PlayerPrefs.SetInt("EnemyKilled", enemyKilled);

    }

    public void AddCoin(int coinAdd){
        coin += coinAdd;
        coinAchievement += coinAdd;

        // The stored flags keep each achievement from being sent twice. Because of the else-if,
        // the 1000 check runs only after the 100 flag is set, so a jump from 50 to 1050 unlocks
        // 100 now and 1000 on the next pickup.
        if(coinAchievement >= 100 && PlayerPrefs.GetInt("achievement_100_coins_collected") != 1)
        {
            LeaderboardController.Instance.UnlockAchievement(AchievementID.achievement_100_coins_collected);
            PlayerPrefs.SetInt("achievement_100_coins_collected", 1);
        }else if(coinAchievement >= 1000 && PlayerPrefs.GetInt("achievement_1000_coins_collected") != 1){
            LeaderboardController.Instance.UnlockAchievement(AchievementID.achievement_1000_coins_collected);
            PlayerPrefs.SetInt("achievement_1000_coins_collected", 1);
        }

        PlayerPrefs.SetInt("CoinAchievement", coinAchievement);
        UpdateData();
    }

    public void SubCoin(int coinSub){
        coin -= coinSub;
        UpdateData();
    }

    public void AddBullet(int bulletAdd){
        bullet += bulletAdd;
        UpdateData();
    }

    public void SubBullet(int bulletSub){
        bullet -= bulletSub;
        UpdateData();
    }

    public void AddStarInLevel(int starAdd){
        starsInLevel += starAdd;
    }

    public void SaveStar(int currentLevel){
        int savedStars = PlayerPrefs.GetInt("StarLevel" + currentLevel, 0); //sao lưu tại chỗ
        world = PlayerPrefs.GetInt("World", 1);
        totalStars = PlayerPrefs.GetInt("TotalStars" + world, 0);
        int acheivementStar = PlayerPrefs.GetInt("StarsAchievement", 0);

        // Only an improvement counts. With 1 star saved and 3 earned, the level stores 3 and both
        // the world total and the lifetime star total grow by 2. An equal or lower result changes
        // nothing.
        if(starsInLevel > savedStars){
            PlayerPrefs.SetInt("StarLevel" + currentLevel, starsInLevel);
            totalStars += (starsInLevel - savedStars);
            acheivementStar += (starsInLevel - savedStars);
            PlayerPrefs.SetInt("TotalStars" + world, totalStars );
            PlayerPrefs.SetInt("StarsAchievement", acheivementStar);

            LeaderboardController.Instance.submitStar(acheivementStar);
        }
    }
}
