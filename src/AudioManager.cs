/*
 * Keeps a single music player that lasts across scenes. Play and Stop also save the music-off
 * setting through Storage, while PlayOneShot plays effects on the same AudioSource without
 * changing that setting.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnApplicationQuit()
    {
        instance = null;
    }

    public bool IsPlaying()
    {
        return GetComponent<AudioSource>().isPlaying;
    }

    public void Play()
    {
        GetComponent<AudioSource>().Play();
        Storage.SetNoMusic(false);
    }

    public void Stop()
    {
        GetComponent<AudioSource>().Stop();
        Storage.SetNoMusic(true);
    }

    public void PlayOneShot(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
