using UnityEngine;

/// <summary>
/// Plays the game's sounds. Other scripts reach it through the static Instance.
/// </summary>
public class MusicController : MonoBehaviour
{
    //-------------------------------------------------------------
    public static MusicController Instance;

    //-------------------------------------------------------------
    public AudioSource audioSource;
    public AudioClip buttonSound;

    //-------------------------------------------------------------
    void Awake ()
    {
        Instance = this;
    }

    //-------------------------------------------------------------
    public void PlayButtonSound ()
    {
        audioSource.PlayOneShot(buttonSound);
    }
}
