using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shows dialogue lines one by one with their voices. A line ends when its voice has played (at
/// least minLineSeconds) or when the text is tapped (this component must be on the Text's object
/// or a parent of it); then onTextEnd(false, n) with n counting lines from 1, and, unless paused,
/// the next line follows. After the last line's call comes onTextEnd(true, n).
/// </summary>
public class TextManager : MonoBehaviour, IPointerClickHandler
{
    public Text text;
    const float minLineSeconds = 3f;
    public Action<bool, int> onTextEnd;

    private string[] words;
    private string[] sounds;
    private int shown;
    private bool showing;
    private bool paused;
    private float lineEnd;
    private string voice;

    public void setData(string[] words, string[] sounds)
    {
        this.words = words;
        this.sounds = sounds;
        shown = 0;
        showing = false;
        paused = false;
    }

    /// <summary>
    /// Shows the next line unless one is showing or none is left. The position is not used (every
    /// caller passes Vector3.zero; the text stays where the scene put it).
    /// </summary>
    public void showText(Vector3 position)
    {
        if (showing || words == null || shown >= words.Length)
        {
            return;
        }
        if (text == null)
        {
            text = GetComponentInChildren<Text>();
        }
        if (text == null)
        {
            text = gameObject.AddComponent<Text>();
        }
        text.text = words[shown];
        float length = 0;
        if (sounds != null && shown < sounds.Length)
        {
            voice = AudioManager.Instance.PlayMusic(sounds[shown], 1, false, false, true);
            AudioClip clip = string.IsNullOrEmpty(sounds[shown]) ? null : Resources.Load<AudioClip>(sounds[shown]);
            if (clip != null)
            {
                length = clip.length;
            }
        }
        lineEnd = Time.time + Mathf.Max(length, minLineSeconds);
        shown++;
        showing = true;
    }

    /// <summary>
    /// Holds the next line back when the current one ends.
    /// </summary>
    public void pauseText()
    {
        paused = true;
    }

    /// <summary>
    /// Lifts pauseText; the next line then comes with showText (the position is not used).
    /// </summary>
    public void resumeText(Vector3 position)
    {
        paused = false;
    }

    void Update()
    {
        if (showing && Time.time >= lineEnd - 0.0001f)
        {
            EndLine();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (showing)
        {
            EndLine();
        }
    }

    void EndLine()
    {
        showing = false;
        AudioManager.Instance.StopMusicByGUID(voice);
        int n = shown;
        onTextEnd?.Invoke(false, n);
        if (n >= words.Length)
        {
            onTextEnd?.Invoke(true, n);
        }
        else if (!paused)
        {
            showText(Vector3.zero);
        }
    }
}
