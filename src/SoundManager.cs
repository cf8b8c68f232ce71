/*
 * Holds the game's audio: one source plays the effect clips as one-shots and another plays the
 * music, with a method for each clip. The instance that woke last is kept in the static
 * soundManager, so other scripts reach it without a reference. LoadedNewScene needs the music
 * source and the gameplay clip set first, because it puts that clip on the source and starts it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager soundManager;

    public AudioSource effectSource;
    public AudioSource musicSource;
    public AudioClip gamePlayMusic;
    public AudioClip coinCollectSound;
    public AudioClip manyCoinSound;
    public AudioClip powerUpSound;
    public AudioClip magnetSound;
    public AudioClip clickSound;
    public AudioClip waterSound;
    public AudioClip loseSound;
    public AudioClip winSound;

    private void Awake()
    {
        // Each Awake overwrites this field, so with two instances in a scene the later-woken one
        // wins.
        soundManager = this;
    }

    public void LoadedNewScene()
    {
        musicSource.clip = gamePlayMusic;
        SetGamePlayMusic(true);
    }

    public void SetGamePlayMusic(bool play)
    {
        if (play)
        {
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }
    }

    public void MakeCoinCollectSound()
    {
        effectSource.PlayOneShot(coinCollectSound);
    }

    public void MakeManyCoinSound()
    {
        effectSource.PlayOneShot(manyCoinSound);
    }

    public void MakePowerUpSound()
    {
        effectSource.PlayOneShot(powerUpSound);
    }

    public void MakeMagnetSound()
    {
        effectSource.PlayOneShot(magnetSound);
    }

    public void MakeClickSound()
    {
        effectSource.PlayOneShot(clickSound);
    }

    public void MakeWaterSound()
    {
        effectSource.PlayOneShot(waterSound);
    }

    public void MakeLoseSound()
    {
        effectSource.PlayOneShot(loseSound);
    }

    public void MakeWinSound()
    {
        effectSource.PlayOneShot(winSound);
    }
}
