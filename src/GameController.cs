/*
 * Runs a single level scene: it holds the player's health points, plays particle effects at
 * positions passed in by callers, and drives the pause, game-over, continue and win menus. A death
 * starts in PlayerBleed or in a collision and leads to GameOver. GameOver offers a timed continue
 * when a checkpoint has been reached, and otherwise shows the game-over menu; RespawnPlayer undoes
 * that state. Level progress is read from and written to PlayerPrefs ("CurrentLevel", "World",
 * "Level"+n), and scene changes go through the LoadingScreen found at Start. Negative level
 * numbers mean boss levels throughout, so -2 is the second boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;

public class GameController : MonoBehaviour
{
    //code  cơ bản ko cần hiểu cũng dc

    //singleTon

    private static GameController instance;

    /// <summary>
    /// Creates a host object when none exists. AddComponent runs Awake at once, which stores the
    /// new component in instance, so the getter returns it in the same call.
    /// </summary>
    public static GameController Instance{
        get{
            if(instance == null){
                GameObject gObj = new GameObject("GameController");
                gObj.AddComponent<GameController>();
            }
            return instance;
        }
    }

    //--Level

    private int currentLevel;

    private string world;

    //--Effect
    //bullet
    public ParticleSystem bulletGun;

    //coin
    public ParticleSystem coinSelected;

    //star win game
    public ParticleSystem starwin1;
    public ParticleSystem starwin2;

    //heart
    public ParticleSystem heartCollected;

    //--Player

    private PlayerController player;
    //respawn
    public GameObject currentCheckpoint; //điểm chết

    //blood
    public GameObject blood1;
    public GameObject blood2;
    public GameObject blood3;

    /// <summary>
    /// Start and RespawnPlayerCo set this to 3, and AddBlood raises it only while it is below 3.
    /// </summary>
    private int blood;

    public int Blood{
        get{
            return blood;
        }
        set{
            blood = value;
        }
    }

    //--Menu

    public GameObject star1;
    public GameObject star2;
    public GameObject star3; 

    public GameObject buttonsWin;
    public GameObject buttonContinue;

    public GameObject pauseMenu; //menu time
    public GameObject gameOverMenu; //menu game over

    public GameObject winGameMenu; //win game menu

    public GameObject continueMenu;

    public GameObject ramie;

    //text dịch chuyển 

    public Text levelInWingame;
    public Text levelInGameOver;
    public Text continueTime;

    /// <summary>
    /// This is only ever incremented, so the countdown coroutine is started on the first checkpoint
    /// game over, and later game overs reuse that same coroutine.
    /// </summary>
    private int turn;

    public bool isGameOver;

    /// <summary>
    /// Set by CheckPointUnlock and cleared by GameOverCo. It decides whether GameOver offers a
    /// continue, and clearing it ends a running countdown early.
    /// </summary>
    private bool isCheckPoint;

    /// <summary>
    /// ContinueCo counts down only while this is true. RespawnPlayerCo clears it, which holds the
    /// countdown in its wait loop without ending the coroutine.
    /// </summary>
    private bool isContinue;

    private int timeContinue = 5;

    //tạo loading trước khi vào level khác
    private LoadingScreen loadingScreen;

    void Awake()
    {
        instance = this;
    }

    //mỗi lần vào 1 lvel thì update chỉ số level
    void Start()
    {
        blood = 3;

        player = FindObjectOfType<PlayerController>();//tìm đến đối tượng khác

        AudioController.Instance.MusicPlay(1); //chạy nhạc

        // Defaults to 1 when no level has been stored yet.
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);//lấy data bằng PlayerPrefs

        world = "World " + PlayerPrefs.GetInt("World", 1);
        Debug.Log(world);

        loadingScreen = FindObjectOfType<LoadingScreen>();

        //tracking level  //view lvel lên điểm phân tích

        Singleton<AndroidGoogleAnalytics>.instance.SendView("Level " + currentLevel); //báo cáo level nào đang chơi lên dashboard của Google Analytics

    }

    //đổi text
    public void SetLevelName(Text levelText){

        world = "World " + PlayerPrefs.GetInt("World", 1);

        // Boss levels are stored as negative numbers, so they show as "BOSS" rather than something
        // like "World 2--1".
        if(currentLevel < 0){
            levelText.text = ("BOSS");
        }else{
            levelText.text = world + "-" + currentLevel;
        }
    }

    //máu
    public void PlayerBleed(){
        // Each hit removes one point and refreshes the icons. Death fires once the count drops
        // below 1, for example when a hit takes it from 1 to 0.
        blood--;
        UpdateBlood();
        if(blood < 1){
            player.Die();
        }
    }

    //respawn player khi chết chạm BoucingSpike
    IEnumerator ResetCo(){
        yield return new WaitForSeconds(1);
        Reset();
    }

    //{ hp: 3
    public void AddBlood(Transform tf){
        // Health is capped at 3, but the heart particle still plays at the pickup position when
        // health is already full.
        if(blood < 3){
            blood ++;
            UpdateBlood();
        }
        heartCollected.transform.position = tf.position;
        heartCollected.Play();
    }

    /// <summary>
    /// Icon n is shown when at least n points remain, so 2 points shows blood1 and blood2 and hides
    /// blood3.
    /// </summary>
    public void UpdateBlood(){
        if(blood >= 1){
            blood1.SetActive(true);
        }else{
            blood1.SetActive(false);
        }

        if(blood >= 2){
            blood2.SetActive(true);
        }else{
            blood2.SetActive(false);
        }

        if(blood >= 3){
            blood3.SetActive(true);
        }else{
            blood3.SetActive(false);
        }
    }
    //}

    //hồi sinh tại chỗ game over
    public void ResetToCheckPoint(){
        player.transform.position = currentCheckpoint.transform.position;
    }
    
    public void Reset(){
        // Reloads the scene named "level" plus the current number, for example "level7".
        loadingScreen.LoadLevel("level" + currentLevel);
    }

    public void RespawnPlayer(){
        StartCoroutine(RespawnPlayerCo());
    }

    IEnumerator RespawnPlayerCo(){
        // Resets the countdown and makes the collider solid again, undoing the trigger that
        // OnCollisionEnter2D set, before the one-second delay.
        timeContinue = 5;
        continueMenu.SetActive(false);
        GetComponent<BoxCollider2D>().isTrigger = false;
        yield return new WaitForSeconds(1f);
        isGameOver = false;
        blood = 3;
        UpdateBlood();
        // Clearing this holds the still-running ContinueCo in its wait loop, so it does not reach
        // GameOverCo. The next GameOver sets it again, and the same loop resumes from 5.
        isContinue = false;
        continueTime.text = string.Empty + timeContinue;
        StopCoroutine(ContinueCo());
        player.transform.position = currentCheckpoint.transform.position;
        player.PlayerRespawn();
        // When ramie is assigned, it is placed one unit to the left of the checkpoint, next to the
        // respawned player.
        if(ramie){
            ramie.transform.position = currentCheckpoint.transform.position - new Vector3(1f, 0, 0);
        }
    }

    public void UseCoin(){
        // Reads the coin count that GameDataController stores. Continuing costs 100 coins, the
        // same threshold GameOver uses to dim the continue button.
        if(PlayerPrefs.GetInt("Coin") >= 100){
            Debug.Log("ok");
            GameDataController.Instance.SubCoin(100);
            RespawnPlayer();
        }
    }

    //xem video admod
    public void WatchVideo(){
        AdmobController.Instance.WatchVideoToContinue();
    }

    //particles bullet thu thập được đạn hiệu ứng
    public void BulletGun(Transform tf){
        bulletGun.transform.position = tf.position;
        bulletGun.Play();
    }

    //Coin
    public void CoinSelectedParticle(Transform tf){
        // A new copy is made for each coin so that several pickups can play at once. Each copy is
        // destroyed after one second.
        ParticleSystem particle = Instantiate(coinSelected);    //dc tạo ra từ coinSelected
        particle.transform.position = tf.position;
        particle.Play();
        Destroy(particle.gameObject, 1f);
    }

    //CHECKPOINT
    public void CheckPointUnlock(){
        isCheckPoint = true;
        AudioController.Instance.CheckPointUnlock();
    }
    //CHECKPOINT

    //khi chạm addforce-bắn ra and bleed (máu)
    private void OnCollisionEnter2D(Collision2D other) {
        // Pushes the touching player, or an object tagged "Bleed", upward with a force of 500 and
        // turns this collider into a trigger so it falls through. isGameOver keeps GameOver from
        // running twice.
        if(other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Bleed")){
                //lấy chỉ số compont <<RigidBody2D>>
                other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 500f));
                GetComponent<BoxCollider2D>().isTrigger = true;
                if(!isGameOver){
                    isGameOver = true;
                    GameOver();
                }
            }
    }

    public void Pause(){
        // A timescale of 0 freezes scaled-time waits. ScaleObject uses real-time waits, so the
        // menu still animates while the game is paused.
        Time.timeScale = 0f;//time truyền 0 lại tắt time bên game lại
        AudioController.Instance.ButtonClick();
        pauseMenu.SetActive(true);//set menu to active(bật menu)
        StartCoroutine(ScaleObject(pauseMenu));//tắt scale lại từ từ
    }
    public void Resume(){
        AudioController.Instance.ButtonClick();
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
    }

    public void Replay(){
        //set đạn lại là 3 viên khi chết
        PlayerPrefs.SetInt("Bullet", 3);
        AdmobController.Instance.ShowInterstitial();
        AudioController.Instance.ButtonClick();
        // Restores normal time in case Replay is pressed from the paused menu.
        Time.timeScale = 1f;
        
        if(currentLevel > 0){
            loadingScreen.LoadLevel("level" + currentLevel);
        }else{
            // Boss levels -1 to -5 map to the scenes "levelBoss1" to "levelBoss5". Any other
            // non-positive value loads no scene.
            switch(currentLevel){
                case -1:
                    loadingScreen.LoadLevel("levelBoss1");
                    break;
                case -2:
                    loadingScreen.LoadLevel("levelBoss2");
                    break;
                case -3:
                    loadingScreen.LoadLevel("levelBoss3");
                    break;
                case -4:
                    loadingScreen.LoadLevel("levelBoss4");
                    break;
                case -5:
                    loadingScreen.LoadLevel("levelBoss5");
                    break;
            }
        }
        buttonsWin.SetActive(false);
        gameOverMenu.SetActive(false);
        winGameMenu.SetActive(false);
        
    }
    
    public void GameOver(){
        isGameOver = true;

        // Vibrates only on the first call for a death, because IsDead is set just below.
        if(!player.IsDead){
            Handheld.Vibrate();
        }

        SetLevelName(levelInGameOver);
        player.IsDead = true;
        player.GetComponent<Animator>().SetBool("isBleed", true);
        // With a checkpoint, the continue menu appears and the 100-coin button is drawn at 30%
        // opacity when coins are short. Without one, the game-over menu follows directly.
        if(isCheckPoint){
            isContinue = true;
            continueMenu.SetActive(true);
            if(PlayerPrefs.GetInt("Coin") < 100){
                buttonContinue.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
            }else{
                buttonContinue.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }

            // Only the first checkpoint game over starts ContinueCo. Later ones reuse that
            // coroutine, which RespawnPlayerCo left waiting.
            if(turn == 0){
                turn++;
                StartCoroutine(ContinueCo());
            }
        }else{
            StartCoroutine(GameOverCo());
        }
        
    }

    IEnumerator ContinueCo(){
        continueTime.text = string.Empty + timeContinue;
        // The count drops once per second, but only while isContinue holds. From 5 it reaches 0
        // after five seconds, or it ends sooner if the checkpoint is cleared; either way it is
        // reset to 5 for reuse.
        while(timeContinue > 0){
            yield return new WaitForSeconds(1f);
            if(isContinue){
                timeContinue--;
                continueTime.text = string.Empty + timeContinue;
                if(timeContinue == 0 || !isCheckPoint){
                    timeContinue = 5;
                    break;
                }
            }
        }
        // When the countdown ends without a respawn, the continue menu hides, and one second later
        // the ordinary game-over menu appears.
        continueMenu.SetActive(false);
        yield return new WaitForSeconds(1f);
        StartCoroutine(GameOverCo());
    }
    

    public void WinGame(){
        // Freezes the player where it finished. "Bleed" is one of the two tags that
        // OnCollisionEnter2D reacts to.
        player.tag = "Bleed";
        player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        player.GetComponent<Rigidbody2D>().isKinematic = true;
        if(currentLevel < 0){
            levelInWingame.text = "COMPLETED";
        }else{
            levelInWingame.text = world + "-" + currentLevel;
        }
        AudioController.Instance.WinGame();
        GameDataController.Instance.SaveStar(currentLevel);
        // Unlocks the next level. A normal level n unlocks n+1, while boss -k unlocks 1+15k; for
        // example, boss -1 unlocks level 16 and boss -2 unlocks level 31.
        PlayerPrefs.SetInt("Level" + (currentLevel < 0 ? 1 - currentLevel * 15 : currentLevel + 1), 1);
        winGameMenu.SetActive(true);
        LeaderboardController.Instance.submitLevel(currentLevel);


        // SaveStar only stores the result. The number of stars collected in this level decides
        // which reveal animation plays.
        ShowStar(GameDataController.Instance._StarInLevel);

        
    }

    IEnumerator GameOverCo(){
        // Clearing the checkpoint makes the next death in this scene skip the continue offer, and
        // it ends any countdown still waiting.
        isCheckPoint = false;
        
        yield return new WaitForSeconds(0.5f);
        AudioController.Instance.PlayerDie();
        gameOverMenu.SetActive(true);
    }

    public void BackToMap(){
        Time.timeScale = 1f;
        AdmobController.Instance.ShowInterstitial();
        AudioController.Instance.ButtonClick();
        AudioController.Instance.MusicPlay(13);
        buttonsWin.SetActive(false);
        gameOverMenu.SetActive(false);
        winGameMenu.SetActive(false);
        loadingScreen.LoadLevel("LevelManager");
    }

    public void NextLevel(){
        AudioController.Instance.ButtonClick();
        AdmobController.Instance.ShowInterstitial();
        buttonsWin.SetActive(false);
        winGameMenu.SetActive(false);
        // Uses the same mapping as WinGame: level 7 leads to 8, and boss -1 leads to 16.
        int nextLevel = currentLevel < 0 ? 1 - currentLevel * 15 : currentLevel + 1;
        PlayerPrefs.SetInt("CurrentLevel", nextLevel);
        // Every 15th level leads to a boss. After level 15 the scene "LevelBoss1" loads and
        // CurrentLevel is stored as -1, overwriting the value set above.
        if(currentLevel < 0 || currentLevel % 15 != 0){
            loadingScreen.LoadLevel("level" + nextLevel);
        }else{
            loadingScreen.LoadLevel("LevelBoss" + currentLevel/15);
            PlayerPrefs.SetInt("CurrentLevel", -(currentLevel/15));
        }
        PlayerPrefs.SetInt("Bullet", 3);
    }
    
    public void ShowStar(int stars){
        if(stars == 1){
            OneStar();
        }
        else if(stars == 2){
            TwoStars();
        }
        else if(stars == 3){
            ThreeStars();
        }
        else{
            // Zero stars, or any count outside 1 to 3, shows the win buttons at once with no star
            // animation.
            buttonsWin.SetActive(true);//nếu ko ăn dc cái nào thì hiện button !?
        }
    }

    private void PlayStarParticle(Transform tf){
        starwin1.transform.position = tf.position;
        starwin2.transform.position = tf.position;

        starwin1.Play();
        starwin2.Play();

    }


    private void OneStar(){
        StartCoroutine(OneStarCo());
    }
    /// <summary>
    /// Each star appears 0.7 seconds after the previous one, with a pop and particles. The win
    /// buttons appear only after the last star.
    /// </summary>
    IEnumerator OneStarCo(){
        yield return new WaitForSeconds(0.7f);
        star1.SetActive(true);
        StartCoroutine(ScaleObject(star1));//tắt scale lại từ từ
        PlayStarParticle(star1.transform);
        buttonsWin.SetActive(true);
    }

    private void TwoStars(){
        StartCoroutine(TwoStarCo());
    }
    IEnumerator TwoStarCo(){
        yield return new WaitForSeconds(0.7f);
        star1.SetActive(true);
        StartCoroutine(ScaleObject(star1));
        PlayStarParticle(star1.transform);

        yield return new WaitForSeconds(0.7f);
        star2.SetActive(true);
        StartCoroutine(ScaleObject(star2));
        PlayStarParticle(star2.transform);
        
        buttonsWin.SetActive(true);
    }

    private void ThreeStars(){
        StartCoroutine(ThreeStarCo());
    }
    IEnumerator ThreeStarCo(){
        yield return new WaitForSeconds(0.7f);
        star1.SetActive(true);
        PlayStarParticle(star1.transform);
        StartCoroutine(ScaleObject(star1));
        

        yield return new WaitForSeconds(0.7f);
        star2.SetActive(true);
        StartCoroutine(ScaleObject(star2));
        PlayStarParticle(star2.transform);

        yield return new WaitForSeconds(0.7f);

        star3.SetActive(true);
        StartCoroutine(ScaleObject(star3));
        PlayStarParticle(star3.transform);

        buttonsWin.SetActive(true);
    }

    /// <summary>
    /// Grows the object by 0.1 on each axis in five steps, then shrinks it by the same five steps,
    /// so a scale of 1 goes to 1.5 and back to 1. Real-time waits keep it running while
    /// Time.timeScale is 0.
    /// </summary>
    IEnumerator ScaleObject(GameObject obj){
        Vector3 originScale = obj.transform.localScale;
        for(int i = 0 ; i < 5; i++){
            yield return new WaitForSecondsRealtime(0.0001f);
            obj.transform.localScale = originScale + new Vector3(0.1f, 0.1f, 0.1f);
            originScale = obj.transform.localScale;
        }
        for(int i = 0 ; i < 5; i++){
            yield return new WaitForSecondsRealtime(0.0001f);
            obj.transform.localScale = originScale + new Vector3(-0.1f, -0.1f, -0.1f);
            originScale = obj.transform.localScale;
        }
    }
}
