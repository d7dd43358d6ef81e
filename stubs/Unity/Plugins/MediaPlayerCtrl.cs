// Stand-in for the video player plug-in: a loaded file is ready on the next frame and ends on a
// later one once played. No video is decoded.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    private int readyFrame = -1;
    private int endFrame = -1;

    public event Action OnReady;
    public event Action OnEnd;

    public void Load(string fileName) { readyFrame = Time.frameCount + 1; }

    public void UnLoad() { readyFrame = endFrame = -1; }

    public void Play() { endFrame = Time.frameCount + 2; }

    void Update()
    {
        if (readyFrame >= 0 && Time.frameCount >= readyFrame)
        {
            readyFrame = -1;
            OnReady?.Invoke();
        }

        if (endFrame >= 0 && Time.frameCount >= endFrame)
        {
            endFrame = -1;
            OnEnd?.Invoke();
        }
    }
}
