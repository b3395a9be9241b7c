using UnityEngine;

/// <summary>
/// Plays sound effects and the background music. One instance lives from the first scene on across
/// scene loads; if no scene holds one, the first use creates it.
/// </summary>
public class SoundController : MonoBehaviour
{
    static SoundController instance;

    AudioSource effect;
    AudioSource music;
    string musicPath;
    float musicVolume = 1f;
    float effectVolume = 1f;

    public static SoundController Instance
    {
        get
        {
            if (instance == null)
            {
                new GameObject("SoundController").AddComponent<SoundController>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // A scene loaded again brings its own copy; the first one is kept.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        effect = gameObject.AddComponent<AudioSource>();
        effect.volume = effectVolume;
    }

    public void PlaySound(string path)
    {
        effect.PlayOneShot(Resources.Load<AudioClip>(path));
    }

    /// <summary>
    /// The old track fades out and the new one fades in, each on its own child object, through
    /// MusicController. The track already playing is left as it is.
    /// </summary>
    public void PlayBackgroundMusic(string path)
    {
        if (music != null && path == musicPath)
        {
            return;
        }
        if (music != null)
        {
            MusicController fade = music.GetComponent<MusicController>();
            if (fade == null)
            {
                fade = music.gameObject.AddComponent<MusicController>();
            }
            fade.SetInfo(false, music.volume);
        }
        GameObject go = new GameObject("Music");
        go.transform.SetParent(transform);
        music = go.AddComponent<AudioSource>();
        music.clip = Resources.Load<AudioClip>(path);
        music.loop = true;
        musicPath = path;
        go.AddComponent<MusicController>().SetInfo(true, musicVolume);
        music.Play();
    }

    public void SetBackgroundMusicVolume(float volume)
    {
        musicVolume = volume;
        if (music != null)
        {
            music.volume = volume;
        }
    }

    public void SetEffectVolume(float volume)
    {
        effectVolume = volume;
        effect.volume = volume;
    }
}
