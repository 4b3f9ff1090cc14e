// Stand-in for Unity's sound and sprites: the speaker writes a line for each clip it starts, and a
// SpriteRenderer only marks what the example's screen shows (placeholder art).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip.name);
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("sound: " + oneShot.name); }
    }

    public class SpriteRenderer : Component { }
}
