using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public enum Others { Buy, Return, LevelUp, MergeNew, Merge, Unswap, Goal, Start }

    public AudioSource audioSource;
    public AudioClip[] others;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Plays the clip at the enum's index in others.
    /// </summary>
    public void Play(Others type, float volume = 1f)
    {
        audioSource.PlayOneShot(others[(int)type], volume);
    }
}
