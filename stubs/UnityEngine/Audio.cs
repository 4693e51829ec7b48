// Stand-in for the Unity engine's audio: clips with their WAV length and sources that play them in game time (Unity is not on this machine).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // Length = data bytes / (sample rate * channels * bits / 8), from the RIFF header's fmt and data chunks.
        internal static AudioClip FromWav(string name, byte[] bytes)
        {
            int rate = 0, channels = 0, bits = 0, data = 0;
            for (int i = 12; i + 8 <= bytes.Length; )
            {
                string id = System.Text.Encoding.ASCII.GetString(bytes, i, 4);
                int size = BitConverter.ToInt32(bytes, i + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(bytes, i + 10);
                    rate = BitConverter.ToInt32(bytes, i + 12);
                    bits = BitConverter.ToInt16(bytes, i + 22);
                }
                else if (id == "data") data = size;
                i += 8 + size + (size & 1);
            }
            int bytesPerSecond = rate * channels * bits / 8;
            return new AudioClip { name = name, length = bytesPerSecond > 0 ? (float)data / bytesPerSecond : 0 };
        }
    }

    // Plays nothing aloud: Play logs "Play CLIPNAME", and the source plays until the clip's length has passed
    // in game time, or until Stop while it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] double start;

        public bool isPlaying
        {
            get { return playing && clip && isActiveAndEnabled && (loop || Engine.time - start < clip.length - 1e-5); }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (!clip) return;
            Engine.Write("Play " + clip.name);
            playing = true;
            start = Engine.time;
        }

        public void Stop() { playing = false; }
    }
}
