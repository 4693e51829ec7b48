/*
 * Adds random picks from arrays of Resources clip names. The one-by-one variant plays through a
 * child AudioSource created on demand and starts a clip only when it is idle. A coroutine destroys
 * that source after the clip's length, so the next call builds a new one. The other variant hands
 * the pick to PlaySoundEffect.
 */
using UnityEngine;
using System.Collections;

public class MyAudioManager : AudioManager
{
    private AudioSource randomSound;

    public MyAudioManager()
    {
        randomSound = null;
    }

    public void playRandomSoundEffectOneByOne(string[] names)
    {
        if (this.randomSound == null)
        {
            GameObject go = new GameObject("randomSound");
            go.transform.parent = transform;
            go.transform.position = Camera.main.transform.position;
            this.randomSound = go.AddComponent<AudioSource>();
        }

        // Arrays with fewer than two names are ignored.
        if (!randomSound.isPlaying && names != null && names.Length > 1)
        {
            int randomNow = UnityEngine.Random.Range(0, names.Length);
            AudioClip clip = Resources.Load<AudioClip>(names[randomNow]);
            if (clip != null)
            {
                randomSound.clip = clip;
                randomSound.Play();
                this.StartCoroutine(this.stopRandomSound(clip.length));
            }
        }
    }

    public void playRandomSoundEffect(string[] names)
    {
        if (names != null && names.Length > 1)
        {
            int randomNow = UnityEngine.Random.Range(0, names.Length);
            this.PlaySoundEffect(names[randomNow]);
        }
    }

    private IEnumerator stopRandomSound(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(randomSound.gameObject);
        randomSound = null;
    }
}
