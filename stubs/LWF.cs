// Stand-in for the LWF flash-animation runtime, a renderer that cannot be had here: it draws
// nothing. Load asks the given loaders for the data and the texture; the movie starts at frame 1
// and, while playing, moves one frame for each tick of time that UpdateLWF is given. The art is a
// blank placeholder, so the movie has no timeline of its own to end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
    public LWF.LWF lwf;

    protected bool callUpdate = true;

    protected List<Action<LWFObject>> lwfLoadCallbacks = new List<Action<LWFObject>>();

    protected List<Action<LWFObject>> lwfDestroyCallbacks = new List<Action<LWFObject>>();

    public virtual void Update() { }

    public virtual void Pause() { }

    // The arguments typed object are ones the placeholder art has no use for.
    public bool Load(string path, string texturePrefix, string fontPrefix, float zOffset, float zRate, int renderQueueOffset,
        object camera, object inputCamera, bool autoUpdate, bool useAdditionalColor, object option10, object option11, object option12,
        Func<string, byte[]> lwfDataLoader, Func<string, Texture2D> textureLoader, object option15, string sortingLayerName)
    {
        byte[] data = lwfDataLoader(path);
        if (data == null || textureLoader(texturePrefix) == null)
            return false;
        LWF.UnityRenderer.ResourceCache.SharedInstance().data[path] = data;
        lwf = new LWF.LWF();
        foreach (Action<LWFObject> callback in lwfLoadCallbacks)
            callback(this);
        return true;
    }

    public void UpdateLWF(float tick, int pointX, int pointY, bool press, bool release)
    {
        if (lwf != null)
            lwf.rootMovie.Advance(tick, lwf.tick);
    }
}

namespace LWF
{
    public class LWF
    {
        /// <summary>Seconds a frame.</summary>
        public float tick = 1f / 30f;

        public Movie rootMovie = new Movie();

        // Scaling is the renderer's part.
        public void FitForHeight(float height) { }
    }

    public class Movie
    {
        float time;

        public bool playing { get; private set; } = true;

        public int currentFrame { get; private set; } = 1;

        public int totalFrames { get { return int.MaxValue; } }

        public void GotoAndPlay(int frame) { GotoAndStop(frame); playing = true; }

        public void GotoAndStop(int frame)
        {
            currentFrame = frame;
            time = 0;
            playing = false;
        }

        public void Play() { playing = true; }

        public void Stop() { playing = false; }

        internal void Advance(float seconds, float tick)
        {
            if (!playing)
                return;
            time += seconds;
            // The small allowance keeps a whole number of ticks from losing a frame to rounding.
            int frames = (int)(time / tick + 0.001f);
            currentFrame += frames;
            time -= frames * tick;
        }
    }
}

namespace LWF.UnityRenderer
{
    public class ResourceCache
    {
        static readonly ResourceCache sharedInstance = new ResourceCache();

        internal readonly Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();

        public static ResourceCache SharedInstance() { return sharedInstance; }

        public void UnloadLWFData(string path) { data.Remove(path); }
    }
}
