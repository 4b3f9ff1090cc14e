// Stand-in for LWF's Flash sprite: no art is drawn; it plays frame ranges at 30 frames a second of
// Time.deltaTime and calls animationCompleteDelegate when a clip played once reaches its last frame.
using UnityEngine;

public delegate void LWFAnimationCompleteDelegate(int startFrame, int endFrame);

public class LWFSprite : MonoBehaviour
{
    public string animationBytesPath;
    public float spriteXYScale = 1f;
    public float spriteZScale = 1f;
    public bool loadOnStart;
    public LWFAnimationCompleteDelegate animationCompleteDelegate;

    public int clipStart { get; private set; }
    public int clipCount { get; private set; }
    public bool isPlaying { get; private set; }
    float frame;
    bool looped;

    // There are no animation bytes to load here.
    public void Initialize() { }

    public void PlayLoopedClip(int startFrame, int frameCount) { PlayClip(startFrame, frameCount, true); }
    public void PlayClipOnce(int startFrame, int frameCount) { PlayClip(startFrame, frameCount, false); }
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
    public int currentFrame { get { return clipStart + (int)frame; } }

    void PlayClip(int startFrame, int frameCount, bool loop)
    {
        clipStart = startFrame;
        clipCount = frameCount;
        looped = loop;
        frame = 0f;
        isPlaying = true;
    }

    void Update()
    {
        if (!isPlaying) return;
        frame += Time.deltaTime * 30f;
        if (frame < clipCount - 1) return;
        if (looped)
        {
            frame %= clipCount;
            return;
        }
        frame = clipCount - 1;
        isPlaying = false;
        if (animationCompleteDelegate != null) animationCompleteDelegate(clipStart, clipStart + clipCount - 1);
    }
}
