/*
 * Singleton, set in Awake, through which the game plays audio: MusicPlay puts music[index] on
 * musicSource and starts it, replacing any playing track, while each effect method layers its own
 * clip over soundSource with PlayOneShot.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    //--Singleton

    private static AudioController instance;

    public static AudioController Instance{
        get{
            return instance;
        }
    }

    public AudioSource musicSource;
    public AudioSource soundSource;

    public AudioClip[] music;

    public AudioClip checkPoint;
    public AudioClip buttonClick;
    public AudioClip winGame;
    public AudioClip playerDie;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// An index outside music throws IndexOutOfRangeException before anything plays.
    /// </summary>
    public void MusicPlay(int index){
        musicSource.clip = music[index];
        musicSource.Play();
    }

    public void CheckPointUnlock(){
        soundSource.PlayOneShot(checkPoint);
    }

    public void ButtonClick(){
        soundSource.PlayOneShot(buttonClick);
    }

    public void WinGame(){
        soundSource.PlayOneShot(winGame);
    }

    public void PlayerDie(){
        soundSource.PlayOneShot(playerDie);
    }
}
