using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays clips from Resources: sound effects, one background music channel and music channels
/// with ids. An empty or missing path plays nothing and logs a warning.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;

    private AudioSource bgMusic;
    private string bgPath;
    private List<AudioSource> effects = new List<AudioSource>();
    private Dictionary<string, AudioSource> musics = new Dictionary<string, AudioSource>();
    // Sources stopped when the next scene is loaded.
    private List<AudioSource> sceneBound = new List<AudioSource>();

    /// <summary>
    /// The existing AudioManager (or subclass), else a new one that survives scene loads.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AudioManager>();
            }
            if (instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        foreach (AudioSource source in sceneBound)
        {
            if (source != null)
            {
                source.Stop();
            }
        }
        sceneBound.Clear();
    }

    /// <summary>
    /// A one-shot sound after delay seconds. stopOnSceneChange: cut it off if a scene is loaded
    /// while it plays.
    /// </summary>
    public void PlaySoundEffect(string path, float volume = 1, float delay = 0, bool stopOnSceneChange = false)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return;
        }
        if (delay > 0)
        {
            StartCoroutine(PlayEffectLater(clip, volume, delay, stopOnSceneChange));
        }
        else
        {
            PlayEffect(clip, volume, stopOnSceneChange);
        }
    }

    IEnumerator PlayEffectLater(AudioClip clip, float volume, float delay, bool stopOnSceneChange)
    {
        yield return new WaitForSeconds(delay);
        PlayEffect(clip, volume, stopOnSceneChange);
    }

    void PlayEffect(AudioClip clip, float volume, bool stopOnSceneChange)
    {
        AudioSource source = effects.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            effects.Add(source);
        }
        Play(source, clip, volume, false, stopOnSceneChange);
    }

    /// <summary>
    /// The one background music; the same path still playing keeps playing. keepAcrossScenes:
    /// false stops it when a scene is loaded.
    /// </summary>
    public void PlayBgMusic(string path, bool loop = true, bool keepAcrossScenes = true)
    {
        if (bgMusic != null && bgPath == path && bgMusic.isPlaying)
        {
            return;
        }
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return;
        }
        if (bgMusic == null)
        {
            bgMusic = gameObject.AddComponent<AudioSource>();
        }
        bgPath = path;
        Play(bgMusic, clip, 1, loop, !keepAcrossScenes);
    }

    /// <summary>
    /// A sound on its own channel; returns its id for StopMusicByGUID (empty when nothing plays).
    /// stopOthers: stop the other music channels first; stopOnSceneChange: stop it when a scene is
    /// loaded.
    /// </summary>
    public string PlayMusic(string path, float volume = 1, bool loop = false, bool stopOthers = false, bool stopOnSceneChange = false)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return string.Empty;
        }
        foreach (KeyValuePair<string, AudioSource> pair in new List<KeyValuePair<string, AudioSource>>(musics))
        {
            if (stopOthers || !pair.Value.isPlaying)
            {
                StopMusicByGUID(pair.Key);
            }
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        string id = Guid.NewGuid().ToString();
        musics[id] = source;
        Play(source, clip, volume, loop, stopOnSceneChange);
        return id;
    }

    public void StopMusicByGUID(string id)
    {
        AudioSource source;
        if (string.IsNullOrEmpty(id) || !musics.TryGetValue(id, out source))
        {
            return;
        }
        musics.Remove(id);
        sceneBound.Remove(source);
        source.Stop();
        Destroy(source);
    }

    void Play(AudioSource source, AudioClip clip, float volume, bool loop, bool stopOnSceneChange)
    {
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        sceneBound.Remove(source);
        if (stopOnSceneChange)
        {
            sceneBound.Add(source);
        }
        source.Play();
    }

    AudioClip LoadClip(string path)
    {
        AudioClip clip = string.IsNullOrEmpty(path) ? null : Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            Debug.LogWarning("AudioManager: no sound at \"" + path + "\"");
        }
        return clip;
    }
}
